// Stand-in for Plugin.Connectivity: answers what the device says.
namespace Plugin.Connectivity
{
    public class ConnectivityState
    {
        public bool IsConnected => DeviceState.Online;
    }

    public static class CrossConnectivity
    {
        public static ConnectivityState Current { get; } = new ConnectivityState();
    }
}
