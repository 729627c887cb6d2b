/*
 * Abstract base for file-system access that leaves the primitive operations to platform
 * subclasses. Those operations are path joining, existence checks, reading, writing, copying and
 * deleting. On top of them it builds folder browsing, folder creation, rename, duplicate and
 * download handling. Paths default to BasePath, which falls back to FilesPath, and scratch files
 * live in a temp folder under DocumentsPath. When a download finishes, the temp file is either
 * previewed, or copied to a folder the user picks and then deleted, and the outcome goes to the
 * calling function's handler. Static helpers split names at the last dot and drive an interactive
 * rename through the UI provider.
 */
using DorleNex.Shared;
using DorleNex.Shared.DTO.Core.Collections;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Files;
using DorleNex.Shared.Files.Collections;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Network;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DorleNex.Shared.Providers
{
    public abstract class FileProvider : IAMFProvider, IFileProvider
    {
        #region Private Variables

        /// <summary>
        /// Explicit base path. While it is null or empty, BasePath supplies FilesPath instead.
        /// </summary>
        private string m_BasePath;

        #endregion

        #region Public Properties

        public abstract string DocumentsPath { get; }

        public abstract string FilesPath { get; }

        public string BasePath 
        { 
            // The first read fills the field from FilesPath and caches it. Assigning null or an
            // empty string makes the next read fall back to FilesPath again.
            get 
            { 
                if(string.IsNullOrEmpty(m_BasePath))
                {
                    m_BasePath = this.FilesPath;
                }

                return m_BasePath;
            }
            set 
            { 
                m_BasePath = value;
            } 
        }

        public String TempPath 
        {
            // Computed on every read as DocumentsPath combined with "temp". The folder is created
            // when missing, so callers can write into it straight away.
            get
            {
                var l_TempPath = this.Combine(this.DocumentsPath, "temp");

                if(!this.DirectoryExists(l_TempPath))
                {
                    this.CreateDirectory(l_TempPath);
                }

                return l_TempPath;
            }
        }

        #endregion

        #region Constructors

        public FileProvider()
        {
            
        }

        public FileProvider(string BasePath)
        {
            // Stored as given; a null or empty value still lets BasePath fall back to FilesPath.
            this.m_BasePath = BasePath;
        }

        #endregion

        #region IFileProvider

        #region Native File System Access

        public abstract string Combine(string Path1, string Path2);
        
        public abstract string GetFileName(string Path);
        
        public abstract string GetDirectoryName(string Path);
        
        public abstract bool DirectoryExists(string Path);
        
        public abstract bool FileExists(string Path);
        
        public abstract void CreateDirectory(string Path);
        
        public abstract List<string> GetDirectories(string Path);
        
        public abstract List<string> GetFiles(string Path);
        
        public abstract FileSystemItem GetFileSystemItem(string Path, bool IsFolder);
        
        /// <summary>
        /// These protected deletes are reached from outside only through the public Delete
        /// overloads.
        /// </summary>
        protected abstract void DeleteDirectory(string Path);
      
        protected abstract void DeleteFile(string Path);
        
        public abstract Stream LoadFileAsStream(string Path);
        
        public abstract void SaveStreamAsFile(Stream Data, string Path);
        
        public abstract void SaveFile(byte[] Data, string Path);
        
        public abstract void Copy(string SourcePath, string ToPath);
        
        public abstract void Copy(string SourcePath, string ToPath, bool isFolder);
        
        public abstract void Copy(FileSystemItem Item, string ToPath);

        public abstract string GetParentDirectory(string Path);

        public abstract string GetParentDirectory(FileSystemItem Item);
        
        public abstract void Move(FileSystemItem aItem, string targetPath);
        
        public abstract void PreviewItem(FileSystemItem aItem);

        /**
             * Method to handle the return of file downloads from the device
             * @param handler
             * @param parameters
             * @param ex
             * @param filename
             */
        public void HandleFinishedDownload(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters, Exception ex, string fileName)
        {
            String filePath;

            // Whatever the UI provider is showing is hidden before any work, so this happens on
            // both the success and the failure paths.
            IocContainer.Current.UIProvider.HideMessages();

            try
            {
                // A download error is rethrown so the outer catch turns it into a failed result
                // carrying its message, the same way as errors raised below.
                if (ex != null)
                {
                    throw ex;
                }

                // The downloaded file is expected in TempPath under its own name.
                filePath = this.Combine(this.TempPath, fileName);

                var type = parameters.ValueForParameter("operation");

                // A missing or blank "operation" parameter means save.
                if (String.IsNullOrWhiteSpace(type))
                {
                    type = FunctionConstants.FileOperations.ParameterConstants.OperationModeSave;
                }

                // Only the parameter value is lowercased before the comparison. Open mode is taken
                // when that lowercased text equals the open-mode constant; any other value,
                // including an unknown one, takes the save path.
                if (type.ToLower() == FunctionConstants.FileOperations.ParameterConstants.OperationModeOpen)
                {
                    var item = new FileSystemItem
                    {
                        Type = FSType.File,
                        Path = filePath,
                        Name = fileName
                    };

                    this.PreviewItem(item);

                    handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
                }
                else
                {
                    // The dialog answers through a callback that runs outside the outer try, so
                    // the callback has its own try and reports its failures to the handler.
                    // fileName is passed as the suggested name.
                    IocContainer.Current.UIProvider.ShowFileDialog("Save To", FileSelectionMode.Folders, null, (path, selectedFileName) =>
                    {                        
                        try
                        {
                            // An empty folder path means the user cancelled. The temp file is
                            // removed, the function still reports success, and an alert follows.
                            if (String.IsNullOrWhiteSpace(path))
                            {
                                DeleteFile(filePath);

                                handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));

                                IocContainer.Current.UIProvider.ShowAlert("Download", "File save cancelled");
                            }
                            else
                            { 
                                // Example: downloading "report.pdf" and choosing folder "/docs"
                                // with no name entered copies to "/docs/report.pdf"; entering
                                // "q1.pdf" copies to "/docs/q1.pdf".
                                var new_filename = String.IsNullOrWhiteSpace(selectedFileName) ? fileName : selectedFileName;

                                var folderPath = this.Combine(path, new_filename);

                                Copy(filePath, folderPath);

                                // The temp copy is deleted only after Copy returns. If Copy
                                // throws, the temp file stays and a failed result is sent.
                                DeleteFile(filePath);

                                handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));

                                IocContainer.Current.UIProvider.ShowAlert("File Downloaded", String.Format("File saved as {0}", new_filename));
                            }
                        }
                        catch (Exception localError)
                        {
                            var result = new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(false));

                            result.ErrorID = ErrorCode.Error;

                            result.ErrorMessage = localError.Message;

                            handler.DidCompleteFunction(result);
                        }
                    }, fileName);
                }            
            }
            catch (Exception ex2)
            {
                // Covers the rethrown download error and any failure before the dialog opens,
                // including PreviewItem in open mode.
                var result = new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(false));

                result.ErrorID = ErrorCode.Error;

                result.ErrorMessage = ex2.Message;

                handler.DidCompleteFunction(result);
            }
        }

        public string OutputPath(string FileName)
        {
            // Joins the name to BasePath, so the result follows FilesPath unless a base path was
            // set.
            return this.Combine(this.BasePath, FileName);
        }

        #endregion

        #region Browser Methods

        public FileSystemItemCollection ListEntries(string IntialPath, bool IncludeParent, FileSelectionMode Mode = FileSelectionMode.Files, string[] FilterTypes = null)
        {
            // The listing is built in order: an optional ".." entry, then non-hidden subfolders,
            // then, in Files mode only, the non-hidden files that pass the MIME filters.
            var result = new FileSystemItemCollection();

            // A null or empty start path lists BasePath.
            var folderpath = string.IsNullOrEmpty(IntialPath) ? this.BasePath : IntialPath;

            var folders = this.GetDirectories(folderpath);

            // The ".." entry is added only when IncludeParent is set and the folder differs from
            // BasePath by exact string comparison. It points at GetDirectoryName of the listed
            // folder.
            if (!folderpath.Equals(this.BasePath) && IncludeParent)
            {
                var parent = FileSystemItem.Directory(this.GetDirectoryName(folderpath));

                parent.Name = "..";

                result.Add(parent);
            }

            foreach (var folder in folders)
            {
                var item = FileSystemItem.Directory(folder);

                //Don't handle hidden folders
                if (!item.Name.StartsWith(".")) result.Add(item);
            }

            // A listing in Folders mode contains only directories.
            if (Mode == FileSelectionMode.Files)
            {
                var filepaths = this.GetFiles(folderpath);

                var filters = new List<string>();

                // Each filter is a MIME type mapped to its known extensions, and a type with no
                // mapping adds nothing. If none of them map, the list stays empty and every
                // non-hidden file is shown.
                if (FilterTypes != null && FilterTypes.Length > 0)
                {
                    foreach(var filter in FilterTypes)
                    {
                        var extensions = MimeMapCollection.StandardMimeTypes.FindExtensions(filter);

                        if (extensions != null)
                        {
                            filters.AddRange(extensions);
                        }
                    }
                }

                foreach (var filepath in filepaths)
                {
                    var item = this.GetFileSystemItem(filepath, false);

                    if (!item.Name.StartsWith("."))
                    {
                        if(filters.Count == 0)
                        {
                            result.Add(item);
                        }
                        else
                        {
                            // The extension is the text after the last dot and is matched by
                            // exact, case-sensitive comparison, so "scan.PDF" gives "PDF". A name
                            // without a dot is compared whole, because LastIndexOf returns -1 and
                            // the substring starts at 0.
                            var extension = item.Name.Substring(item.Name.LastIndexOf(".") + 1);

                            if(filters.Contains(extension))
                            {
                                result.Add(item);
                            }
                        }
                    }
                }

                filepaths.Clear();

                filters.Clear();
            }

            folders.Clear();

            return result;
        }

        public void CreateDirectory(string IntialPath, string Name)
        {
            // Throws when the name is blank or when the folder already exists.
            if (String.IsNullOrWhiteSpace(Name))
            {
                throw new Exception("You must provide a name for the folder");
            }

            // Only null falls back to BasePath; an empty string is passed to Combine as it is.
            if (IntialPath == null) IntialPath = this.BasePath;

            var folderpath = this.Combine(IntialPath, Name);
            
            if (this.DirectoryExists(folderpath))
            {
                throw new Exception(String.Format("Folder {0} already exists", Name));
            }

            this.CreateDirectory(folderpath);
        }

        public void Delete(string Path, Boolean isFolder)
        {
            // The caller decides between folder and file deletion; the path's actual type is not
            // checked here.
            if (isFolder)
            {
                this.DeleteDirectory(Path);
            }
            else
            {
                this.DeleteFile(Path);
            }
        }

        public void Delete(FileSystemItem Item)
        {
            // Items of type Directory go to DeleteDirectory, and every other type goes to
            // DeleteFile.
            this.Delete(Item.Path, Item.Type == FSType.Directory);
        }

        public void Duplicate(FileSystemItem Item, String NewName)
        {
            // The parent folder is the path up to the last occurrence of the item's name, so
            // "/docs/a.txt" with name "a.txt" gives "/docs/".
            var folderpath = Item.Path.Substring(0, Item.Path.LastIndexOf(Item.Name));

            var newpath = this.Combine(folderpath, NewName);

            // Only an existing file at the target blocks the copy; a folder with that name is not
            // checked here.
            if (this.FileExists(newpath))
            {
                throw new Exception(String.Format("A file name {0} already exists", NewName));
            }

            this.Copy(Item, newpath);
        }

        public void Rename(FileSystemItem Item, string NewName)
        {
            var folderpath = this.GetParentDirectory(Item);

            var newpath = this.Combine(folderpath, NewName);

            // The clash check follows the item's type: folders are tested with DirectoryExists,
            // anything else with FileExists.
            if (Item.Type == FSType.Directory)
            {
                if (this.DirectoryExists(newpath))
                {
                    throw new Exception(String.Format("A folder named {0} already exists", NewName));
                }
            }
            else
            {
                if (this.FileExists(newpath))
                {
                    throw new Exception(String.Format("A file named {0} already exists", NewName));
                }
            }

            // A rename is a copy followed by a delete. The original is removed only after Copy
            // returns, so if Copy throws the original stays.
            this.Copy(Item, newpath);

            this.Delete(Item);
        }

        public Byte[] LoadFileAsByteArray(string Path)
        {
            // The using declaration disposes the stream when the method returns, on every path.
            using var stream = this.LoadFileAsStream(Path);

            if (stream == null) return null;

            //Just return the array if it's already a memory stream, otherwise read it into one
            if (stream is MemoryStream) return ((MemoryStream)stream).ToArray();

            // Any other stream is copied from its current position to the end.
            var mstream = new MemoryStream();

            stream.CopyTo(mstream);

            return mstream.ToArray();
        }

        /// <summary>
        /// Returns the extension including its dot, taken from the last dot: "a.tar.gz" gives
        /// ".gz", and "README" gives an empty string.
        /// </summary>
        public static String GetExtension(String Filename)
        {
            var pos = Filename.LastIndexOf(".");

            if (pos == -1) return String.Empty;

            return Filename.Substring(pos);
        }

        /// <summary>
        /// Drops the text from the last dot on, so "a.tar.gz" gives "a.tar". A name without a dot
        /// is returned unchanged.
        /// </summary>
        public static String GetFileNameWithoutExtension(String Filename)
        {
            var pos = Filename.LastIndexOf(".");

            if (pos == -1) return Filename;

            return Filename.Substring(0, pos);
        }

        public static void RenameFilesystemItem(FileSystemItem Item, Action Completed)
        {
            // The method is static, so the rename goes through the container's file provider
            // rather than through any particular instance.
            var title = Item.Type == FSType.Directory ? "Rename Folder" : "Rename File";

            var message = Item.Type == FSType.Directory ? "Enter the name of the new folder" : "Enter the name of the new file";

            var filename = Item.Name;

            var extension = String.Empty;

            // A file's name is edited without its extension, and the extension is reattached after
            // entry.
            if (Item.Type == FSType.File)
            {
                extension = FileProvider.GetExtension(filename);

                filename = FileProvider.GetFileNameWithoutExtension(filename);
            }

            IocContainer.Current.UIProvider.ShowEntryAlert(
                title,
                message,
                EntryAlertMode.SingleText,
                new string[] { filename },
                (values) =>
                {
                    try
                    {
                        // An unchanged entry does nothing, and Completed is not called.
                        if (filename != values[0])
                        {
                            var newName = values[0];

                            if (Item.Type == FSType.File)
                            {
                                // Any extension the user typed is replaced by the original, so
                                // "photo.jpg" edited to "holiday.png" becomes "holiday.jpg".
                                newName = GetFileNameWithoutExtension(newName) + extension;
                            }

                            IocContainer.Current.FileProvider.Rename(Item, newName);

                            // Completed runs only after a successful rename; a failure shows an
                            // alert instead.
                            if(Completed != null)
                            {
                                Completed();
                            }
                        }
                    }
                    catch (Exception localError)
                    {
                        IocContainer.Current.UIProvider.ShowAlert("An error occured", localError.Message);
                    }
                });
        }

        #endregion

        #endregion

    }

}
