/*
 * Represents a file or directory entry for a browser list. It is built through the Directory and
 * File factories, which take Name from the path via the file provider. Setting Selected raises
 * PropertyChanged so bound views update, and Details formats size and date for files only.
 */
using System.ComponentModel;
using System;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Files
{
    public class FileSystemItem : INotifyPropertyChanged
    {
        #region Public Events
        /// <summary>
        /// Starting with an empty delegate means raising the event never needs a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        #endregion

        #region Private Variables
        private bool mSelected;
        #endregion

        #region Public Constructors
        public FileSystemItem()
        {
            Modified = DateTime.Now;
        }
        #endregion

        #region Public Static  Methods
        public static FileSystemItem Directory(string Path)
        {
            return new FileSystemItem { Type = FSType.Directory, Path = Path, Name = IocContainer.Current.FileProvider.GetFileName(Path) };
        }

        public static FileSystemItem File(string Path)
        {
            return new FileSystemItem { Type = FSType.File, Path = Path, Name = IocContainer.Current.FileProvider.GetFileName(Path) };
        }
        #endregion

        #region Public Properties
        public string Name { get; set; }
        public FSType Type { get; set; }
        public string Path { get; set; }
        public DateTime Modified { get; set; }
        public long Size { get; set; }
        public string Details
        {
            get
            {
                if (Type == FSType.Directory) return string.Empty;
                // Uses decimal kilobytes with integer division, so 2500 bytes shows as 2kb and 999
                // shows as 0kb.
                long Kilobytes = Size / 1000;
                // A size of -1500 would give -1; negative counts are shown as 0 instead.
                if (Kilobytes < 0) Kilobytes = 0;
                return string.Format("{0}kb, modified {1}", Kilobytes, Modified.ToString("dd-MM-yyyy"));
            }
        }
        public bool Selected
        {
            get
            {
                return mSelected;
            }
            set
            {
                mSelected = value;
                // Raised on every set, even when the value is unchanged.
                PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
            }
        }
        #endregion
    }
}
