using Newtonsoft.Json;

namespace DorleNex.Shared.Resources.Data
{
    /// <summary>
    /// Imag eItem
    /// </summary>
    public class ImageItem
    {
        /// <summary>
        /// Gets or sets the key
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }
        /// <summary>
        /// Gets or sets the name of the file
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        public ImageItem()
        {
        }

        public ImageItem(string Key, string FileName)
        {
            this.Key = Key;
            this.FileName = FileName;
        }
    }
}
