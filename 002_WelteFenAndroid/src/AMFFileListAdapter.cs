/*
 * Binds the file browser's view-model items to list rows, each showing a name, a details line for
 * files, an icon, an accessory button and a multi-select checkbox. The adapter keeps no item list
 * of its own: Count, GetView and FileAtPostion read m_Fragment.ViewModel.Items, so
 * UpdateConfiguration changes what is shown by replacing the fragment's view model. Buttons and
 * checkboxes carry their row position as a string tag, which the click handlers parse back to find
 * the item.
 */
using System;
using Android.Widget;
using Android.Views;
using DorleNex.Shared.Providers;
using Android.Graphics;
using DorleNex.Shared.DTO.Enums;
using Android.Content;
using Java.Lang;
using Android.OS;
using Android.Runtime;
using DorleNex.Shared.Files;
using Android.Graphics.Drawables;
using DorleNex.Shared.ViewModels.Files;
using WelteFen.UI.Fragments;

namespace WelteFen
{
	public class AMFFileListAdapter : BaseAdapter
	{
		readonly AMFFileListFragment	m_Fragment;
		readonly ICommsProvider _commsProvider;
		readonly IUIProvider _uiProvider;
		readonly IFileProvider _fileProvider;

		/// <summary>
		/// Index of the highlighted row, or -1 for none; GetView gives this row the blue highlight
		/// background.
		/// </summary>
		int m_SelectedItem = -1;
		public int SelectedItem
		{
			get { return m_SelectedItem; }
			set
			{
                // Redraws only when the value really changes, so setting the same index twice
                // costs no refresh.
                if (m_SelectedItem != value)
                {
					m_SelectedItem = value;
					NotifyDataSetChanged();
				}
			}
		}

		/// <summary>
		/// Starts with an empty delegate, so raising it needs no null check when nobody has
		/// subscribed.
		/// </summary>
		public event AccessoryTappedDelegate AccessoryTapped = delegate { };

		public AMFFileListAdapter(AMFFileListFragment fragment)
		{
			m_Fragment = fragment;
			_commsProvider = AMFApp.Container.Get<ICommsProvider>();
			_uiProvider = AMFApp.Container.Get<IUIProvider>();
			_fileProvider = AMFApp.Container.Get<IFileProvider>();
		}

		public AMFFileListAdapter(AMFFileListFragment fragment, string path) : this(fragment)
		{
			m_Fragment.ViewModel.CurrentPath = path;
		}

		public FileSystemItem FileAtPostion(int postition)
		{
			// -1 is the "no selection" value of m_SelectedItem, so it maps to no item rather than
			// an index error.
			if (postition == -1)
			{
				return null;
			}
			return m_Fragment.ViewModel.Items[postition];
		}


		public override Java.Lang.Object GetItem(int position)
		{
			// Returns the position itself, not the file item; FileAtPostion is the way to get the
			// item.
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			FileSystemItem item = m_Fragment.ViewModel.Items[position];
			View rowView = (convertView ?? m_Fragment.Activity.LayoutInflater.Inflate(Resource.Layout.AMFFileItem, parent, false)) as LinearLayout;
			rowView.SetBackgroundResource(position == m_SelectedItem ? Resource.Color.AMF_BlueHighlightColor : Resource.Color.AMF_DarkGreyColor);

			TextView titleLabel = rowView.FindViewById(Resource.Id.AMFMore_RowTitle) as TextView;
			TextView detailsLabel = (TextView) rowView.FindViewById(Resource.Id.AMFFileItem_Details);
			ImageView itemImage = rowView.FindViewById(Resource.Id.AMFMore_RowIconImage) as ImageView;
			ImageView accessoryButton = (ImageView)rowView.FindViewById(Resource.Id.AMFFileItem_AccessoryButton);
			CheckBox itemCheckBox = (CheckBox)rowView.FindViewById(Resource.Id.AMFFileItem_CheckBox);

			detailsLabel.Visibility = (item.Type == FSType.Folder) ? ViewStates.Gone : ViewStates.Visible;

			titleLabel.SetText(item.Name, TextView.BufferType.Normal);
			detailsLabel.SetText(item.Details, TextView.BufferType.Normal);

			// show specific folder icon for special folders
			if (item.Type == FSType.Folder && item.Name.StartsWith("."))
			{
				itemImage.SetImageResource(Resource.Drawable.tab_new);
			}
			else
			{
				string key = (item.Type == FSType.Folder) ? "folder-close" : "file1";
				itemImage.SetImageBitmap(Helpers.AndroidImageHelper.ImageForKey(key));
			}

			// don't show accessory for special folders or in selecting mode
			if (accessoryButton != null)
				accessoryButton.Click -= HandleClick;

			// Rows are recycled through convertView, so handlers added on an earlier bind are
			// removed before new ones are added at the end; otherwise one tap on a reused row
			// would fire once per past bind.
			if (itemCheckBox != null)
				itemCheckBox.Click -= HandleMultiSelect;

			// Default mode shows a right arrow; any other mode shows the kopen_blue image.
			int accImage = (m_Fragment.ViewModel.BrowseMode == FileBrowserMode.Default) ? Resource.Drawable.arrow_right_blue : Resource.Drawable.kopen_blue;
			accessoryButton.SetImageResource(accImage);

			ViewStates buttonVisible = ViewStates.Visible;
			if (m_Fragment.ViewModel.BrowseMode == FileBrowserMode.ModalBrowser)
			{
				buttonVisible = ViewStates.Gone;
			}

			// Folders whose name starts with a dot never show the accessory; other rows show it
			// unless the browser is a ModalBrowser, and the next step hides it again while
			// editing.
			accessoryButton.Visibility = (item.Type == FSType.Folder && item.Name.StartsWith(".")) ? ViewStates.Gone : buttonVisible;
			if (accessoryButton.Visibility == ViewStates.Visible)
			{
				// if showing the button - make sure its not visible if the view is in editing/multiselect mode
				accessoryButton.Visibility = m_Fragment.ViewModel.IsEditing ? ViewStates.Gone : ViewStates.Visible;
			}

			itemCheckBox.Visibility = m_Fragment.ViewModel.IsEditing ? ViewStates.Visible : ViewStates.Gone;

			itemCheckBox.Checked = m_Fragment.ViewModel.SelectedItems.Contains(item);

			// The tag is rewritten on every bind so a recycled row reports its current position to
			// HandleClick.
			accessoryButton.Tag = position.ToString();
			accessoryButton.Click += HandleClick;

			itemCheckBox.Click += HandleMultiSelect;
			itemCheckBox.Tag = position.ToString();
			
			return rowView;
		}

		private void HandleMultiSelect(object sender, EventArgs e)
		{
			if (sender is CheckBox)
			{
				CheckBox checkBox = sender as CheckBox;

				var index = checkBox.Tag;
				FileSystemItem item = FileAtPostion(int.Parse(index.ToString()));
				if (item != null)
				{
					// Click fires after the box has toggled, so its new Checked state decides
					// whether the item joins or leaves the view model's selection.
					if (checkBox.Checked)
					{
                        m_Fragment.ViewModel.AddSelectedItem(item);
					}
					else
					{

						m_Fragment.ViewModel.RemoveSelectedItem(item);
					}
				}
			}
		}

		private void HandleClick(object sender, EventArgs e)
		{
			var index = ((ImageView)sender).Tag;
			FileSystemItem item = FileAtPostion(int.Parse(index.ToString()));

			if (item != null)
			{
                AccessoryTapped(sender, item);
			}
		}

		public override int Count
		{
			get
			{
				return m_Fragment.ViewModel.Items.Count;
			}
		}

		public void ReloadData()
		{
			// Clears the highlight and the view model's items, then asks the list to rebind.
			m_SelectedItem = -1;
			m_Fragment.ViewModel.Items = null;
			NotifyDataSetChanged();
		}

		public void UpdateConfiguration(FileBrowserMode browseMode, FileSelectionMode fileMode, string[] fileTypes = null)
		{
			// Replaces the fragment's view model with one built for the new modes and file types,
			// then reloads so rows come from it.
			m_Fragment.ViewModel = new FileBrowserViewModel(_commsProvider, _uiProvider, _fileProvider, browseMode, fileMode, fileTypes);
			ReloadData();
		}
	}
}
