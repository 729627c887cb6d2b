using Newtonsoft.Json;

namespace DorleNex.Shared.Resources.Data
{
    /// <summary>
    /// Basic Image Icon Download Reqest
    /// </summary>
    public class IconRequest
    {
        public string IconKey { get; set; }
        public ImageSetColor ColorSet { get; set; }
    }
}
