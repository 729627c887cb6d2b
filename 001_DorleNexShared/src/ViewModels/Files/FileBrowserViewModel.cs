using System;
using System.Collections.Generic;
using System.Linq;
using DorleNex.Shared.ViewModels.Core;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Files;
using DorleNex.Shared.Delegates;
using DorleNex.Shared.Providers;
using DorleNex.Shared.DTO.Messaging;
using DorleNex.Shared.DTO.Core.Collections;
using DorleNex.Shared.Files.Collections;
using DorleNex.Shared.DTO.UI;

namespace DorleNex.Shared.ViewModels.Files
{
    /// <summary>
    /// Allows for the interaction with the device file system. 
    /// </summary>
    public class FileBrowserViewModel : ViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Dependency injection constructor
        /// </summary>
        public FileBrowserViewModel(ICommsProvider commsProvider, IUIProvider uiProvider, IFileProvider fileProvider)
        {
            // This constructor leaves Mode at Files, BrowseMode at its enum default, FileTypes
            // null and FileName empty.
            _commsProvider = commsProvider;
            _uiProvider = uiProvider;
            _fileProvider = fileProvider;
        }

        /// <summary>
        /// Initialization constructor
        /// </summary>
        public FileBrowserViewModel(ICommsProvider commsProvider, IUIProvider uiProvider, IFileProvider fileProvider, FileBrowserMode DialogMode, FileSelectionMode Mode, string[] FileTypes = null, string FileName = null) : this(commsProvider, uiProvider, fileProvider)
        {
            // Mode and BrowseMode are readonly, so they can only be chosen here; FileTypes and
            // FileName can still be changed through their properties.
            m_BrowserMode = DialogMode;
            m_Mode = Mode;
            m_FileTypes = FileTypes;
            m_FileName = FileName;
        }


        #endregion

        #region Members
        /// <summary>
        /// Mode in which to select files
        /// </summary>
        private readonly FileSelectionMode m_Mode = FileSelectionMode.Files;
        /// <summary>
        /// Browse Mode for the view
        /// </summary>
        private readonly FileBrowserMode m_BrowserMode;
        /// <summary>
        /// Collection of file types to list
        /// </summary>
        private string[] m_FileTypes;
        /// <summary>
        /// Path of the currently displayed folder
        /// </summary>
        private string m_CurrentPath;
        /// <summary>
        /// Filename if in SaveTo Mode
        /// </summary>
        private string m_FileName = string.Empty;
        /// <summary>
        /// Collection of items displayed in the current path
        /// </summary>
        private FileSystemItemCollection m_Items;
        /// <summary>
        /// Collection of items selected by the user
        /// </summary>
        private FileSystemItemCollection m_SelectedItems;
        /// <summary>
        /// Gets or Sets whether the user is currently editing the item
        /// </summary>
        private bool m_InEditMode;
        /// <summary>
        /// Provider used to send emails
        /// </summary>
        private readonly ICommsProvider _commsProvider;
        /// <summary>
        /// Provider used to display alerts and dialogs
        /// </summary>
        private readonly IUIProvider _uiProvider;
        /// <summary>
        /// Provider used to access the file system
        /// </summary>
        private readonly IFileProvider _fileProvider;

        #endregion

        #region Properties
        /// <summary>
        /// Mode in which to select files
        /// </summary>
        public FileSelectionMode Mode {  get { return m_Mode; } }
        /// <summary>
        /// Browse Mode for the view
        /// </summary>
        public FileBrowserMode BrowseMode{ get { return m_BrowserMode; } }
        /// <summary>
        /// Collection of file types to list
        /// </summary>
        public string[] FileTypes { get { return m_FileTypes; } set { m_FileTypes = value; } }
        /// <summary>
        /// Filename if in SaveTo Mode
        /// </summary>
        public string FileName { get { return m_FileName; } set { m_FileName = value; } }
        /// <summary>
        /// Path of the currently displayed folder
        /// </summary>
        public string CurrentPath
        {
            get 
            {
                // Whitespace counts as unset. The provider's FilesPath is cached here, so later
                // changes to FilesPath are not picked up until CurrentPath is cleared or set.
                if(string.IsNullOrWhiteSpace(m_CurrentPath))
                {
                    //No directory path specified, we'll default to local files directory
                    m_CurrentPath = _fileProvider.FilesPath;
                }
                return m_CurrentPath; 
            }
            set
            {
                // Setting the same path again keeps the loaded list; only a real change forces
                // ListEntries to run again on the next read of Items.
                if(m_CurrentPath != value)
                {
                    m_CurrentPath = value;
                    m_Items = null; //soft reload
                }
            }
        }
        /// <summary>
        /// Collection of items displayed in the current path
        /// </summary>
        public FileSystemItemCollection Items
        {
            get 
            {
                // Loaded on first read and cached until something sets it to null (path change,
                // edit toggle, Reload).
                if(m_Items == null)
                {
                    // The listing depends on CurrentPath, edit mode, Mode and FileTypes. Changing
                    // FileTypes does not clear the cache, so callers must call Reload afterwards.
                    m_Items = _fileProvider.ListEntries(CurrentPath, !m_InEditMode, Mode, FileTypes); //Hide invisible files when not editing
                }
                return m_Items; 
            }
            set { m_Items = value; }
        }
        /// <summary>
        /// Collection of items selected by the user
        /// </summary>
        public FileSystemItemCollection SelectedItems 
        { 
            get 
            { 
                // Created on demand so the getter never returns null.
                if(m_SelectedItems == null)
                {
                    m_SelectedItems = new FileSystemItemCollection();
                }
                return m_SelectedItems;
            }
        }
        /// <summary>
        /// Gets or Sets whether the user is currently editing the item
        /// </summary>
        public bool IsEditing 
        {
            get { return m_InEditMode; }
            set
            {
                if(m_InEditMode != value)
                {
                    m_InEditMode = value;
                    // Clearing Items first matters: ClearSelectedItems then reads Items, which
                    // reloads with the new visibility rule, and it resets flags on that new list.
                    Items = null; //Reload required
                    // Selections from the old listing are dropped, because their objects are not
                    // part of the reloaded list.
                    ClearSelectedItems();
                    OnPropertyChanged(nameof(IsEditing));
                }
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Occurs when the file selection logic has been completed
        /// </summary>
        public event FileSelectionCompletedEvent FileSelectionCompleted = (e, t, x) => { };//Define default to avoid nullchecks
        /// <summary>
        /// Occurs when the selected items have changed
        /// </summary>
        public event EventHandler OnSelectedItemsChanged = (e,t) => { }; //Define default to avoid nullchecks
        #endregion

        #region Methods
        /// <summary>
        /// Runs the specified action which initiates the completion of the select process.
        /// </summary>
        public void SelectFile(object sender, string FilePath, string SelectedFilename)
        {
            // Never null, because the event is given an empty default handler.
            FileSelectionCompleted.Invoke(sender, FilePath, SelectedFilename);
        }
        /// <summary>
        /// Creates a new folder in the specified path.
        /// </summary>
        public void CreateFolder(string CurrentPath, Action<bool> CompletionAction = null)
        {
            // The CurrentPath parameter hides the property, so the folder is created wherever the
            // caller points, not necessarily in the displayed folder.
            _uiProvider.ShowEntryAlert("New Folder", "Enter the name of the folder", EntryAlertMode.SingleText, new string[] { "New Folder" }, (values) =>
            {
                try
                {
                    // values[0] is the single text entry from the SingleText alert. Provider
                    // exceptions become an alert and a false completion.
                    _fileProvider.CreateDirectory(CurrentPath, values[0]);
                    if(CompletionAction != null)
                    {
                        CompletionAction.Invoke(true);
                    }
                }
                catch (Exception ex)
                {
                    _uiProvider.ShowAlert("An error occured", ex.Message);
                    if (CompletionAction != null)
                    {
                        CompletionAction.Invoke(false);
                    }
                }
            });
        }
        /// <summary>
        /// Executes the Save To operation.
        /// </summary>
        public void SaveFileTo(string CurrentPath, Action<bool> CompletionAction = null)
        {
            // With no file name this acts as a folder picker: the completion is called first, then
            // the selection event fires with a null file name.
            if(string.IsNullOrWhiteSpace(FileName))
            {
                //No filename specified
                if (CompletionAction != null)
                {
                    CompletionAction.Invoke(true);
                }
                SelectFile(this, CurrentPath, null); //No filename specified so just send back the selected path
            }
            else
            {
                //Target path to save the filename to
                string target = _fileProvider.Combine(CurrentPath, FileName);
                // Only a name clash stops the flow; with no existing file the selection goes
                // through straight away.
                if(_fileProvider.FileExists(target))
                {
                    //Warn user of existing file name and ask for new name or cancel
                    string message = string.Format("A file named {0} already exists in the selected location. Please enter a new name or select a different location", FileName);
                    // The entry is pre-filled with the clashing name, so the user has to edit it
                    // before the check below passes.
                    _uiProvider.ShowEntryAlert("File Exists", message, EntryAlertMode.SingleText, new string[] { FileName }, (values) =>
                    {
                        try
                        {
                            // An ordinal, case-sensitive comparison, so changing only the letter
                            // case passes this check; the FileExists check below still applies.
                            if(FileName == values[0])
                            {
                                //Error, must be a different name
                                throw new Exception("Filename cannot be the same as the existing file");
                            }
                            else
                            {
                                // The new name is checked against the same folder only once.
                                // Errors here only show an alert and CompletionAction is not
                                // called.
                                string newTarget = _fileProvider.Combine(CurrentPath, values[0]);
                                if (_fileProvider.FileExists(newTarget))
                                {
                                    throw new Exception(string.Format("A file named {0} already exists in the selected location", values[0]));
                                }
                                if (CompletionAction != null)
                                {
                                    CompletionAction.Invoke(true);
                                }
                                // Unlike the no-clash path, this passes the new name back so the
                                // caller can save under it.
                                SelectFile(this, CurrentPath, values[0]);
                            }
                        }
                        catch(Exception ex)
                        {
                            _uiProvider.ShowAlert("An error occured", ex.Message);
                        }
                    });
                }
                else
                {
                    //Don't need to check anymore, send back the selected path
                    if (CompletionAction != null)
                    {
                        CompletionAction.Invoke(true);
                    }
                    SelectFile(this, CurrentPath, null);
                }
            }
        }
        /// <summary>
        /// Deletes the specified file
        /// </summary>
        public void DeleteFile(FileSystemItem FileItem, Action<bool> CompletionAction = null)
        {
            string title = FileItem.Type == FSType.Directory ? "Delete Folder" : "Delete File";
            // Button order matters: index 0 is "OK". The callback ignores every other index, so
            // Cancel never calls CompletionAction.
            _uiProvider.ShowAlert(NativeAlertType.ConfirmationDialog, title, "Are you sure you wish to delete this item?", new string[] { "OK", "Cancel" }, null, (sen, Info)=>
            {
                if(Info.SelectedIndex == 0)
                {
                    //Proceed
                    try
                    {
                        // Delete takes the whole item, so folders and files share one path here.
                        // The title above only changes the wording.
                        _fileProvider.Delete(FileItem);
                        if(CompletionAction != null)
                        {
                            CompletionAction.Invoke(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        _uiProvider.ShowAlert("An error occured", ex.Message);
                        if (CompletionAction != null)
                        {
                            CompletionAction.Invoke(false);
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Attempts to send the specified file as an attachment to the operating systems primary email client.
        /// </summary>
        public void EmailFile(FileSystemItem FileItem, Action CompletionAction = null)
        {
            EmailData email = new EmailData();
            email.Subject = FileItem.Name;
            email.Body = string.Empty;
            // The stream is opened before the mail client is involved, and this method never
            // disposes it.
            var stream =  _fileProvider.LoadFileAsStream(FileItem.Path);
            //Resolve mime type
            string extension = FileItem.Name.Substring(FileItem.Name.LastIndexOf(".") + 1);
            // The extension above is the text after the last dot. Without a dot LastIndexOf gives
            // -1, so the whole name is used: "report.pdf" looks up "pdf", "README" looks up
            // "README".
            string mimetype = MimeMapCollection.StandardMimeTypes.FindMimeType(extension);
            email.Attachments.Add(new EmailAttachment(stream, mimetype, FileItem.Name, FileItem.Path));
            _commsProvider.SendEmail(email, (EmailResult result) =>
            {
                if(!result.Success)
                {
                    _uiProvider.ShowAlert("Warning", result.Message);
                }
            });
        }
        /// <summary>
        /// Duplicates the specified file and prompts the user for a new name.
        /// </summary>
        public void DuplicateItem(FileSystemItem FileItem, Action<bool> CompletionAction = null)
        {
            //Get the Name of the filename and apply _copy to it
            string newName = FileItem.Name.Substring(0, (FileItem.Name + ".").IndexOf(".")) + "_copy";
            // Both parts split at the first dot; appending "." guarantees a match. "a.b.txt" gives
            // "a_copy.b.txt"; "notes" gives "notes_copy" with an empty extension.
            string extension = FileItem.Name.Substring((FileItem.Name + ".").IndexOf("."));
            //Append the extension back to the new filename
            newName += extension;
            // The suggested name is only a default. Whatever the user enters is passed to
            // Duplicate unchanged.
            _uiProvider.ShowEntryAlert("Duplicate File", "Enter the name of the new file", EntryAlertMode.SingleText, new string[] { newName }, (values) =>
            {
                try
                {
                    _fileProvider.Duplicate(FileItem, values[0]);
                    if(CompletionAction != null)
                    {
                        CompletionAction.Invoke(true);
                    }
                }
                catch(Exception ex)
                {
                    _uiProvider.ShowAlert("An error occured", ex.Message);
                    if(CompletionAction != null)
                    {
                        CompletionAction.Invoke(false);
                    }
                }
            });
        }
        /// <summary>
        /// Queries the user for a new name and renames the file
        /// </summary>
        public void RenameItem(FileSystemItem FileItem, Action CompletionAction = null)
        {
            FileProvider.RenameFilesystemItem(FileItem, CompletionAction);
        }
        /// <summary>
        /// Performs a hard reload of the current path while maintaining the browsing mode.
        /// </summary>
        public void Reload()
        {
            // Checks the field, not the property, so a reload does not create an empty selection
            // collection.
            if(m_SelectedItems != null)
            {
                //Clear selected items
                SelectedItems.Clear();
            }
            // Only the list is dropped; the path and edit mode stay, so the next read of Items
            // reloads the same folder.
            m_Items = null;
        }
        /// <summary>
        /// Adds the specified item to the SelectedItems collection
        /// </summary>
        public void AddSelectedItem(FileSystemItem Item)
        {
            // Adding an item twice does nothing and raises no change event.
            if(SelectedItems.Contains(Item))
            {
                //Already contains
                return;
            }
            // The item's own flag and the collection are kept in step; the UI can read either.
            Item.Selected = true;
            SelectedItems.Add(Item);
            OnSelectedItemsChanged.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Removes the specified item from the SelectedItems collection
        /// </summary>
        public void RemoveSelectedItem(FileSystemItem Item)
        {
            // Removing an item that is not selected does nothing and raises no event.
            if(!SelectedItems.Contains(Item))
            {
                //Not contained
                return;
            }
            Item.Selected = false;
            SelectedItems.Remove(Item);
            OnSelectedItemsChanged.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Removes all selected items from the SelectedItems collection
        /// </summary>
        public void ClearSelectedItems()
        {
            // No OnSelectedItemsChanged is raised here, unlike the single add and remove methods.
            SelectedItems.Clear();
            // Reading Items may trigger a fresh listing if the cache was cleared.
            if (Items != null)
            {
                foreach (FileSystemItem item in Items)
                {
                    item.Selected = false;
                }
            }
        }
        /// <summary>
        /// Displays a Folder Selection dialog allowing the user to specify the target move directory.
        /// </summary>
        public void MoveSelectedFiles(Action<bool> OnCompletionAction)
        {
            // The picker only offers folders. The callback receives a blank path on cancel.
            _uiProvider.ShowFileBrowser("Move To", FileSelectionMode.Folders, (targetPath, selectedFileName)=> 
            {
                try
                {
                    // Cancel reports false; every other outcome reports true.
                    if (string.IsNullOrWhiteSpace(targetPath))
                    {
                        //User Canceled
                        OnCompletionAction.Invoke(false);
                        return;
                    }
                    else
                    {
                        // The folder comparison ignores letter case, so "/Docs" and "/docs" count
                        // as the same folder and nothing is moved.
                        if (CurrentPath.ToLower().Equals(targetPath.ToLower()))
                        {
                            //Unnecessary move of files to the same directory
                            OnCompletionAction.Invoke(true);
                            return;
                        }
                        else
                        {
                            //Selected a Directory, move each file to the target
                            foreach (var item in SelectedItems)
                            {
                                // Example: moving folder "/a/b" into "/a/b/c" gives "/a/b/c/b",
                                // which starts with "/a/b/", so it is refused. The trailing "/"
                                // keeps a sibling such as "/a/bc" from matching. The test relies
                                // on "/" as the separator.
                                if(item.Type == FSType.Directory && _fileProvider.Combine(targetPath, item.Name).StartsWith(item.Path + "/"))
                                {
                                    throw new Exception("Cannot move a folder to a sub-folder within itself");
                                }
                                // Items are moved one by one. If one throws, the items already
                                // moved stay in the target.
                                _fileProvider.Move(item, _fileProvider.Combine(targetPath, item.Name));
                            }
                            OnCompletionAction.Invoke(true);
                        }
                    }
                }
                catch(Exception ex)
                {
                    _uiProvider.ShowAlert("An error occured", ex.Message);
                    OnCompletionAction.Invoke(true);
                }
                
            }, null, m_CurrentPath);

        }
        /// <summary>
        /// Removes all selected items contained within the SelectedItems collection
        /// </summary>
        public void DeleteSelectedFiles(Action<bool> CompletedAction)
        {
            _uiProvider.ShowAlert(NativeAlertType.ConfirmationDialog, "Delete Item(s)", "Are you sure you wish to delete the selected item(s)?", new string[] { "OK", "Cancel" }, null, (sen, Info) =>
            {
                // Index 0 is the "OK" button; any other choice reports false.
                if(Info.SelectedIndex == 0)
                {
                    //Proceed
                    try
                    {
                        // Stops at the first failing delete. Items deleted before it stay deleted,
                        // and the selection collection is left unchanged.
                        foreach (var file in SelectedItems)
                        {
                            _fileProvider.Delete(file);
                        }
                        CompletedAction.Invoke(true);
                    }
                    catch(Exception ex)
                    {
                        _uiProvider.ShowAlert("An error occured", ex.Message);
                        CompletedAction.Invoke(true);
                    }
                }
                else
                {
                    CompletedAction.Invoke(false);
                }
            });
        }
        #endregion

    }
}
