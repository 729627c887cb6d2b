/*
 * Opens an image embedded in this assembly as a stream, and returns null when no resource matches.
 */
using System.IO;
using System.Reflection;

namespace DorleNex.Shared.Resources
{
    public class ResourceHelper
    {
        public ResourceHelper()
        {
        }

        public static Stream ImageAsStream(string FileName)
        {
            var assembly = typeof(ResourceHelper).GetTypeInfo().Assembly;
            string resourceId = string.Format("DorleNex.Shared.Resources.Images.{0}", FileName);
            Stream stream = assembly.GetManifestResourceStream(resourceId);

            // When the exact name misses, each resource whose name contains FileName is opened in
            // turn and the previous one is disposed, so the last match in list order is returned.
            if (stream == null)
            {
                //unable to find resource try a different way
                string[] resources = assembly.GetManifestResourceNames();

                foreach (string resource in resources)
                {
                    if (resource.Contains(FileName))
                    {
                        stream?.Dispose();
                        stream = assembly.GetManifestResourceStream(resource);
                    }
                }
            }
            return stream;
        }
    }
}
