/*
 * A collection of file system items that adds lookup by name alongside the usual integer index.
 */
using System;

namespace DorleNex.Shared.Files.Collections
{
    public class FileSystemItemCollection: System.Collections.ObjectModel.Collection<FileSystemItem>
    {
        #region Public Constructor
        public FileSystemItemCollection()
        {
        }
        #endregion

        #region Public Indexer
        /// <summary>
        /// Find and return item by the name, or Null.
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public FileSystemItem this[string Name]
        {
            get
            {
                foreach(FileSystemItem Item in Items)
                {
                    // Both sides are lowercased, so Report.PDF matches report.pdf. The first match
                    // wins, and a null argument or null item name throws.
                    if (Item.Name.ToLower().Equals(Name.ToLower()))
                        return Item;
                }
                return null;
            }
        }
        #endregion 
    }
}
