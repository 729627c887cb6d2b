/*
 * Turns the menu view model's MenuItems into rows of a menu list, reading them from the UI
 * provider's MenuController on every call instead of keeping a copy. Title rows use a header
 * layout and other rows the regular row layout, with badge, icon, subtitle and selection colour
 * set per item. Instance-content items form expandable groups: a root row may show a disclosure
 * arrow whose tap toggles IsExpanded and calls RefreshMenu, which has the view model rebuild from
 * its menu data before the list redraws. Public methods log Start and End at trace level around
 * their work.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using DorleNex.AndroidControls;
using DorleNex.Shared.Models;
using DorleNex.Shared.Providers;
using DorleNex.Shared.UI;
using AndroidX.Core.Content;

namespace WelteFen
{
	public class AMFMoreListAdapter : BaseAdapter
	{
		readonly Activity m_Context;

		public AMFMoreListAdapter(Activity aContext)
		{
            IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.ctor() : Start", DorleNex.Shared.Logging.LogLevel.Trace);
			try
			{
				m_Context = aContext;
			}
			finally
			{
				IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.ctor() : End", DorleNex.Shared.Logging.LogLevel.Trace);
			}

		}

		/// <summary>
		/// The redraw sits in finally, so the list is refreshed even if the view model's update
		/// throws.
		/// </summary>
		public void UpdateSelectedItem(AMFMenuItem item)
		{
            IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.UpdateSelectedItem() : Start", DorleNex.Shared.Logging.LogLevel.Trace);
			try
			{
				AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel.UpdateSelectedItem(item);
			}
			finally
			{
				NotifyDataSetChanged();
				IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.UpdateSelectedItem() : End", DorleNex.Shared.Logging.LogLevel.Trace);
			}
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
			AMFMenuItem menuItem = AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel.MenuItems[position];
			
			LinearLayout rowView;
			if(menuItem.ItemType == AMFMenuItemType.Title)
			{

				rowView = (convertView ?? m_Context.LayoutInflater.Inflate(Resource.Layout.AMFMoreHeaderRow, parent, false)) as LinearLayout;
				// A recycled convertView may be a regular row, recognised by its icon image, so a
				// fresh header is inflated instead of reusing it.
				if(rowView.FindViewById(Resource.Id.AMFMore_RowIconImage) != null)
				{
					rowView = m_Context.LayoutInflater.Inflate(Resource.Layout.AMFMoreHeaderRow, parent, false) as LinearLayout;
				}
			}
			else
			{
				rowView = (convertView ?? m_Context.LayoutInflater.Inflate(Resource.Layout.AMFMoreRow, parent, false)) as LinearLayout;
				// Likewise a recycled header, which has no icon image, is not reused for a regular
				// row.
				if (rowView.FindViewById(Resource.Id.AMFMore_RowIconImage) == null)
				{
					rowView = m_Context.LayoutInflater.Inflate(Resource.Layout.AMFMoreRow, parent, false) as LinearLayout;
				}
			}

			TextView titleLabel = rowView.FindViewById(Resource.Id.AMFMore_RowTitle) as TextView;
			TextView subTitleLabel = rowView.FindViewById(Resource.Id.AMFMore_RowSubTitle) as TextView;

			// Header titles are upper-cased; every other row shows the title as given.
			string menuTitle = menuItem.ItemType == AMFMenuItemType.Title ? menuItem.Title.ToUpper() : menuItem.Title;
			titleLabel.SetText(menuTitle, TextView.BufferType.Normal);

			// subtitle could be visible - or not
			if (subTitleLabel != null)
			{
				if(menuItem.IsSubItem)
				{
					// subitems NEVER have subtitles
					subTitleLabel.Visibility = ViewStates.Gone;
				}
				else
				{
					// Hidden when the subtitle is null, empty or only whitespace.
					subTitleLabel.Visibility = (String.IsNullOrWhiteSpace(menuItem.SubTitle)) ? ViewStates.Gone : ViewStates.Visible;
					subTitleLabel.SetText(menuItem.SubTitle, TextView.BufferType.Normal);
				}
			}

			Android.Graphics.Color defaultColor = new Android.Graphics.Color(ContextCompat.GetColor(m_Context, Resource.Color.AMF_TextLight));
			Android.Graphics.Color subItemColor = new Color(ContextCompat.GetColor(m_Context, Resource.Color.AMF_MenuSubItemColor));
			Android.Graphics.Color selColor = new Color(ContextCompat.GetColor(m_Context, Resource.Color.AMF_BlueHighlightColor));

			BadgeView badge = rowView.FindViewById(Resource.Id.AMFMore_RowBadge) as BadgeView;

            if(badge != null)
            {
				// A count of zero or below hides the badge.
				if (menuItem.BadgeCount < 1)
				{
					badge.Visibility = ViewStates.Gone;
				}
				else
				{
					badge.Visibility = ViewStates.Visible;
					badge.Text = menuItem.BadgeCount.ToString();
				}
			}

			ImageView accessoryImage = rowView.FindViewById(Resource.Id.AMFMore_RowDisclosure) as ImageView;

			ViewStates accessoryVisibility = ViewStates.Gone;
			LinearLayout.LayoutParams layout = (LinearLayout.LayoutParams)titleLabel.LayoutParameters;
			// Margins are reset on every bind because a recycled row may still carry the sub-item
			// indent set further down.
			layout.SetMargins(0,0,0,0);

			// clear the existing events for the accessory
			if (menuItem is AMFMenuInstanceContentItem)
			{
				// as this is one row - handle it all here
				View divider = rowView.FindViewById<View>(Resource.Id.AMFMore_RowDivider);
				// ensure top divider is hidden if no subitem
				divider.LayoutParameters.Height = 0;

				// set the background of the label for subitem
				rowView.SetBackgroundColor(menuItem.IsSubItem ? subItemColor: defaultColor);

				ImageView itemImage = rowView.FindViewById(Resource.Id.AMFMore_RowIconImage) as ImageView;
	
				// the parent item view MAY have a disclosure triangle
				if (accessoryImage != null)
				{
					// Removed here and added again at the end of this branch, so a reused row
					// keeps exactly one click handler.
					accessoryImage.Click -= HandleExpandCollapseClick;
				}

				ViewStates imageVisibility = ViewStates.Visible;
				AMFMenuInstanceContentItem instance = menuItem as AMFMenuInstanceContentItem; ;
                if (instance.IsSubItem)
                {
					imageVisibility = ViewStates.Gone;

					// special case for root sub item - title it from subtitle
					titleLabel.SetText(instance.SubTitle, TextView.BufferType.Normal);

					// Sub-items get a one-pixel divider above them, while root rows keep it at
					// zero height.
					divider.LayoutParameters.Height = 1;

					float density = m_Context.Resources.DisplayMetrics.Density;
					// Indents the title by 32 dp converted to pixels and rounded: at density 2.0
					// this is (int)(64 + 0.5) = 64, at 1.5 it is (int)(48.5) = 48.
					layout.SetMargins((int)(32f * density + 0.5f), 0, 0, 0);
				}
				else
				{
					// this is a root item - setup the expand / collapse for it
					if (instance.SubItems.Count > 1 && accessoryImage != null)
					{
						// The arrow appears only for roots with more than one sub-item and a
						// disclosure view; it points down when expanded and right when collapsed.
						accessoryVisibility = ViewStates.Visible;
						int imageId = instance.IsExpanded ? Resource.Drawable.arrow_down_white : Resource.Drawable.arrow_right_white;
						accessoryImage.SetImageResource(imageId);
					}
				}

                if (itemImage != null)
                {
					// Sub-items never get an icon bitmap, even with an IconID, because
					// imageVisibility is Gone for them.
					if (!String.IsNullOrWhiteSpace(menuItem.IconID) && imageVisibility == ViewStates.Visible)
					{
						itemImage.SetImageBitmap(Helpers.AndroidImageHelper.ImageForKey(menuItem.IconID, DorleNex.Shared.Resources.ImageSetColor.White));
					}
					itemImage.Visibility = imageVisibility;
				}

				if(accessoryImage != null)
				{
					accessoryImage.Visibility = accessoryVisibility;
					// The position is stored as a string tag so HandleExpandCollapseClick can find
					// the menu item again.
					accessoryImage.Tag = position.ToString();
					accessoryImage.Click += HandleExpandCollapseClick;
				}
			}
			else if (menuItem.ItemType != AMFMenuItemType.Title && menuItem.ItemType != AMFMenuItemType.Subtitle)
			{
				// top divider is hidden
				View divider = rowView.FindViewById<View>(Resource.Id.AMFMore_RowDivider);
				// Plain rows, neither Title nor Subtitle type, get no top divider.
				divider.LayoutParameters.Height = 0;

				rowView.SetBackgroundColor(menuItem.IsSubItem ? subItemColor : defaultColor);

				ImageView itemImage = rowView.FindViewById(Resource.Id.AMFMore_RowIconImage) as ImageView;
				if (itemImage != null)
				{
					if (!String.IsNullOrWhiteSpace(menuItem.IconID))
					{
						itemImage.Visibility = ViewStates.Visible;
						itemImage.SetImageBitmap(Helpers.AndroidImageHelper.ImageForKey(menuItem.IconID, DorleNex.Shared.Resources.ImageSetColor.White));
					}
					else
					{
						// Collapsing a view leaves no place for the text to line up depending on other things visible on the line so untidy.
						itemImage.Visibility = (ViewStates.Invisible);	//keep the icon area clear for alignment
					}
				}

				// subitems can't expand or collapse
				if (accessoryImage != null)
				{
					accessoryImage.Visibility = accessoryVisibility;
				}
			}
			else if (accessoryImage != null)
			{
				// Title and Subtitle rows only have any disclosure image hidden, since
				// accessoryVisibility is still Gone here.
				accessoryImage.Visibility = accessoryVisibility;
			}

			// Assigning the params back applies the margins set earlier in this method.
			titleLabel.LayoutParameters = layout;

			// The selection colour overrides the sub-item or default background set above, and the
			// disclosure image takes the same colour.
			if (menuItem.IsSelected)
			{
				rowView.SetBackgroundColor(selColor);

				if(accessoryImage != null)
					accessoryImage.SetBackgroundColor(selColor);
			}
			else
			{
				if(accessoryImage != null)
					accessoryImage.SetBackgroundColor(menuItem.IsSubItem ? subItemColor : defaultColor);
			}

			return rowView;
		}


		/// <summary>
		/// Handles the expand collapse click.
		/// </summary>
		/// <param name='sender'>
		/// The disclosure image that was tapped.
		/// </param>
		/// <param name='e'>
		/// The event arguments.
		/// </param>
		private void HandleExpandCollapseClick(object sender, EventArgs e)
		{
            IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.HandleExpandCollapseClick : Start", DorleNex.Shared.Logging.LogLevel.Trace);
			try
			{

				ImageView accessoryView = sender as ImageView;
				var index = accessoryView.Tag;
				// The tag set in GetView is parsed back to the menu index; items that are not
				// instance-content items are left as they are, but the menu is still refreshed.
				AMFMenuItem item = AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel.MenuItems[int.Parse(index.ToString())];
				if (item != null && item is AMFMenuInstanceContentItem)
				{
					((AMFMenuInstanceContentItem)item).IsExpanded = !((AMFMenuInstanceContentItem)item).IsExpanded;
				}
				RefreshMenu();
			}
			finally
			{
				IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.HandleExpandCollapseClick : End", DorleNex.Shared.Logging.LogLevel.Trace);
			}
		}

		public override int Count
		{
			get
			{
				// Reports zero rows while the menu controller has no view model.
				if(AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel != null)
				{
					return AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel.MenuItems.Count;
				}
				return 0;
			}
		}

		public void RefreshMenu()
		{
            IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.RefreshMenu() : Start", DorleNex.Shared.Logging.LogLevel.Trace);
			try
			{
				// Asks the view model to rebuild from its menu data; the redraw in finally runs
				// even if that throws.
				AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel.RefreshViewModelWithMenuData();
			}
			finally
			{
				NotifyDataSetChanged();
				IocContainer.Current.LogProvider.Log("AMFMoreListAdapter.RefreshMenu() : End", DorleNex.Shared.Logging.LogLevel.Trace);
            }
		}
	}
}
