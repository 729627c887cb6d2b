/*
 * Shows the intent's labels as a single-choice list and checks the entry whose value equals
 * curvalue. When the user taps an entry, it posts the matching value on the service bus under the
 * intent's eventid and then finishes.
 */
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using DorleNex.Shared.Messaging;
using WelteFen;

namespace DorleNex.AndroidControls.Activities
{
    /// <summary>
    /// Lets the user pick one of the labels; the chosen value is posted on the service bus under the intent's event id.
    /// </summary>
    [Activity(Label = "Select")]
    public class LookupActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var values = Intent.GetIntArrayExtra("values");
            var labels = Intent.GetStringArrayExtra("labels");
            var current = Intent.GetIntExtra("curvalue", -1);
            Title = Intent.GetStringExtra("title");

            var list = new ListView(this) { Id = Android.Resource.Id.List, ChoiceMode = ChoiceMode.Single };
            list.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleListItem1, labels);
            // values and labels are parallel arrays: the label at position i stands for values[i].
            // Both arrays must therefore be present and of equal length. For example, a tap on the
            // second label posts values[1].
            list.SetItemChecked(values.ToList().IndexOf(current), true);
            list.ItemClick += (sender, e) =>
            {
                AMFApp.Container.Get<IServiceBus>().PostEvent(this.CreateEvent(Intent.GetStringExtra("eventid"), new object[] { values[e.Position] }));
                Finish();
            };
            SetContentView(list);
        }
    }
}
