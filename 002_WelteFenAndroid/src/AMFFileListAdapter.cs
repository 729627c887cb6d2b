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
		readonly AMFFileListFragment	m_Context;
		readonly ICommsProvider _commsProvider;
		readonly IUIProvider _uiProvider;
		readonly IFileProvider _fileProvider;

		int m_SelectedItem = -1;
		public int SelectedItem
		{
			get { return m_SelectedItem; }
			set
			{
                if (m_SelectedItem != value)
                {
					m_SelectedItem = value;
					NotifyDataSetChanged();
				}
			}
		}

		public event AccessoryTappedDelegate AccessoryTapped = delegate { };

		public AMFFileListAdapter(AMFFileListFragment context)
		{
			m_Context = context;
			_commsProvider = AMFApp.Container.Get<ICommsProvider>();
			_uiProvider = AMFApp.Container.Get<IUIProvider>();
			_fileProvider = AMFApp.Container.Get<IFileProvider>();
		}

		public AMFFileListAdapter(AMFFileListFragment context, string path) : this(context)
		{
			m_Context.ViewModel.CurrentPath = path;
		}

		public FileSystemItem FileAtPostion(int postition)
		{
			if (postition == -1)
			{
				return null;
			}
			return m_Context.ViewModel.Items[postition];
		}


		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			FileSystemItem i = m_Context.ViewModel.Items[position];
			View v = (convertView ?? m_Context.Activity.LayoutInflater.Inflate(Resource.Layout.AMFFileItem, parent, false)) as LinearLayout;
			v.SetBackgroundResource(position == m_SelectedItem ? Resource.Color.AMF_BlueHighlightColor : Resource.Color.AMF_DarkGreyColor);

			TextView titleLabel = v.FindViewById(Resource.Id.AMFMore_RowTitle) as TextView;
			TextView detailsLabel = (TextView) v.FindViewById(Resource.Id.AMFFileItem_Details);
			ImageView itemImage = v.FindViewById(Resource.Id.AMFMore_RowIconImage) as ImageView;
			ImageView accessoryButton = (ImageView)v.FindViewById(Resource.Id.AMFFileItem_AccessoryButton);
			CheckBox itemCheckBox = (CheckBox)v.FindViewById(Resource.Id.AMFFileItem_CheckBox);

			detailsLabel.Visibility = (i.Type == FSType.Folder) ? ViewStates.Gone : ViewStates.Visible;

			titleLabel.SetText(i.Name, TextView.BufferType.Normal);
			detailsLabel.SetText(i.Details, TextView.BufferType.Normal);

			// show specific folder icon for special folders
			if (i.Type == FSType.Folder && i.Name.StartsWith("."))
			{
				itemImage.SetImageResource(Resource.Drawable.tab_new);
			}
			else
			{
				string key = (i.Type == FSType.Folder) ? "folder-close" : "file1";
				itemImage.SetImageBitmap(Helpers.AndroidImageHelper.ImageForKey(key));
			}

			// don't show accessory for special folders or in selecting mode
			if (accessoryButton != null)
				accessoryButton.Click -= HandleClick;

			if (itemCheckBox != null)
				itemCheckBox.Click -= HandleMultiSelect;

			int accImage = (m_Context.ViewModel.BrowseMode == FileBrowserMode.Default) ? Resource.Drawable.arrow_right_blue : Resource.Drawable.kopen_blue;
			accessoryButton.SetImageResource(accImage);

			ViewStates buttonVisible = ViewStates.Visible;
			if (m_Context.ViewModel.BrowseMode == FileBrowserMode.ModalBrowser)
			{
				buttonVisible = ViewStates.Gone;
			}

			accessoryButton.Visibility = (i.Type == FSType.Folder && i.Name.StartsWith(".")) ? ViewStates.Gone : buttonVisible;
			if (accessoryButton.Visibility == ViewStates.Visible)
			{
				// if showing the button - make sure its not visible if the view is in editing/multiselect mode
				accessoryButton.Visibility = m_Context.ViewModel.IsEditing ? ViewStates.Gone : ViewStates.Visible;
			}

			itemCheckBox.Visibility = m_Context.ViewModel.IsEditing ? ViewStates.Visible : ViewStates.Gone;

			itemCheckBox.Checked = m_Context.ViewModel.SelectedItems.Contains(i);

			accessoryButton.Tag = position.ToString();
			accessoryButton.Click += HandleClick;

			itemCheckBox.Click += HandleMultiSelect;
			itemCheckBox.Tag = position.ToString();
			
			return v;
		}

		private void HandleMultiSelect(object sender, EventArgs e)
		{
			if (sender is CheckBox)
			{
				CheckBox b = sender as CheckBox;

				var index = b.Tag;
				FileSystemItem i = FileAtPostion(int.Parse(index.ToString()));
				if (i != null)
				{
					if (b.Checked)
					{
                        m_Context.ViewModel.AddSelectedItem(i);
					}
					else
					{

						m_Context.ViewModel.RemoveSelectedItem(i);
					}
				}
			}
		}

		private void HandleClick(object sender, EventArgs e)
		{
			var index = ((ImageView)sender).Tag;
			FileSystemItem i = FileAtPostion(int.Parse(index.ToString()));

			if (i != null)
			{
                AccessoryTapped(sender, i);
			}
		}

		public override int Count
		{
			get
			{
				return m_Context.ViewModel.Items.Count;
			}
		}

		public void ReloadData()
		{
			m_SelectedItem = -1;
			m_Context.ViewModel.Items = null;
			NotifyDataSetChanged();
		}

		public void UpdateConfiguration(FileBrowserMode browseMode, FileSelectionMode fileMode, string[] fileTypes = null)
		{
			m_Context.ViewModel = new FileBrowserViewModel(_commsProvider, _uiProvider, _fileProvider, browseMode, fileMode, fileTypes);
			ReloadData();
		}
	}
}
