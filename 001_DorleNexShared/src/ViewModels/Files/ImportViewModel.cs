/*
 * Saves an incoming file into a folder the user picks, and reports whether a login is needed
 * first. Each ShowSaveTo overload opens a folder dialog through the UI provider and, when it
 * returns, writes to the chosen folder joined with a file name. One overload writes a stream and
 * the other copies from a file URL. The outcome goes to the callback as a success flag plus an
 * error message.
 */
using System;
using System.IO;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.ViewModels.Files
{
    /// <summary>
    /// View model for the import (not the browser)
    /// </summary>
    public class ImportViewModel
    {
        private readonly IFileProvider _fileProvider;
        private readonly IUIProvider _uiProvider;

        /// <summary>
        /// True when there is no last username, no stored user for that name, or that user's ticket
        /// is null or empty; false only when a ticket is present.
        /// </summary>
        public bool ShowLogin
        {
            get
            {
                var username = IocContainer.Current.SecurityControl.LastUsername;
                if(string.IsNullOrWhiteSpace(username))
                {
                    return true;
                }

                var user = IocContainer.Current.SecurityControl.LoadUser(username);
                if(user == null)
                {
                    return true;
                }

                return string.IsNullOrEmpty(user.SecurityTicket);
            }
        }

        public ImportViewModel(IFileProvider fileProvider, IUIProvider uiProvider)
        {
            _fileProvider = fileProvider;
            _uiProvider = uiProvider;
        }

        public void ShowSaveTo(string FileName, Stream FileStream, Action<bool, string> OnCompletionAction)
        {
            _uiProvider.ShowFileDialog("Save To", DTO.Enums.FileSelectionMode.Folders, null, (path, targetfilename)=>
            {
                try
                {
                    // An empty or whitespace path means the dialog was cancelled, which is
                    // reported as failure with no message.
                    if (string.IsNullOrWhiteSpace(path))
                    {
                        //User canceled
                        OnCompletionAction?.Invoke(false, null);
                    }
                    else
                    {
                        // A blank name from the dialog falls back to the FileName passed in.
                        string filename = string.IsNullOrWhiteSpace(targetfilename) ? FileName : targetfilename;
                        //Get combined path
                        string fpath = _fileProvider.Combine(path, filename);
                        _fileProvider.SaveStreamAsFile(FileStream, fpath);
                        OnCompletionAction?.Invoke(true, null);
                    }
                    
                }
                catch(Exception ex)
                {
                    // Any exception from combining paths or saving is caught, and its message is
                    // passed to the callback instead of being rethrown.
                    OnCompletionAction?.Invoke(false, ex.Message);
                }
            }, FileName);
        }

        public void ShowSaveTo(string FileName, string FilePath, Action<bool, string> OnCompletionAction)
        {
            _uiProvider.ShowFileDialog("Save To", DTO.Enums.FileSelectionMode.Folders, null, (path, targetfilename) =>
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(path))
                    {
                        //User canceled
                        OnCompletionAction?.Invoke(false, null);
                    }
                    else
                    {
                        string filename = string.IsNullOrWhiteSpace(targetfilename) ? FileName : targetfilename;
                        string sourcepath = Uri.UnescapeDataString(FilePath.Replace("file://", ""));
                        //Get combined path
                        string fpath = _fileProvider.Combine(path, filename);
                        _fileProvider.Copy(sourcepath, fpath);
                        OnCompletionAction?.Invoke(true, null);
                    }

                }
                catch (Exception ex)
                {
                    OnCompletionAction?.Invoke(false, ex.Message);
                }
            }, FileName);
        }

    }
}
