/*
 * Embedded JavaScript files are read from the assembly that holds ResourceHelper, either as a
 * stream or as text. The text method goes through the stream method.
 */
using System.IO;
using System.Reflection;

namespace DorleNex.Shared.Resources
{
    public class ResourceLoader
    {
        public static Stream JavascriptAsStream(string FileName)
        {
            var assembly = typeof(ResourceHelper).GetTypeInfo().Assembly;
            string resourceId = string.Format("DorleNex.Shared.Resources.Javascript.{0}", FileName);
            Stream stream = assembly.GetManifestResourceStream(resourceId);

            // If there is no exact namespaced match, the code scans all resource names.
            if (stream == null)
            {
                //unable to find resource try a different way
                string[] resources = assembly.GetManifestResourceNames();

                foreach (string resource in resources)
                {
                    // Any resource name containing the file name matches, and when several match,
                    // the last one in the list is returned.
                    if (resource.Contains(FileName))
                    {
                        stream = assembly.GetManifestResourceStream(resource);
                    }
                }
            }
            return stream;
        }

        public static string JavascriptAsString(string FileName)
        {
            var resStream = JavascriptAsStream(FileName);
            // A missing resource yields an empty string rather than null.
            if (resStream == null)
                return string.Empty;

            string text = string.Empty;

            using (var reader = new StreamReader(resStream))
            {
                text = reader.ReadToEnd();
            }

            return text;
        }

        public ResourceLoader()
        {
        }
    }
}
