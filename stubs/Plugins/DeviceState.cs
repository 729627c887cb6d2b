// What the device stand-in tells the plugin stand-ins: network state and the file the next pick returns.
namespace Plugin
{
    public static class DeviceState
    {
        static string m_GivenFile;

        public static bool Online { get; set; } = true;

        public static void GiveFile(string path) => m_GivenFile = path;

        // The given file, once; null when the device was given none (the user cancelled).
        public static string TakeGivenFile()
        {
            var path = m_GivenFile;
            m_GivenFile = null;
            return path;
        }
    }
}
