/*
 * Lists the items of a SettingsListViewModel as single-line text rows and acts on a tap according
 * to the item's kind. Reload makes a new view model from the container's ILogProvider with the
 * Standard flatten mode, then rebuilds the adapter from its items. It runs once the host activity
 * is created, and it is also handed to ProcessOption as the callback, so the rows can be rebuilt
 * after an option is processed. Rows and MenuItems keep one order, which lets a tap's position
 * index the item directly.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Models;
using DorleNex.Shared.SharedUI.Models;
using DorleNex.Shared.UI;
using DorleNex.Shared.ViewModels.Settings;
using WelteFen.UI.Activities.Settings;

namespace WelteFen.UI.Fragments.Settings
{
    /// <summary>
    /// The settings list of the side menu: the items of SettingsListViewModel, one row each.
    /// </summary>
    public class AMFSettingsListFragment : ListFragment, IAMFNativeForm
    {
        SettingsListViewModel m_ViewModel;

        public string Title { get; set; } = "Settings";

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            Reload();
        }

        void Reload()
        {
            m_ViewModel = new SettingsListViewModel(AMFApp.Container.Get<ILogProvider>(), AMFMenuFlattenMode.Standard);
            ListAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItem1, m_ViewModel.MenuItems.Select(RowText).ToArray());
        }

        static string RowText(AMFMenuItem item)
        {
            // Sections show upper-cased; options add their value after a colon, so a title Sound
            // with value On gives Sound: On. Other items show only their title.
            if (item.ItemType == AMFMenuItemType.Section)
                return item.Title.ToUpper();
            return item is AMFMenuOptionItem option ? $"{item.Title}: {option.ValueString}" : item.Title;
        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            var item = m_ViewModel.MenuItems[position];
            if (item is AMFMenuOptionItem option)
                m_ViewModel.ProcessOption(option, Activity, Reload);
            else if (item is AMFMenuButtonItem button)
                button.Command?.Invoke();
            else if (item is AMFMenuInstanceContentItem page)
            {
                var intent = new Intent(Activity, typeof(AMFWebSettingsActivity));
                intent.PutExtra("instance", page.InstanceID);
                intent.PutExtra("url", page.Url);
                intent.PutExtra("feature", page.Identity);
                intent.PutExtra("title", page.Title);
                StartActivity(intent);
            }
        }
    }
}
