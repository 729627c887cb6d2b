/*
 * Holds an in-memory, process-wide list of files waiting to be imported and lets the user choose a
 * folder to save them to. Files are queued with AddFile, which skips entries whose path and name
 * already match. ShowImportDialog then takes the first queued file and opens a folder picker. In
 * the callback it copies the file to the chosen folder, deletes the source and posts a
 * file-system-changed event. A second ShowImportDialog overload skips the queue and hands the copy
 * to a caller-supplied function.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using DorleNex.Shared.Constants;
using DorleNex.Shared.DTO.Core.Collections;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Files;
using DorleNex.Shared.Files.Collections;
using DorleNex.Shared.Messaging;
using DorleNex.Shared.Providers;

#endregion

namespace DorleNex.Shared.Control
{
    public static class ImportFileControl
    {
        #region Private Member Variables
        /// <summary>
        /// Static, so one list is shared by all callers for the life of the process.
        /// </summary>
        private static readonly ImportedFileCollection m_Files 
            = new ImportedFileCollection(); 
        #endregion

        #region Public Static Methods
        private static ImportedFileCollection ImportedFiles
        {
            get
            {
                return m_Files;
            }
        }

        public static bool HasImports
        {
            get
            {
                return ImportedFiles.Count > 0;
            }
        }

        public static ImportedFile First
        {
            get
            {
                return ImportedFiles[0];
            }
        }

        public static bool Contains(ImportedFile file)
        {
            // The match is case-insensitive on both Path and Name; e.g. path "/Tmp" with name
            // "A.PDF" matches "/tmp" with "a.pdf".
            return m_Files.Where(e => e.Path.ToLower().Equals(file.Path.ToLower())).Where(e => e.Name.ToLower().Equals(file.Name.ToLower())).Count() > 0;
        }

        public static void AddFile(ImportedFile file)
        {
            if (!Contains(file))
            {
                ImportedFiles.Add(file);
            }
        }

        public static void RemoveFile(ImportedFile file)
        {
            // Relies on the collection's own Remove, not on the case-insensitive match used by
            // Contains.
            m_Files.Remove(file);
        }

        public static void ShowImportDialog(IServiceBus serviceBus)
        {
            if (m_Files.Count <= 0)
                return;
        
            // Only the first queued file is handled per call, and it is not removed from the list
            // here.
            ImportedFile impFile = ImportedFiles[0]; 

            // The picker is offered the file's name as the default target name; the callback
            // receives the chosen folder and the possibly edited name.
            IocContainer.Current.UIProvider.ShowFileDialog("Save To", FileSelectionMode.Folders, null, (path, targetfilename) =>
                                                        {
                                                            try
                                                            {
                                                                // No folder chosen: the source file is deleted, so a
                                                                // cancelled import discards it.
                                                                if (string.IsNullOrWhiteSpace(path))
                                                                {
                                                                    IocContainer.Current.FileProvider.Delete(impFile.Path, false);
                                                                    return;
                                                                }

                                                                // E.g. path "/docs", a blank target name and file
                                                                // name "report.pdf" give a destination combined from
                                                                // "/docs" and "report.pdf".
                                                                string destFileName = string.IsNullOrWhiteSpace(targetfilename) ? impFile.Name : targetfilename;

                                                                var destFile = 
                                                                    IocContainer.Current.FileProvider.Combine(path, destFileName);

                                                                IocContainer.Current.FileProvider.Copy(impFile.Path, destFile);
                                                                // The source is deleted only after the copy returns,
                                                                // so a failed copy leaves it for the catch block to
                                                                // remove.
                                                                IocContainer.Current.FileProvider.Delete(impFile.Path, false);

                                                                serviceBus.PostEvent(Events.File.kFileSystemChanged);
                                                                IocContainer.Current.UIProvider.ShowAlert("File Imported",
                                                                                        String.Format("File saved as {0}", destFileName));
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                // A failure during cleanup is swallowed so the alert
                                                                // with the original error message is still shown.
                                                                try
                                                                {
                                                                    IocContainer.Current.FileProvider.Delete(impFile.Path, false);
                                                                }
                                                                catch { }
                                                                IocContainer.Current.UIProvider.ShowAlert("Import file", ex.Message);
                                                            }
                                                        }, impFile.Name);
        }

        /// <summary>
        /// No queue is involved: the caller names the file and supplies copyFunction, which
        /// receives the chosen folder and final file name and does the actual copy.
        /// </summary>
        public static void ShowImportDialog(IServiceBus serviceBus, string fileName, Action<string, string> copyFunction)
        {
            IocContainer.Current.UIProvider.ShowFileDialog("Save To", FileSelectionMode.Folders, null, (path, targetfilename) =>
            {
                try
                {
                    // Here an empty path is an error shown through the alert below, and nothing is
                    // deleted.
                    if (string.IsNullOrWhiteSpace(path))
                        throw new Exception("You must specify a path");

                    string destFileName = string.IsNullOrWhiteSpace(targetfilename) ? fileName : targetfilename;

                    // When copyFunction is null nothing is copied, but the event and the success
                    // alert still follow.
                    if (copyFunction != null)
                        copyFunction(path, destFileName);

                    serviceBus.PostEvent(Events.File.kFileSystemChanged);
                    IocContainer.Current.UIProvider.ShowAlert("File Imported",
                                            String.Format("File saved as {0}", destFileName));
                }
                catch (Exception ex)
                {
                    IocContainer.Current.UIProvider.ShowAlert("Import file", ex.Message);
                }
            }, fileName);
        } 
        #endregion
    }
}
