using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DorleNex.Shared.Resources.Data.Collections
{
    /// <summary>
    /// Image item collection.
    /// </summary>
    public class ImageItemCollection : Collection<ImageItem>
    {
        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Provides access to the internal image collection
        /// </summary>
        /// <param name="Key"></param>
        /// <value>The filename of the Icon Cached locally</value>
        public string this[string Key]
        {
            get
            {
                foreach (ImageItem Data in Items)
                {
                    // Matching ignores case through culture-sensitive ToLower, and the first match
                    // wins. A null Key or item key throws.
                    if (Data.Key.ToLower().Equals(Key.ToLower()))
                    {
                        return Data.FileName;
                    }
                }
                // Null means no item has this key. DefaultValue is not used as a fallback here.
                return null;
            }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>The keys.</value>
        public List<string> Keys
        {
            get
            {
                List<string> Keys = new List<string>();

                foreach (ImageItem Data in Items)
                {
                    // Each read builds a new list in insertion order, and duplicates are kept.
                    Keys.Add(Data.Key);
                }

                return Keys;
            }
        }

        /// <summary>
        /// Add the specified Key and FileName.
        /// </summary>
        /// <param name="Key">KEY.</param>
        /// <param name="FileName">File name.</param>
        public void Add(string Key, string FileName)
        {
            // No duplicate check is made. With repeated keys the indexer returns the first one
            // added.
            Items.Add(new ImageItem(Key, FileName));
        }

        /// <summary>
        /// Adds an icon with a known file name.
        /// This assumes a retna deployment
        /// in the final version this should chnaged to detect which type of icon the
        /// operating system wants.
        /// </summary>
        /// <param name="Key"></param>
        public void AddIcon(string Key)
        {
            var fileName = string.Format("{0}@2x.png", Key);

            Add(Key, fileName);
        }

        /// <summary>
        /// The cast holds because Collection&lt;T&gt; built with its parameterless constructor
        /// wraps a List&lt;T&gt;. This ordering is case-sensitive and culture-based, unlike the
        /// indexer's lookup.
        /// </summary>
        public void Sort()
        {
            ((List<ImageItem>)Items).Sort((x, y) => string.Compare(x.Key, y.Key));
        }
    }
}
