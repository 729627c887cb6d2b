/*
 * Implements the shared file provider for the Android app on top of System.IO, keeping app files
 * in a Files folder under the user's personal folder. Most members are thin wrappers over Path,
 * File and Directory, and the rest build on them. Move is Copy followed by the inherited Delete,
 * SaveStreamAsFile funnels into SaveFile, and folder copies recurse through DirectoryCopy. Deletes
 * skip missing paths, while reads, copies and CreateDirectory let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Files;
using DorleNex.Shared.Providers;

namespace WelteFen.Helpers
{
    public  class AndroidFileProvider : FileProvider
    {
        public  override string DocumentsPath => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        /// <summary>
        /// Derived from DocumentsPath on each access; this getter does not create the folder.
        /// </summary>
        public override string FilesPath => Path.Combine(DocumentsPath, "Files");

        public  override string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public override string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        public override string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public  override bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public override bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public  override void CreateDirectory(string path)
        {
            // Logs the start, any exception message and the end around the call, then rethrows the
            // exception so the caller still sees the failure.
            IocContainer.Current.LogProvider.Log("AndroidFileHelper.CreateDirectory() : Start", DorleNex.Shared.Logging.LogLevel.Error);
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception e)
            {
                IocContainer.Current.LogProvider.Log(string.Format("AndroidFileHelper.CreateDirectory() : Exception : {0}", e.Message), DorleNex.Shared.Logging.LogLevel.Error);
                throw e;
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AndroidFileHelper.CreateDirectory() : End", DorleNex.Shared.Logging.LogLevel.Error);
            }
        }

        public  override List<string> GetDirectories(string path)
        {
            return new List<string>(Directory.GetDirectories(path));
        }

        public override List<string> GetFiles(string path)
        {
            return new List<string>(Directory.GetFiles(path));
        }

        public  override FileSystemItem GetFileSystemItem(string path, bool isFolder)
        {
            // Folders get no size or date, while files read both from disk, so a file path that
            // does not exist throws from FileInfo.Length instead of returning an item.
            if (isFolder)
                return FileSystemItem.Directory(path);
            else
            {
                FileSystemItem fileSystemItem = FileSystemItem.File(path);
                var fileInfo = new FileInfo(path);
                fileSystemItem.Size = fileInfo.Length;
                fileSystemItem.Modified = fileInfo.LastWriteTime;
                return fileSystemItem;
            }
        }

        protected  override void DeleteDirectory(string path)
        {
            // Both deletes do nothing for paths that do not exist; the folder delete is recursive
            // and removes everything below it.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        protected  override void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public  override Stream LoadFileAsStream(string path)
        {
            // Loads the whole file into memory by setting the stream's length to the file length
            // and reading the file straight into its internal buffer. The position stays at 0, so
            // callers read from the start.
            var data = new MemoryStream();
            using(var f = File.OpenRead(path))
            {
                data.SetLength(f.Length);
                f.Read(data.GetBuffer(), 0, (int)f.Length);
            }
            return data;
        }

        public  override void SaveStreamAsFile(Stream data, string path)
        {
            // A MemoryStream is written in full via ToArray whatever its position; any other
            // stream is first copied into a temporary buffer, from its current position to the
            // end.
            if (data is MemoryStream)
                SaveFile((data as MemoryStream).ToArray(), path);
            else
            {
                using (var ms = new MemoryStream())
                {
                    data.CopyTo(ms);
                    SaveFile(ms.ToArray(), path);
                }
            }
        }

        public  override void SaveFile(byte[] data, string path)
        {
            File.WriteAllBytes(path, data);
        }

        public override void Copy(string sourcePath, string toPath)
        {
            Copy(sourcePath, toPath, false);
        }

        public  override void Copy(string sourcePath, string toPath, bool isFolder)
        {
            // Both branches overwrite: a single file replaces an existing target, and a folder
            // copy merges into an existing destination, replacing files with the same name.
            if (isFolder)
                DirectoryCopy(sourcePath, toPath, true);
            else
                File.Copy(sourcePath, toPath, true);
        }

        public  override void Copy(FileSystemItem item, string toPath)
        {
            Copy(item.Path, toPath, item.Type == FSType.FOLDER);
        }

        public  override string GetParentDirectory(string path)
        {
            return Directory.GetParent(path).FullName;
        }

        public  override string GetParentDirectory(FileSystemItem item)
        {
            return GetParentDirectory(item.Path);
        }

        /// <summary>
        /// Delete runs only if Copy returns without throwing, so a failed copy leaves the source in
        /// place.
        /// </summary>
        public  override void Move(FileSystemItem item, string targetPath)
        {
            Copy(item, targetPath);
            Delete(item);
        }

        public override void PreviewItem(FileSystemItem aItem)
        {
            try
            {
                // Loads the item through the container's file provider and hands it to the
                // platform export; any failure is shown to the user as an alert rather than
                // thrown.
                AndroidIntegrationProvider.ExportFile(AMFApp.Container.Get<IFileProvider>().LoadFileAsStream(aItem.Path) as MemoryStream, aItem.Name, false);
            }
            catch (Exception e)
            {
                AMFApp.Container.Get<IUIProvider>().ShowAlert("Error", e.Message);
            }
        }

        private void DirectoryCopy(string sourceDirName, string destinationFolderName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }
            // Subfolders are listed before the destination is created, so a destination created
            // directly inside the source is not copied into itself. Example: copying /a to /b
            // copies /a/x.txt to /b/x.txt, then recurses with /a/s and /b/s.
            DirectoryInfo[] dirs = dir.GetDirectories();
            if(!Directory.Exists(destinationFolderName))
            {
                Directory.CreateDirectory(destinationFolderName);
            }
            FileInfo[] files = dir.GetFiles();
            foreach(FileInfo file in files)
            {
                string temppath = Path.Combine(destinationFolderName, file.Name);
                file.CopyTo(temppath, true);
            }
            if (copySubDirs)
            {
                foreach(DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destinationFolderName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
    }
}
