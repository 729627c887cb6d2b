/*
 * Hosts the signed-in screen: a flyout container with a menu fragment and one content fragment,
 * plus a header with a title and an optional right-hand button. OnCreate registers the activity as
 * the UI provider's navigation controller and publishes the menu fragment as its menu controller.
 * OnAttachedToWindow then asks that menu controller for a default view and shows it. Back presses,
 * view changes and removals reach this activity through the provider's NavController. All of these
 * paths share m_CurrentFragment, so only one content fragment is tracked at a time. A separate
 * splash activity, the launcher entry, initializes Xamarin.Forms and maps and then starts the
 * login activity; OnCreate sends the user back to it when no current user is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Android.Views;
using WelteFen.UI.Fragments;
using WelteFen.UI.Views;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Providers;
using Android.Content.PM;
using DorleNex.Shared.Logging;
using Android.Util;
using Xamarin.Forms;
using DorleNex.Shared.Interfaces.UI;

namespace WelteFen.UI.Activities
{
    /// <summary>
    /// Locked to portrait. Orientation, keyboard and screen-size changes are declared as handled,
    /// so Android does not recreate the activity for them, and m_CurrentFragment and the flyout
    /// state survive rotation.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AccessTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class AMFMainContentActivity : AMFActivity, DorleNex.Shared.Interfaces.Menu.IAMFNavigationController
    {
        protected const string FormTag = @"AMFMainContentActivity";


        /// <summary>
        /// Looked up from the inflated layout on every call rather than cached, so it returns null
        /// before the content view exists.
        /// </summary>
        public TextView TitleLabel() { return this.FindViewById<TextView>(Resource.Id.MainContent_Header_TitleTV); }
        /// <summary>
        /// SetContent empties this container and refills it with the new fragment's right button,
        /// if it has one.
        /// </summary>
        public FrameLayout getRightButtonArea() { return this.FindViewById<FrameLayout>(Resource.Id.MainContent_Header_RightButtonContainerFL); }
        /// <summary>
        /// The single fragment placed in the content frame. SetContent replaces it, RemoveView can
        /// clear it, GetCurrentView returns it, and DidPressBack forwards back presses to it.
        /// </summary>
        private Fragment m_CurrentFragment;
        /// <summary>
        /// Created at most once per instance in OnCreate, added to the menu frame, then published
        /// as the provider's MenuController.
        /// </summary>
        private AMFMoreFragment m_MenuFragment;
        /// <summary>
        /// Set only at the end of a successful OnCreate. When OnCreate redirects to the splash
        /// screen it stays false, which keeps OnWindowFocusChanged from restoring a view for a
        /// missing user.
        /// </summary>
        private bool m_IsLoaded = false;
        /// <summary>
        /// Backs IsOpen and Close, so both need OnCreate to have found the container first.
        /// </summary>
        private FlyOutContainer m_FlyoutContainer;
        /// <summary>
        /// Passes the main content layout id to the base activity; the constructor itself only
        /// logs.
        /// </summary>
        public AMFMainContentActivity() : base(Resource.Layout.AMFLayout_Fragment_MainContent)
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.ctor() : Start", LogLevel.VERBOSE);

            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.ctor() : End", LogLevel.VERBOSE);
            }
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt("SavedInstance", 1);  // flag restore view after a restart
        }


        /// <summary>
        /// These lifecycle overrides only log around the base call and add no behaviour of their
        /// own.
        /// </summary>
        protected override void OnStart()
        {
            _log.Log($@"AMFMainContentActivity.OnStart() : Start", LogLevel.DEBUG);

            base.OnStart();

            _log.Log($@"AMFMainContentActivity.OnStart() : End", LogLevel.DEBUG);
        }
        protected override void OnRestart()
        {
            _log.Log($@"AMFMainContentActivity.OnRestart() : Start", LogLevel.DEBUG);

            base.OnRestart();

            _log.Log($@"AMFMainContentActivity.OnRestart() : End", LogLevel.DEBUG);
        }
        protected override void OnPause()
        {
            _log.Log($@"AMFMainContentActivity.OnPause() : Start", LogLevel.DEBUG);

            base.OnPause();

            _log.Log($@"AMFMainContentActivity.OnPause() : End", LogLevel.DEBUG);
        }
        protected override void OnStop()
        {
            _log.Log($@"AMFMainContentActivity.OnStop() : Start", LogLevel.DEBUG);

            base.OnStop();

            _log.Log($@"AMFMainContentActivity.OnStop() : End", LogLevel.DEBUG);
        }
        protected override void OnCreate(Bundle bundle)
        {
            _log.Log($@"AMFMainContentActivity.OnCreate() : Start", LogLevel.DEBUG);


            try
            {
                _log.Log($@"AMFMainContentActivity.OnCreate() : Start", LogLevel.VERBOSE);

                base.OnCreate(bundle);

                // The flag must be set for SetStatusBarColor to take effect, because the window
                // only paints the status bar background when it draws system bar backgrounds
                // itself.
                Window.AddFlags(Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.SetStatusBarColor(Android.Graphics.Color.Black);

                _log.Log($@"AMFMainContentActivity.OnCreate() IocContainer.Current.SecurityControl.CurrentUser: {(IocContainer.Current.SecurityControl.CurrentUser==null ? "NOT SET" : IocContainer.Current.SecurityControl.CurrentUser.Email)}", LogLevel.VERBOSE);
                if (IocContainer.Current.SecurityControl.CurrentUser == null)
                {//If the user is null go back to the splash screen, clear backstack/history and return
                    var SplashIntent = new Intent(this, typeof(AMFSplashActivity));
                    // ClearTask with NewTask empties the task, so the splash screen becomes its
                    // root and Back cannot return here. Finishing first and returning early skips
                    // all setup, so m_IsLoaded stays false.
                    SplashIntent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.ClearTop | ActivityFlags.NewTask);
                    Finish();
                    StartActivity(SplashIntent);
                    return;
                }


                //Now we can remove the action bar.  We couldn't before because a web form could end up here
                this.ActionBar.Hide();


                // Needs to happen before IsOpen or Close is used, since both dereference this
                // field.
                m_FlyoutContainer = this.FindViewById<FlyOutContainer>(Resource.Id.MainContent_FlyoutContainer);


                // From here on, back presses, view changes and focus-driven restores that go
                // through the provider's NavController are handled by this instance.
                AMFApp.Container.Get<IUIProvider>().NavController = this;

            
                // Inflate the menu
                if (m_MenuFragment == null)
                {
                    m_MenuFragment = new AMFMoreFragment();
                }
                // SetMenuFragment executes the transaction immediately, so the menu fragment is
                // attached before it is published as the MenuController.
                SetMenuFragment(m_MenuFragment);

                AMFApp.Container.Get<IUIProvider>().MenuController = m_MenuFragment;

                //Setup the Menu Toggle button
                FindViewById(Resource.Id.MainContent_Header_ToggleButton).Click += delegate
                {
                    // Works as a toggle: a Closed menu is opened, and any other state is closed.
                    if (AMFApp.Container.Get<IUIProvider>().MenuState == MenuVisibility.Closed)
                    {
                            AMFApp.Container.Get<IUIProvider>().UpdateMenuVisibility(true);
                        }
                        else
                        {
                            AMFApp.Container.Get<IUIProvider>().UpdateMenuVisibility(false);
                        }
                };

                // On KitKat and newer the header container's height is set to a dimension
                // resource. GetDimension returns pixels as a float, and the cast truncates it to
                // whole pixels.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
                {//Kit-Kat or higher
                    var TopBar = FindViewById<FrameLayout>(Resource.Id.MainContent_Header_HeaderContainerFL);

                    if (TopBar != null)
                    {
                        var HeaderHeight = (int)Resources.GetDimension(Resource.Dimension.EvoMobileHeaderPadding);

                        var ViewParams = TopBar.LayoutParameters;
                        ViewParams.Height = HeaderHeight;

                        TopBar.LayoutParameters = ViewParams;
                    }
                }

                m_IsLoaded = true;


            }
            catch (Exception ex)
            {
                // The exception is logged at debug level and rethrown, so a failure during setup
                // still ends OnCreate.
                _log.Log($@"Exception occurred: {ex}", LogLevel.DEBUG);
                throw ex;
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.OnCreate() : End", LogLevel.DEBUG);
            }
        }

        /// <summary>
        /// Runs after OnCreate once the window exists. It clears navigation history first, then
        /// shows the menu controller's default view as the first content. A null default view
        /// throws. The user check runs only after SetContent, so content is already placed when it
        /// throws.
        /// </summary>
        public override void OnAttachedToWindow()
        {
            try
            {
                base.OnAttachedToWindow();

                //Here we will clear the history
                AMFApp.Container.Get<IHistoryProvider>().Clear();

                //Get default view from the menu controller
                var DefaultFragment = (Fragment)AMFApp.Container.Get<IUIProvider>().MenuController.GetDefaultView();

                if (DefaultFragment == null)
                {
                    throw new Exception("Fragment not set");
                }

                //Set Content
                this.SetContent(DefaultFragment);

                if (IocContainer.Current.SecurityControl.CurrentUser == null)
                {
                    throw new Exception("CurrentUser not set");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Resumed
        protected override void OnResume()
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.OnResume() : Start", LogLevel.DEBUG);

                base.OnResume();

                // The provider's current context is pointed at this activity on every resume, so
                // work dispatched through the provider targets the foreground instance. Any
                // exception here is swallowed after the finally block logs.
                AMFApp.Container.Get<IUIProvider>().CurrentContext = this;

            } catch(Exception)
            {
                return;
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.OnResume() : End", LogLevel.DEBUG);
            }
        }
        /// <summary>
        /// When the window gains focus after a successful OnCreate and the navigation controller
        /// reports no current view, it schedules the user's LastItemPath to be selected through the
        /// menu controller. For example, if RemoveView has cleared the current fragment, regaining
        /// focus shows the last item again. The selection is posted with a zero delay rather than
        /// run inline.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.OnWindowFocusChanged() : Start", LogLevel.VERBOSE);

                base.OnWindowFocusChanged(hasFocus);

                if (hasFocus && m_IsLoaded)
                {
                    var CurrentView = AMFApp.Container.Get<IUIProvider>().NavController.GetCurrentView();

                    if (CurrentView == null)
                    {
                        //Ok its time to set the view to the History last item
                        AMFApp.Container.Get<IUIProvider>().BeginOnUiThread(() =>
                        {
                            _log.Log($@"AMFMainContentActivity.OnWindowFocusChanged() : Set Current Item: Context Update", LogLevel.VERBOSE);

                            AMFApp.Container.Get<IUIProvider>().MenuController.SetCurrentItem(IocContainer.Current.SecurityControl.CurrentUser.LastItemPath, true);
                        }, TimeSpan.FromSeconds(0));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.OnWindowFocusChanged() : End", LogLevel.VERBOSE);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.OnDestroy() : Start", LogLevel.DEBUG);

                base.OnDestroy();

                // Runs after base.OnDestroy, so the menu controller reference is released even
                // when the activity is torn down by the system.
                this.Cleanup();

            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.OnDestroy() : End", LogLevel.DEBUG);
            }
        }

        //----------------------------------------------------------------------
        private void SetMenuFragment(Fragment theFragment)
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.SetMenuFragment() : Start", LogLevel.VERBOSE);

                //Set the Menu
                var Transaction = this.FragmentManager.BeginTransaction();

                Transaction.Add(Resource.Id.MainContent_MenuContentFrameLyt, theFragment, "MENU");

                Transaction.Commit();

                //Execute
                this.FragmentManager.ExecutePendingTransactions();
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.SetMenuFragment() : End", LogLevel.VERBOSE);
            }
        }

        /// <summary>
        /// base.OnBackPressed is not called, so the default behaviour of finishing the activity
        /// never happens. Back is handled entirely by the navigation controller's DidPressBack.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.OnBackPressed() : Start", LogLevel.VERBOSE);

                AMFApp.Container.Get<IUIProvider>().NavController.DidPressBack();
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.OnBackPressed() : End", LogLevel.VERBOSE);
            }
        }

        /// <summary>
        /// Releases the provider's reference to this activity's menu fragment so a destroyed
        /// fragment is not kept. If the activity is being destroyed without finishing,
        /// FinishAffinity also finishes this activity and those below it in the task with the same
        /// affinity.
        /// </summary>
        private void Cleanup()
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.Cleanup() : Start", LogLevel.VERBOSE);

                if (AMFApp.Container.Get<IUIProvider>().MenuController != null)
                {
                    AMFApp.Container.Get<IUIProvider>().MenuController = null;
                }

                if (!this.IsFinishing)
                {
                    this.FinishAffinity();
                }

            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.Cleanup() : End", LogLevel.VERBOSE);
            }
        }

        /// <summary>
        /// Returns null before the first SetContent and after RemoveView has removed the current
        /// fragment.
        /// </summary>
        public object GetCurrentView()
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.GetCurrentView() : Start", LogLevel.VERBOSE);

                return m_CurrentFragment;
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.GetCurrentView() : End", LogLevel.VERBOSE);
            }
        }
        /// <summary>
        /// Does nothing when given the fragment already shown, or any value that is not a Fragment.
        /// Otherwise it defers to SetContent.
        /// </summary>
        public void SetCurrentView(object value)
        {
            try
            {
                Android.Util.Log.Debug("EvoMobile", $@"AMFMainContentActivity.SetCurrentView() : Start");

                if (m_CurrentFragment != value)
                {
                    if (value is Fragment)
                    {
                        SetContent(value);
                    }
                }
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.SetCurrentView() : End", LogLevel.VERBOSE);
            }
        }
        public void Close(bool animated)
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.Close() : Start", LogLevel.VERBOSE);

                m_FlyoutContainer.Close(animated);
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.Close() : End", LogLevel.VERBOSE);
            }
        }
        /// <summary>
        /// Swaps the content in one transaction. It removes the previous fragment, then either
        /// re-shows the new one if it is already added or adds it to the content frame. It commits,
        /// queues ExecutePendingTransactions through the provider, and updates the header title and
        /// right button. Exceptions are logged and swallowed, and the caller gets no signal. By
        /// then m_CurrentFragment may already point at the new fragment even though the transaction
        /// never committed.
        /// </summary>
        public void SetContent(object content)
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.SetContent() : Start", LogLevel.VERBOSE);

                if(!(content is Fragment))
                {//Break on Invalid Fragment
                    return;
                }

                Fragment newFragment = (Fragment)content;


                // A single transaction carries both the removal of the old fragment and the
                // addition of the new one, so they are committed together.
                var Transaction = this.FragmentManager.BeginTransaction();


                if (m_CurrentFragment != null)
                {

                    _log.Log($@"AMFMainContentActivity.SetContent() : Removing fragment to make way for new one", LogLevel.VERBOSE);

                    // Android only permit one item in a FrameLayout at a given time. This mean that if we use Add, each 
                    // subsequent call result in another Fragment with the same html being added instead of changing it
                    // So we need to track the currently loaded Fragment and me sure to remove it on a new one

                    Transaction.Remove(m_CurrentFragment);


                    _log.Log($@"AMFMainContentActivity.SetContent() : Fragment removed", LogLevel.VERBOSE);
                }

                // Assigned before the commit, so GetCurrentView reports the new fragment even
                // while its transaction is still pending.
                m_CurrentFragment = newFragment;

                //Check if the fragment is already added
                if(m_CurrentFragment.IsAdded)
                {

                    if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (BEFORE SHOW - ADDED and VISIBLE", LogLevel.VERBOSE); }
                    else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (BEFORE SHOW - ADDED and NOT VISIBLE", LogLevel.VERBOSE); }

                    _log.Log($@"AMFMainContentActivity.SetContent() : Fragment already on Activity - SHOW", LogLevel.VERBOSE);

                    //Show it
                    Transaction.Detach(m_CurrentFragment);
                    Transaction.Attach(m_CurrentFragment);
                    Transaction.Show(m_CurrentFragment);

                    _log.Log($@"AMFMainContentActivity.SetContent() : Fragment already on Activity - SHOW COMPLETE", LogLevel.VERBOSE);

                    if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER SHOW - ADDED and VISIBLE", LogLevel.VERBOSE); }
                    else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER SHOW - ADDED and NOT VISIBLE", LogLevel.VERBOSE); }


                }
                else
                {
                    if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (BEFORE ADD - NOT ADDED and VISIBLE", LogLevel.VERBOSE); }
                    else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (BEFORE ADD - NOT ADDED and NOT VISIBLE", LogLevel.VERBOSE); }

                    _log.Log($@"AMFMainContentActivity.SetContent() : Fragment NOT on Activity - ADD", LogLevel.VERBOSE);
                    // The "WEBVIEW" tag is applied to every newly added content fragment, whatever
                    // its type.
                    Transaction.Add(Resource.Id.MainContent_ContentFrameLyt, m_CurrentFragment, "WEBVIEW");
                    _log.Log($@"AMFMainContentActivity.SetContent() : Fragment NOT on Activity - ADD COMPLETE", LogLevel.VERBOSE);

                    if (m_CurrentFragment.IsAdded)
                    {
                        if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER ADD - ADDED and VISIBLE", LogLevel.VERBOSE); }
                        else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER ADD - ADDED and NOT VISIBLE", LogLevel.VERBOSE); }
                    }
                    else
                    {
                        if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER ADD - NOT ADDED and VISIBLE", LogLevel.VERBOSE); }
                        else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER ADD - NOT ADDED and NOT VISIBLE", LogLevel.VERBOSE); }
                    }
                }

                _log.Log($@"AMFMainContentActivity.SetContent() : COMMIT", LogLevel.VERBOSE);
                // This check and the matching checks after the commit only decide what to log;
                // they do not change the transaction.
                if (m_CurrentFragment is AMFWebViewFragment && ((AMFWebViewFragment)m_CurrentFragment).webVw != null)
                {
                    _log.Log($@"AMFMainContentActivity.SetContent() : COMMIT - WEBVIEW VISIBLE", LogLevel.VERBOSE);
                }
                Transaction.Commit();
                _log.Log($@"AMFMainContentActivity.SetContent() : COMMIT COMPLETE", LogLevel.VERBOSE);

                if (m_CurrentFragment is AMFWebViewFragment && ((AMFWebViewFragment)m_CurrentFragment).webVw != null)
                {
                    _log.Log($@"AMFMainContentActivity.SetContent() : COMMIT COMPLETE - WEBVIEW VISIBLE", LogLevel.VERBOSE);
                }


                if (m_CurrentFragment.IsAdded)
                {
                    if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER COMMIT - ADDED and VISIBLE", LogLevel.VERBOSE); }
                    else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER COMMIT - ADDED and NOT VISIBLE", LogLevel.VERBOSE); }
                }
                else
                {
                    if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER ADD - NOT ADDED and VISIBLE", LogLevel.VERBOSE); }
                    else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER ADD - NOT ADDED and NOT VISIBLE", LogLevel.VERBOSE); }
                }

                // ExecutePendingTransactions is queued through the provider rather than run
                // inline. The IsAdded and IsVisible checks that follow can therefore still see the
                // state from before the transaction ran.
                AMFApp.Container.Get<IUIProvider>().BeginOnUiThread(() => {
                    this.FragmentManager.ExecutePendingTransactions();
                });



                if (m_CurrentFragment is AMFWebViewFragment && ((AMFWebViewFragment)m_CurrentFragment).webVw != null)
                {
                    _log.Log($@"AMFMainContentActivity.SetContent() : COMPLETED PENDING TRANSACTIONS - WEBVIEW VISIBLE", LogLevel.VERBOSE);
                }
                if (m_CurrentFragment.IsAdded)
                {
                    if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER EPT - ADDED and VISIBLE", LogLevel.VERBOSE); }
                    else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER EPT - ADDED and NOT VISIBLE", LogLevel.VERBOSE); }
                }
                else
                {
                    if (m_CurrentFragment.IsVisible) { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER EPT - NOT ADDED and VISIBLE", LogLevel.VERBOSE); }
                    else { _log.Log($@"AMFMainContentActivity.SetContent() : Fragment (AFTER EPT - NOT ADDED and NOT VISIBLE", LogLevel.VERBOSE); }
                }

                // Only fragments implementing IAMFNativeForm supply a title. Any other fragment
                // blanks the header title.
                SetCurrentTitle(newFragment is DorleNex.Shared.Interfaces.UI.IAMFNativeForm ? ((DorleNex.Shared.Interfaces.UI.IAMFNativeForm)newFragment).Title : string.Empty);


                // Emptied first so a previous fragment's button does not remain in the header when
                // the new fragment has none.
                getRightButtonArea().RemoveAllViews();
                if (newFragment is IAMFAndroidNativeForm)
                {
                    IAMFAndroidNativeForm NativeFragment = newFragment as IAMFAndroidNativeForm;

                    if (NativeFragment.RightButton != null)
                    {
                        // An Android view can have only one parent, so the button is detached from
                        // its old container before being added here. Otherwise AddView would
                        // throw.
                        if (NativeFragment.RightButton.Parent != null)
                        {
                            ((ViewGroup)NativeFragment.RightButton.Parent).RemoveView(NativeFragment.RightButton);
                        }
                        getRightButtonArea().AddView(NativeFragment.RightButton);
                    }
                }
            } catch (Exception ex)
            {
                _log.Log($@"AMFMainContentActivity.SetContent() : {ex.Message}", LogLevel.VERBOSE);
                return;
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.SetContent() : End", LogLevel.VERBOSE);
            }
        }

        /// <summary>
        /// Only a current fragment implementing IAMFFragment handles Back. With no fragment, or any
        /// other type, the press does nothing.
        /// </summary>
        public void DidPressBack()
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.DidPressBack() : Start", LogLevel.VERBOSE);

                if (m_CurrentFragment != null)
                    if (m_CurrentFragment is WelteFen.Interfaces.IAMFFragment)
                    {
                        //Tell our fragment to go back and do whatever it needs as far as moving folders within itself
                        ((WelteFen.Interfaces.IAMFFragment)m_CurrentFragment).GoBack();
                        return;
                    }
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.DidPressBack() : End", LogLevel.VERBOSE);
            }
        }
        /// <summary>
        /// A null argument is ignored. m_CurrentFragment is cleared only when it is the view being
        /// removed, and the header title and right button are left as they are. A non-Fragment
        /// argument throws on the cast and is not caught here.
        /// </summary>
        public void RemoveView(object view)
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.RemoveView() : Start", LogLevel.VERBOSE);

                if (view != null)
                {
                    if (m_CurrentFragment == view)
                    {
                        m_CurrentFragment = null;
                    }

                    _log.Log($@"AMFMainContentActivity.RemoveView() : BEGIN TRANSACTION", LogLevel.VERBOSE);
                    var Transaction = this.FragmentManager.BeginTransaction();
                    _log.Log($@"AMFMainContentActivity.RemoveView() : REMOVE", LogLevel.VERBOSE);
                    Transaction.Remove((Fragment)view);
                    // CommitAllowingStateLoss avoids the exception a normal commit throws after
                    // the state has been saved. The pending transactions are then executed
                    // synchronously, so the fragment is gone when this returns.
                    Transaction.CommitAllowingStateLoss();
                    
                    _log.Log($@"AMFMainContentActivity.RemoveView() : EXECUTEPENDINGTRANSACTIONS", LogLevel.VERBOSE);
                    this.FragmentManager.ExecutePendingTransactions();
                }

            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.RemoveView() : End", LogLevel.VERBOSE);
            }
        }

        /// <summary>
        /// Reads and writes the flyout container's IsOpen directly. It requires OnCreate to have
        /// found the container.
        /// </summary>
        public bool IsOpen
        {
            get{
                return m_FlyoutContainer.IsOpen;
            }
            set
            {
                m_FlyoutContainer.IsOpen = value;
            }
        }

        public void SetCurrentTitle(String title)
        {
            try
            {
                _log.Log($@"AMFMainContentActivity.SetCurrentTitle() : Start", LogLevel.VERBOSE);

                // Expects the header layout to contain the title view; an empty string clears the
                // title.
                this.TitleLabel().SetText(title, TextView.BufferType.Normal);
            }
            finally
            {
                _log.Log($@"AMFMainContentActivity.SetCurrentTitle() : End", LogLevel.VERBOSE);
            }
        }
    }

}

namespace WelteFen.UI.Activities
{
    /// <summary>
    /// The launcher entry. NoHistory keeps it out of the back stack once another activity starts,
    /// so Back from login cannot return to it.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AccessTheme.Splash", MainLauncher = true, NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, ScreenOrientation=ScreenOrientation.Portrait)]
    public class AMFSplashActivity : AMFActivity
    {
        protected const string FormTag = "AMFSplashActivity";

        public AMFSplashActivity()
        {
            try
            {
                _log.Log($@"AMFSplashActivity.ctor() : Start", LogLevel.VERBOSE);

            }
            finally
            {
                _log.Log($@"AMFSplashActivity.ctor() : End", LogLevel.VERBOSE);
            }
        }

        protected override void OnStart()
        {
            _log.Log($@"AMFSplashActivity.OnStart() : Start", LogLevel.DEBUG);

            base.OnStart();

            _log.Log($@"AMFSplashActivity.OnStart() : End", LogLevel.DEBUG);
        }
        protected override void OnRestart()
        {
            _log.Log($@"AMFSplashActivity.OnRestart() : Start", LogLevel.DEBUG);

            base.OnRestart();

            _log.Log($@"AMFSplashActivity.OnRestart() : End", LogLevel.DEBUG);
        }
        protected override void OnResume()
        {
            _log.Log($@"AMFSplashActivity.OnResume() : Start", LogLevel.DEBUG);

            base.OnResume();

            _log.Log($@"AMFSplashActivity.OnResume() : End", LogLevel.DEBUG);
        }
        protected override void OnPause()
        {
            _log.Log($@"AMFSplashActivity.OnPause() : Start", LogLevel.DEBUG);

            base.OnPause();

            _log.Log($@"AMFSplashActivity.OnPause() : End", LogLevel.DEBUG);
        }
        protected override void OnStop()
        {
            _log.Log($@"AMFSplashActivity.OnStop() : Start", LogLevel.DEBUG);

            base.OnStop();

            _log.Log($@"AMFSplashActivity.OnStop() : End", LogLevel.DEBUG);
        }
        protected override void OnDestroy()
        {
            _log.Log($@"AMFSplashActivity.OnDestroy() : Start", LogLevel.DEBUG);

            base.OnDestroy();

            _log.Log($@"AMFSplashActivity.OnDestroy() : End", LogLevel.DEBUG);
        }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                _log.Log($@"AMFSplashActivity.OnCreate() : Start", LogLevel.DEBUG);

                base.OnCreate(bundle);

                // Both Init calls are guarded by IsInitialized, so creating the splash screen
                // again does not reinitialize Xamarin.Forms or maps.
                if (!Forms.IsInitialized)
                {
                    Forms.Init(this, bundle);
                }

                if (!Xamarin.FormsMaps.IsInitialized)
                {
                    Xamarin.FormsMaps.Init(this, bundle);
                }

                // Constructs the shared Forms application and gives it an empty ContentPage as its
                // main page before native navigation continues.
                Xamarin.Forms.Application OurApp = new Core.App();
                OurApp.MainPage = new ContentPage();

                // Any exception in this method is swallowed. If initialization fails, the login
                // activity is not started and the splash screen stays up.
                StartActivity(typeof(AMFLoginActivity));
            } catch
            {

            } finally
            {
                _log.Log($@"AMFSplashActivity.OnCreate() : End", LogLevel.DEBUG);
            }
        }
    }
}
