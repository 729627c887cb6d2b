/*
 * Browses a folder tree through a FileBrowserViewModel and shows the current folder's items
 * through an AMFFileListAdapter, with the folder name in a header label. Tapping a folder calls
 * SetNewPath, which moves the view model's path, updates the label and reloads the adapter.
 * Tapping a file either selects it (Save mode) or exports it. Long presses and accessory taps open
 * popup menus that send rename, export, email, duplicate and delete to the view model or file
 * provider, and reload when done. The select button switches an edit mode whose action strip moves
 * or deletes the view model's selected items.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Util;

using DorleNex.Shared.Constants;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.Providers;
using DorleNex.Shared.ViewModels.Files;
using DorleNex.Shared.Files;
using DorleNex.Shared.DTO.Enums;

using WelteFen.Helpers;
using Android.Graphics;
using WelteFen.Interfaces;

namespace WelteFen.UI.Fragments
{
	public class AMFFileListFragment : ListFragment, IAMFFragment, IAMFFileBrowser, IAMFNativeForm, IAMFAndroidNativeForm
	{
		/// <summary>
		/// Popup menu item ids; both popup click handlers switch on these values, so each must stay
		/// distinct.
		/// </summary>
		private const int kMenuIdRename = 0;
		private const int kMenuIdExport = 1;
		private const int kMenuIdEmail = 2;
		private const int kMenuIdDuplicate = 3;
		private const int kMenuIdDelete = 4;
		public const string kFileDialogTag = "e024fca2-7c4c-42d0-949c-03225aefb3e5";
		/// <summary>
		/// Set in OnCreateView and otherwise looked up lazily by PathTextView.
		/// </summary>
		private TextView mPathTextView = null;

		private FileBrowserViewModel mViewModel = null;
		/// <summary>
		/// The three providers are resolved once in the constructor and handed to the view model
		/// when the getter creates it.
		/// </summary>
		readonly ICommsProvider _commsProvider;
		readonly IUIProvider _uiProvider;
		readonly IFileProvider _fileProvider;
		public AMFFileListFragment() : base() 
        {
            Title = "Files";

			_commsProvider = AMFApp.Container.Get<ICommsProvider>();
			_uiProvider = AMFApp.Container.Get<IUIProvider>();
			_fileProvider = AMFApp.Container.Get<IFileProvider>();
		}

		#region IAMFFragment Implementation
		public String Title { get; set; }
        public View RightButton
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region AMFFileListFragment Implementation
        /// <summary>
        /// Returns null while the fragment has no view, so every caller null-checks before writing
        /// the label.
        /// </summary>
        private TextView PathTextView
		{
			get
			{
				if (mPathTextView == null && View != null)
				{
					mPathTextView = View.FindViewById<TextView>(Resource.Id.pathTextView);
				}

				return mPathTextView;
			}
		}

		/// <summary>
		/// Null when ListAdapter is not an AMFFileListAdapter, for example before OnActivityCreated
		/// assigns one.
		/// </summary>
		public AMFFileListAdapter Adapter
		{
			get
			{
				return ListAdapter as AMFFileListAdapter;
			}
		}
        #endregion

        #region IAMFFileBrowser Implementation
        /// <summary>
        /// The getter builds a default view model on first use. The setter moves the
        /// OnSelectedItemsChanged subscription from the old instance to the new one, so only the
        /// current view model drives HandleOnSelectedItemsChanged. Assigning the same instance
        /// again does nothing, which avoids a double subscription.
        /// </summary>
        public FileBrowserViewModel ViewModel
		{
			get
			{
				if (mViewModel == null)
				{
					mViewModel = new FileBrowserViewModel(_commsProvider, _uiProvider, _fileProvider);
					mViewModel.OnSelectedItemsChanged += HandleOnSelectedItemsChanged;
				}

				return mViewModel;
			}
			set
			{
				if (mViewModel != value)
				{
					if (mViewModel != null)
						mViewModel.OnSelectedItemsChanged -= HandleOnSelectedItemsChanged;
					mViewModel = value;
					if (mViewModel != null)
						mViewModel.OnSelectedItemsChanged += HandleOnSelectedItemsChanged;
				}
			}
		}
		#endregion
		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			// For the styling alone we should just use ConfigListAdapter
			// and not directly set an instance of the internal adapter
			ListAdapter = ConfigListAdapter(null);

			var lv = ListView;
			lv.ChoiceMode = ChoiceMode.Single;
			lv.CacheColorHint = Android.Graphics.Color.AliceBlue;
			lv.LongClickable = true; // enable popup
			// The long-press menu offers only Delete, for any item whose name does not begin with
			// a dot.
			lv.ItemLongClick += (sender, e) =>
			{
				var item = ((AMFFileListAdapter)ListAdapter).FileAtPostion(e.Position);
				if (item != null && !item.Name.StartsWith("."))
				{
					var popupMenu = new PopupMenu(Activity, e.View);
					popupMenu.MenuItemClick += (sender2, e2) =>
						{
							switch (e2.Item.ItemId)
							{
								case kMenuIdDelete:							
									// Deletes through the file provider directly, without a
									// view-model callback, and reloads the list straight
									// afterwards.
									AMFApp.Container.Get<IFileProvider>().Delete(item);
									ReloadData();															
									break;
								default: break;
							}
						};

					int groupId = 0;
					int order = 0;
					popupMenu.Menu.Add(
						groupId,
						kMenuIdDelete,
						order++,
						"Delete"
					);
					popupMenu.Show();
				}
			};

			var selectButton = View.FindViewById<Button>(Resource.Id.selectButton);
			if (selectButton != null)
			{
				// Every mode except single-file Save shows SELECT and leaves edit mode.
				// Single-file Save turns the button into SAVE, wired to HandleSaveClick.
				if (ViewModel.BrowseMode != FileBrowserMode.Save || ViewModel.Mode != FileSelectionMode.Single)
				{

					selectButton.Visibility = ViewStates.Visible;
					// Wires HandleSelectClick, hides the action strip and reloads the list.
					SetEditMode(false);
				}
				else
				{
					selectButton.Visibility = ViewStates.Visible;
					selectButton.Text = "SAVE";
					selectButton.Click += HandleSaveClick;
				}
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			// Inflated with attachToRoot false; the returned view is attached by the fragment
			// machinery.
			var view = inflater.Inflate(Resource.Layout.fileListView, container, false);

			var createFolderButton = view.FindViewById<Button>(Resource.Id.createFolderButton);
			mPathTextView = view.FindViewById<TextView>(Resource.Id.pathTextView);

			if (createFolderButton != null)
			{
				createFolderButton.Click += (sender, e) =>
				{
					// The folder is created in the current path, and the list reloads only when
					// the callback reports success.
					ViewModel.CreateFolder(ViewModel.CurrentPath, (result) =>
					{
						if (result)
						{
							ReloadData();
						}
					});
				};
			}

			// The field was just set above, so the getter returns it without another lookup.
			if (PathTextView != null)
			{
				PathTextView.Text = "Files";
			}

			return view;
		}

		/// <summary>
		/// Reloads every time the fragment is shown again, so changes made while it was hidden
		/// appear.
		/// </summary>
		public override void OnHiddenChanged(bool hidden)
		{
			base.OnHiddenChanged(hidden);

			// Only reload the data if we are showing the fragment
			if (!hidden)
			{
				ReloadData();
			}
		}

		public override void OnListItemClick(ListView listView, View view, int position, long id)
		{
			// Clears the selection and check state so the tapped row does not stay highlighted.
			listView.SetSelection(position);
			ListView.SetItemChecked(position, false);
			var item = ((AMFFileListAdapter)ListAdapter).FileAtPostion(position);
			if (item.Type == FSType.Folder)
			{
				SetNewPath(item.Path);
			}
			else // file
			{
				try
				{
					if (ViewModel.BrowseMode == FileBrowserMode.Save)
					{
						ViewModel.SelectFile(this, item.Path, item.Name);
					}
					else
					{
						// Outside Save mode, tapping a file loads it from the provider and exports
						// it. The third argument is false here and true in the accessory menu's
						// Export. Any exception thrown by either branch is shown as an alert.
						AndroidIntegrationProvider.ExportFile(
							AMFApp.Container.Get<IFileProvider>().LoadFileAsStream(item.Path) as MemoryStream,
							item.Name,
							false
						);
					}
				}
				catch (Exception e)
				{
					AMFApp.Container.Get<IUIProvider>().ShowAlert("Error", e.Message);
				}
			}
		}

		private void SetNewPath(String newPath)
		{
			ViewModel.CurrentPath = newPath;

			if (PathTextView != null)
			{
				// DirectoryInfo.Name gives the last path segment; for example, "/data/files/Docs"
				// becomes "Docs".
				PathTextView.Text = new DirectoryInfo(ViewModel.CurrentPath).Name;
			}
			ReloadData();
		}

		/// <summary>
		/// Looks its buttons up on each call, so it must run after the view exists. The Click
		/// handlers are swapped with -= before +=, so the button runs either Select or Cancel,
		/// never both. Action buttons start disabled until a selection arrives, IsEditing is
		/// updated and the list reloads.
		/// </summary>
		private void SetEditMode(bool isEditMode)
		{
			var selectButton = View.FindViewById<Button>(Resource.Id.selectButton);
			var createButton = View.FindViewById<Button>(Resource.Id.createFolderButton);
			var actionStrip = View.FindViewById<LinearLayout>(Resource.Id.actionStripLinearLayout);

			if (isEditMode)
			{
				selectButton.Text = "CANCEL";
				selectButton.SetTextColor(Android.Graphics.Color.White);
				createButton.Visibility = ViewStates.Invisible;
				selectButton.Click -= HandleSelectClick;
				selectButton.Click += HandleCancelClick;

				actionStrip.Visibility = ViewStates.Visible;
			}
			else
			{
				selectButton.Text = "SELECT";
				selectButton.SetTextColor(Android.Graphics.Color.White);
				createButton.Visibility = ViewStates.Visible;
				selectButton.Click -= HandleCancelClick;
				selectButton.Click += HandleSelectClick;

				actionStrip.Visibility = ViewStates.Gone;
			}

			UpdateActionButtons(false);
			ViewModel.IsEditing = isEditMode;
			ReloadData();
		}

		/// <summary>
		/// Removing each handler before adding it keeps one Click handler per button, although this
		/// runs on every mode switch and selection change.
		/// </summary>
		private void UpdateActionButtons(bool isEnabled)
		{
			var moveButton = View.FindViewById<Button>(Resource.Id.moveButton);
			var deleteButton = View.FindViewById<Button>(Resource.Id.deleteButton);

			moveButton.Enabled = isEnabled;
			deleteButton.Enabled = isEnabled;
			moveButton.SetTextColor(isEnabled ? Android.Graphics.Color.White : Android.Graphics.Color.Gray);
			deleteButton.SetTextColor(isEnabled ? Android.Graphics.Color.White : Android.Graphics.Color.Gray);

			moveButton.Click -= HandleMoveClick;
			moveButton.Click += HandleMoveClick;
			deleteButton.Click -= HandleDeleteClick;
			deleteButton.Click += HandleDeleteClick;
		}

		#region IAMFFileBrowser

		/// <summary>
		/// Passes the filter settings to the adapter and stores the file name, then applies the
		/// same button rule as OnActivityCreated. It tests the browseMode argument but the view
		/// model's Mode.
		/// </summary>
		public void UpdateConfiguration(FileBrowserMode browseMode, FileSelectionMode fileMode, String[] fileTypes, String fileName)
		{
			Adapter.UpdateConfiguration(browseMode, fileMode, fileTypes);
			ViewModel.FileName = fileName;

			var selectButton = View.FindViewById<Button>(Resource.Id.selectButton);

			if (browseMode != FileBrowserMode.Save || ViewModel.Mode != FileSelectionMode.Single)
			{
				selectButton.Visibility = ViewStates.Visible;
				SetEditMode(false);
			}
			else
			{
				selectButton.Visibility = ViewStates.Visible;
				selectButton.Text = "SAVE";

				// Make sure to clear the click handling from other operations
				selectButton.Click -= HandleCancelClick;
				selectButton.Click -= HandleSelectClick;
				selectButton.Click -= HandleSaveClick;
				selectButton.Click += HandleSaveClick;
			}
		}

		/// <summary>
		/// Builds a fresh adapter. A tap on an item's accessory view opens a menu in Browse mode:
		/// folders get Rename and Delete; files get Export, Email, Rename, Delete and Duplicate. In
		/// Save mode, a tapped folder is opened instead. Other modes do nothing.
		/// </summary>
		AMFFileListAdapter ConfigListAdapter(String path)
		{
			// Reset any highlightings
			ListView.SetSelection(-1);
			ListView.SetItemChecked(-1, false);

			var adapter = new AMFFileListAdapter(this);

			adapter.AccessoryTapped += (sender, item) =>
			{
				if (sender is View)
				{
					if (ViewModel.BrowseMode == FileBrowserMode.Browse)
					{
						var popup = new PopupMenu(Activity, sender as View);
						popup.MenuItemClick += (sender2, popupEventArgs) =>
						{
							// Exceptions thrown synchronously by these calls become an alert.
							// Failures reported through a false callback result only skip the
							// reload.
							try
							{
								switch (popupEventArgs.Item.ItemId)
								{
									case kMenuIdRename:
										ViewModel.RenameItem(item, () =>
											{
												ReloadData();
											}
										);
										break;
									case kMenuIdEmail:
										// The email callback is empty, so the list is not reloaded
										// after emailing.
										ViewModel.EmailFile(item, () =>
											{
											}
										);
										break;
									case kMenuIdExport:
										AndroidIntegrationProvider.ExportFile(
											AMFApp.Container.Get<IFileProvider>().LoadFileAsStream(item.Path) as MemoryStream,
											item.Name,
											true
										);
										break;
									case kMenuIdDuplicate:
										ViewModel.DuplicateItem(item, (result) =>
											{
												if (result)
												{
													ReloadData();
												}
											}
										);
										break;
									case kMenuIdDelete:
										ViewModel.DeleteFile(item, (result) =>
											{
												if (result)
												{
													ReloadData();
												}
											}
										);
										break;
								}
							}
							catch (Exception e)
							{
								AMFApp.Container.Get<IUIProvider>().ShowAlert("An error occured", e.Message);
							}
						};

						int groupId = 0;
						int order = 0;

						if (item.Type == DorleNex.Shared.DTO.Enums.FSType.Folder)
						{
							popup.Menu.Add(groupId, kMenuIdRename, order++, "Rename");
							popup.Menu.Add(groupId, kMenuIdDelete, order++, "Delete");
						}
						else
						{
							popup.Menu.Add(groupId, kMenuIdExport, order++, "Export");
							popup.Menu.Add(groupId, kMenuIdEmail, order++, "Email");
							popup.Menu.Add(groupId, kMenuIdRename, order++, "Rename");
							popup.Menu.Add(groupId, kMenuIdDelete, order++, "Delete");
							popup.Menu.Add(groupId, kMenuIdDuplicate, order++, "Duplicate");
						}

						popup.Show();
					}
					else if (ViewModel.BrowseMode == FileBrowserMode.Save && item.Type == FSType.Folder)
					{
						SetNewPath(item.Path);
					}
				}
			};

			return adapter;
		}

		/// <summary>
		/// Clears the highlight, refreshes the header label from the view model's current path, and
		/// asks the adapter to reload its items.
		/// </summary>
		public void ReloadData()
		{
			// Reset any highlightings
			ListView.SetSelection(-1);
			ListView.SetItemChecked(-1, false);

			if (PathTextView != null)
			{
				PathTextView.Text = new DirectoryInfo(ViewModel.CurrentPath).Name;
			}

			((AMFFileListAdapter)ListAdapter).ReloadData();
		}

        #region IAMFFIleBrowser

        public void ShowItem(FileSystemItem item)
        {

        }

        public void DidSelectItem(FileSystemItem item)
        {

        }

        public void GoBack()
        {

        }
        #endregion

        #endregion

        #region IAMFAndroidNativeForm Implementation
        private void HandleCancelClick(object sender, EventArgs e)
		{
			SetEditMode(false);
		}

		private void HandleSelectClick(object sender, EventArgs e)
		{
			SetEditMode(true);
		}

		private void HandleSaveClick(object sender, EventArgs e)
		{
			// Saves into the folder now being shown; the callback result is not used here.
			ViewModel.SaveFileTo(ViewModel.CurrentPath, (result) =>
				{
				}
			);
		}

		private void HandleOnSelectedItemsChanged(object sender, EventArgs e)
		{
			// Reacts only in edit mode. A selection count of 0 disables Move and Delete and turns
			// them gray; a count of 1 or more enables them in white.
			if (ViewModel.IsEditing)
			{
				UpdateActionButtons(ViewModel.SelectedItems.Count > 0);
			}
		}

		private void HandleDeleteClick(object sender, EventArgs e)
		{
			// On success this leaves edit mode, which already reloads the adapter. It then reloads
			// the view model, and reloads the adapter again so the list matches the refreshed view
			// model.
			ViewModel.DeleteSelectedFiles((result) =>
				{
					if (result)
					{
						SetEditMode(false);
						ViewModel.Reload();
						ReloadData();
					}
				}
			);
		}

		private void HandleMoveClick(object sender, EventArgs e)
		{
			ViewModel.MoveSelectedFiles((result) =>
				{
					if (result)
					{
						SetEditMode(false);
						ViewModel.Reload();
						ReloadData();
					}
				}
			);
		}
        #endregion
    }
}
