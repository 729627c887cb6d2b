/*
 * Android implementation of the shared UIProvider. It shows alerts, input prompts, choosers, a
 * busy overlay and error notices, opens forms and lookup lists in their own activities, and posts
 * work to the UI thread. Nearly every method acts on CurrentContext. Methods that cast it directly
 * need it to be an Activity, while methods taking a context argument return quietly on null or
 * non-Activity contexts. Dialogs are built inside RunOnUiThread, so callers may invoke them from
 * any thread. Lookup results come back through the IServiceBus under a fixed event id.
 */
using System;
using System.Collections.Generic;
using WelteFen.Implementation.Dependencies;

using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using Xamarin.Forms;

using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.UI;
using DorleNex.Shared.Delegates;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.Messaging;
using DorleNex.Shared.Providers;


using WelteFen.UI.Fragments;
using WelteFen.UI.Fragments.Settings;


using AndroidHUD;
using DorleNex.AndroidControls.Views;
using DorleNex.Shared.Extensions;
using System.Linq;
using WelteFen.UI.Dialogs;
using DorleNex.AndroidControls.Control;

namespace WelteFen.Helpers
{
    public class AndroidUIProvider : UIProvider
    {
        AMFSettingsListFragment m_SettingsForm;
        AMFFileListFragment m_FileBrowser;

        /// <summary>
        /// Stored as object and cast to Activity below. Methods that call RunOnUiThread on it
        /// directly fail if it is null or not an Activity.
        /// </summary>
        public override object CurrentContext
        {
            get;
            set;
        }

        /// <summary>
        /// Created on first read and reused for the life of this provider, so all callers share one
        /// settings fragment.
        /// </summary>
        public override IAMFNativeForm SettingsForm
        {
            get
            {
                if (m_SettingsForm == null)
                    m_SettingsForm = new AMFSettingsListFragment();

                return m_SettingsForm;
            }
        }

        /// <summary>
        /// Follows the same rule as SettingsForm: created on first read and shared by all callers.
        /// </summary>
        public override IAMFFileBrowser StandardFileBrowser
        {
            get
            {
                if (m_FileBrowser == null)
                    m_FileBrowser = new AMFFileListFragment();

                return m_FileBrowser;
            }
        }

        readonly IServiceBus _serviceBus;
        public AndroidUIProvider(IServiceBus serviceBus, IHistoryProvider historyProvider) :
            base(historyProvider)
        {
            _serviceBus = serviceBus;
        }

        public override void ShowErrorNotifier(string Title, string Message)
        {
            // Errors are dropped while no user is logged in. Tapping the notice opens the error
            // log from the base class.
            if (IocContainer.Current.SecurityControl.IsLoggedIn)
            {
                AMFApp.Container.Get<IUIProvider>().BeginOnUiThread(() =>
                    NotificationCenter.SharedInstance.ShowMessage(CurrentContext as Activity, Title, Message, NotificationType.Error, null, () =>
                    {
                        ShowErrorLog();
                    })
                );
            }
        }

        public override IFullScreenOverlay ShowFullScreenOverlay(string title, string text, int duration)
        {
            // Resolved from the container and cast to FullScreenOverlay, then shown on the current
            // activity for the given duration and returned to the caller.
            var overlay = IocContainer.Current.NewContainer.Get<IFullScreenOverlay>() as FullScreenOverlay;
            overlay.Show(CurrentContext as Activity, title, text, duration);
            return overlay;
        }

        public override Tuple<double,double,double> GetScreenDimension()
        {
            Tuple<double, double, double> dims = null;
            try
            {
                // Width and height are in density-independent units: 1080 pixels at density 2.625
                // gives about 411.4. The third value is the density itself.
                dims = new Tuple<double, double, double>
                (
                    Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels / (double)Android.Content.Res.Resources.System.DisplayMetrics.Density,
                    Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels / (double)Android.Content.Res.Resources.System.DisplayMetrics.Density,
                    Android.Content.Res.Resources.System.DisplayMetrics.Density
                );
            }
            catch
            {
                // Any failure to read the metrics yields (0, 0, 0) instead of an exception, so
                // zeros mean the size could not be read.
                dims = new Tuple<double, double, double>(0, 0, 0);
            }
            return dims;
        }

        public override void PresentModalView (Xamarin.Forms.Page form)
        {
            (CurrentContext as Activity).RunOnUiThread(() =>
            {
                // StoreForm keeps the page under an id. Only that id, as the string extra formid,
                // is passed to AMFFormActivity.
                var id = StoreForm(form);
                Intent i = new Intent(this.CurrentContext as Activity, typeof(WelteFen.UI.Activities.Core.AMFFormActivity));
                i.PutExtra("formid", id.ToString());

                (CurrentContext as Activity).StartActivity(i);
            });
        }

        /// <summary>
        /// values must hold at least one element; values[0] fills the text box at the start.
        /// </summary>
        public override void ShowEntryAlert(string title, string message, EntryAlertMode mode, string[] values, Action<string[]> CompletionCallBack)
        {
            // Spawn dialog
            (CurrentContext as Activity).RunOnUiThread(() =>
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this.CurrentContext as Activity);
                alert.SetTitle(title);
                alert.SetMessage(message);

                // Create textview
                EditText edtText = new EditText(CurrentContext as Activity);
                edtText.Text = values[0];
                edtText.InputType = Android.Text.InputTypes.ClassText;
                alert.SetView(edtText);

                // The callback fires only on OK, with a one-element array holding the edited text;
                // Cancel never calls it.
                alert.SetPositiveButton("OK", (sender, e) =>
                {
                    CompletionCallBack?.Invoke(new string[] { edtText.Text });
                });

                alert.SetNegativeButton("Cancel", (sender, e) =>
                {
                    // Do nothing
                });

                alert.Create().Show();
            });
        }

        public override void ShowAlert(NativeAlertType AlertType, string title, string message, string[] buttons = null, string[] values = null, AMFAlertEventHandler Action = null)
        {
            ShowAlert(this.CurrentContext, AlertType, title, message, buttons, values, Action);
        }

        public override void ShowAlert(object context, NativeAlertType AlertType, string title, string message, string[] buttons = null, string[] values = null, AMFAlertEventHandler Action = null)
        {
            // Spawn dialog
            if (context == null) return;

            // A context that is not an Activity also shows nothing, and raises no error.
            if (context is Activity)
                (context as Activity).RunOnUiThread(() =>
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(context as Activity);
                        alert.SetTitle(title);
                        alert.SetMessage(message);


                        int cancelIndex = 0;
                        int okIndex = 0;
                        // Default buttons: Information gets OK only, and every other type gets OK
                        // and Cancel at indices 0 and 1. With custom buttons, the first is OK and
                        // the last is Cancel, so ["Save", "Discard", "Back"] shows Save and Back
                        // but never Discard.
                        if (buttons == null || buttons.Length == 0)
                        {
                            if (AlertType == NativeAlertType.Information)
                            {
                                buttons = new string[] { "OK" };
                                okIndex = 0;
                                cancelIndex = 0;
                            }
                            else
                            {
                                buttons = new string[] { "OK", "Cancel" };
                                okIndex = 0;
                                cancelIndex = 1;
                            }
                        }
                        else
                            cancelIndex = buttons.Length - 1;

                        EditText edtText = null;
                        switch (AlertType)
                        {
                            // The capture types read values[0], so for them values must be
                            // non-null with at least one entry.
                            case NativeAlertType.CapturePlainText:
                                // Create textview
                                edtText = new EditText(context as Activity);
                                edtText.Text = values[0];
                                edtText.InputType = Android.Text.InputTypes.ClassText;
                                alert.SetView(edtText);
                                break;

                            case NativeAlertType.CaptureSecretText:
                                // Create textview
                                edtText = new EditText(context as Activity);
                                edtText.Text = values[0];
                                edtText.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                                edtText.TransformationMethod = new PasswordTransformationMethod();
                                alert.SetView(edtText);
                                break;
                        }

                        // The result reports okIndex as SelectedIndex, and the capture types add
                        // the typed text as its only value. Action receives this provider as
                        // sender.
                        alert.SetPositiveButton(buttons[okIndex], (sender, args) =>
                        {
                            var result = new AlertResult { SelectedIndex = okIndex };
                            if (buttons.Length > 1 && result.SelectedIndex == cancelIndex)
                            {
                                result.Canceled = true;
                            }
                            else
                            {
                                switch (AlertType)
                                {
                                    case NativeAlertType.CapturePlainText:
                                    case NativeAlertType.CaptureSecretText:
                                        var rtnValues = new List<string>();
                                        rtnValues.Add(edtText.Text);
                                        result.Values = rtnValues.ToArray();
                                        break;
                                }
                            }

                            if (Action != null)
                                Action(this, result);
                        });

                        // A single-button dialog gets no negative button, so the positive button
                        // is its only outcome.
                        if (buttons.Length > 1)
                        {
                            alert.SetNegativeButton(buttons[cancelIndex], (sender, args) =>
                            {
                                // Cancel reports the last button's index with Canceled set and no
                                // values.
                                var cancelResult = new AlertResult { SelectedIndex = cancelIndex };
                                cancelResult.Canceled = true;
                                Action?.Invoke(this, cancelResult);
                            });
                        }

                        alert.Create().Show();
                    });
        }



        public override void ShowWorkingDialog(string Message)
        {
            this.ShowWorkingDialog(this.CurrentContext, Message);
        }

        public override void ShowWorkingDialog(object Context, string Message)
        {
            if (Context == null) return;

            // A blank or whitespace message shows the overlay without text; a context that is not
            // an Activity shows nothing.
            if (Context is Activity)
                if (string.IsNullOrWhiteSpace(Message))
                    AndHUD.Shared.Show(Context as Activity, null, -1, MaskType.Black);
                else
                    AndHUD.Shared.Show(Context as Activity, Message, -1, MaskType.Black);
        }

        public override void HideMessages()
        {
            HideMessages(this.CurrentContext);
        }

        public override void HideMessages(object Context)
        {
            if (Context == null) return;

            // Dismisses the HUD that ShowWorkingDialog opened on that activity.
            if (Context is Activity)
                AndHUD.Shared.Dismiss(Context as Activity);
        }

        public override void ShowChooser(string Title, string[] Items, Action<int> CallBack)
        {
            (CurrentContext as Activity).RunOnUiThread(() =>
            {
                AlertDialog.Builder alert = new AlertDialog.Builder((CurrentContext as Activity));
                alert.SetTitle(Title);

                // Items are shown in array order, so the index passed to CallBack is the position
                // in Items. CallBack must not be null.
                var adapter = new ArrayAdapter((CurrentContext as Activity), Android.Resource.Layout.SimpleListItem1, Items);
                alert.SetAdapter(adapter, (sender, args) =>
                {
                    CallBack(args.Which);
                });

                alert.Create().Show();
            });
        }

        public override void ShowFileBrowser(string Title, FileSelectionMode Mode, Action<string, string> ItemSelectedCallBack, string[] FileTypes = null, string FileName = null)
        {
            // Passes everything to the dialog fragment, where FileTypes comes before the callback
            // in the argument order.
            AMFFileBrowserDialogFragment.ShowDialog(Title, Mode, FileTypes, ItemSelectedCallBack, FileName);
        }


        public override void BeginOnUiThread(object Context, Action action)
        {
            // A null context falls back to CurrentContext. A non-null context that is not an
            // Activity drops the action.
            if (Context == null)
                (this.CurrentContext as Activity).RunOnUiThread(action);
            else if (Context is Activity)
                (Context as Activity).RunOnUiThread(action);
        }


        public override void BeginOnUiThread(object Context, Action action, TimeSpan Delay)
        {
            // Each call starts its own thread, which sleeps for Delay and then posts the action,
            // so the wait blocks neither the caller nor the UI thread.
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                System.Threading.Thread.Sleep(Delay);
                this.BeginOnUiThread(Context, action);
            })).Start();
        }

        public override void ShowLookupList(object context, string Title, object CurrentValue, List<object> Values, List<string> Labels, DorleNex.Shared.Delegates.AMFEventHandler CompletionAction)
        {
            Activity activity = null;

            // An explicit Activity context takes priority, otherwise CurrentContext is used. If
            // neither gives an Activity, ShowLookupActivity does nothing.
            if (context != null && context is Activity)
                activity = context as Activity;
            else if (CurrentContext != null)
                activity = CurrentContext as Activity;

            // The current value and the value list are converted to ints by the shared extensions,
            // because the lookup activity receives int arrays.
            var currValue = CurrentValue.ToInt();

            this.ShowLookupActivity(activity, Title, currValue, Values.ConvertToIntList(), Labels, CompletionAction);
        }

        public void ShowLookupActivity(Activity Context, string Title, int CurrentValue, List<int> Values, List<string> Labels, DorleNex.Shared.Delegates.AMFEventHandler CompletionAction)
        {
            if (Context != null)
            {
                var i = new Intent(Context, typeof(DorleNex.AndroidControls.Activities.LookupActivity));
                i.PutExtra("values", Values.ToArray());
                i.PutExtra("labels", Labels.ToArray());
                i.PutExtra("curvalue", CurrentValue);
                i.PutExtra("title", Title);

                // The event id is a fixed string, so every lookup uses the same id. The Clear
                // below removes a handler left by an earlier lookup that never answered, which
                // leaves at most one lookup pending.
                var eventId = "b3e69482-2e8a-4aba-bec6-0202391c1502";
                i.PutExtra("eventid", eventId);

                var evHandler = new ServiceBusEventHandler
                {
                    EventId = eventId
                };

                _serviceBus.Clear(eventId);

                // The first entry of the reply is parsed as the chosen int value. The handler then
                // deregisters itself, so it runs once.
                evHandler.EventAction = (sender, data) =>
                {
                    if (CompletionAction != null)
                    {
                        var selectedValue = int.Parse(data[0].ToString());
                        CompletionAction(sender, new System.EventArgs(), selectedValue);
                    }
                    _serviceBus.DeRegister(evHandler);
                };

                // Registered before the activity starts, so a reply cannot arrive before the
                // handler exists.
                _serviceBus.Register(evHandler);
                Context.StartActivity(i);
            }
        }

    }




}
