// Stand-in for Mono.Android's Android.App: application, activities, action bar and dialogs (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidHost;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public bool ClearTaskOnLaunch { get; set; }
        public bool FinishOnTaskLaunch { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public class Application : Context
    {
        public Application()
        {
        }

        /// <summary>
        /// Both arguments are ignored here, whereas Mono.Android passes the Java reference and its
        /// ownership on to the base object.
        /// </summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public static Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        internal bool Showing = true, HomeAsUp;

        public string Title { get; set; }

        /// <summary>
        /// The body is empty, so no icon is set here, whereas Android's ActionBar shows the
        /// drawable with that id.
        /// </summary>
        public void SetIcon(int resId)
        {
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        public void Hide() => Showing = false;
    }

    public class Activity : Context
    {
        internal enum Stage { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

        LayoutInflater m_Inflater;

        public Activity()
        {
            Decor = new FrameLayout(this);
            Content = new FrameLayout(this) { Id = 0x01020002 };
            Decor.AddView(Content);
            FragmentManager = new FragmentManager(this);
        }

        internal Stage State { get; set; }
        internal FrameLayout Decor { get; }
        internal FrameLayout Content { get; }
        internal string LayoutName { get; private set; }
        internal bool AttachedToWindow, HasFocus, Shown = true;

        public Intent Intent { get; set; }
        public string Title { get => ActionBar.Title; set => ActionBar.Title = value; }
        public Window Window { get; } = new Window();
        public ActionBar ActionBar { get; } = new ActionBar();
        public FragmentManager FragmentManager { get; }
        public LayoutInflater LayoutInflater => m_Inflater ?? (m_Inflater = new LayoutInflater(this));
        public bool IsFinishing { get; internal set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => false;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        // The host drives the lifecycle through these.
        internal void DoCreate() => OnCreate(null);
        internal void DoStart() => OnStart();
        internal void DoRestart() => OnRestart();
        internal void DoResume() => OnResume();
        internal void DoPause() => OnPause();
        internal void DoStop() => OnStop();
        internal void DoDestroy() => OnDestroy();
        internal void DoNewIntent(Intent intent) => OnNewIntent(intent);
        /// <summary>
        /// The bundle filled here is dropped, and DoCreate always gives OnCreate null. Saved state
        /// therefore never comes back here, unlike Android, which hands it to OnCreate when it
        /// recreates the activity.
        /// </summary>
        internal void DoSaveInstanceState() => OnSaveInstanceState(new Bundle());

        public void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content);
            LayoutName = Package.NameOf(layoutResID);
        }

        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        // A view over the content (the window's decor holds both).
        public void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            Decor.AddView(view);
        }

        public View FindViewById(int id) => Decor.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartActivity(Intent intent) => Tasks.Start(intent);

        /// <summary>
        /// requestCode is ignored and the activity is started as a plain start, so no result is
        /// ever reported back. Android, by contrast, returns the started activity's result with
        /// that code to OnActivityResult.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => Tasks.Start(intent);

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Ui.Post(() => Tasks.Finish(this));
        }

        // Finishes this activity and those below it.
        public void FinishAffinity()
        {
            foreach (var activity in Tasks.Stack.TakeWhile(a => a != this).Append(this).ToList())
                activity.Finish();
        }

        public void RunOnUiThread(Action action)
        {
            if (Ui.IsUiThread)
                action();
            else
                Ui.Post(action);
        }

        public Permission CheckSelfPermission(string permission) =>
            Tasks.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        // The user taps Allow: every permission is granted, and the answer comes back as a post.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            foreach (var permission in permissions)
            {
                Tasks.Granted.Add(permission);
                Host.Event("permission: " + permission + " allowed");
            }
            Ui.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        }

        public void SetVisible(bool visible) => Shown = visible;
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) => Owner = context as Activity;

        internal Activity Owner { get; }
        internal string Title { get; private set; }
        internal View ContentView { get; private set; }
        internal bool Cancelable = true;
        internal bool Showing => Host.Dialogs.Contains(this) && !m_Hidden;
        internal event Action Cancelled, Dismissed;
        bool m_Hidden;

        public Window Window { get; } = new Window();

        public void SetContentView(View view) => ContentView = view;
        public void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;

        public void Show()
        {
            m_Hidden = false;
            if (!Host.Dialogs.Contains(this))
                Host.Dialogs.Add(this);
            Ui.Post(() => Tasks.Focus(Owner));
        }

        public void Hide()
        {
            m_Hidden = true;
            Ui.Post(() => Tasks.Focus(Owner));
        }

        public void Dismiss()
        {
            if (!Host.Dialogs.Remove(this))
                return;
            Ui.Post(() => Tasks.Focus(Owner));
            Dismissed?.Invoke();
        }

        public void Cancel()
        {
            if (!Host.Dialogs.Contains(this))
                return;
            Cancelled?.Invoke();
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        internal AlertDialog(Context context) : base(context) { }

        internal string Message { get; private set; }
        internal readonly SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons =
            new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>(Comparer<int>.Create((a, b) => b.CompareTo(a)));
        internal ListView Items { get; private set; }

        public void SetMessage(string message) => Message = message;

        // The one-button form sets the positive button.
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[-1] = (text, handler);

        // A button press or an item pick: the handler runs and the dialog closes.
        internal void Press(int which)
        {
            var handler = which < 0 ? Buttons[which].Handler : m_ItemHandler;
            handler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        EventHandler<DialogClickEventArgs> m_ItemHandler;

        internal void SetItems(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler)
        {
            m_ItemHandler = handler;
            Items = new ListView(Owner) { Adapter = adapter };
            Items.ItemClick += (s, e) => Press(e.Position);
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog m_Dialog;

            public Builder(Context context) => m_Dialog = new AlertDialog(context);

            bool m_Cancelable = true;

            public Builder SetTitle(string title) { m_Dialog.SetTitle(title); return this; }
            public Builder SetMessage(string message) { m_Dialog.SetMessage(message); return this; }
            public Builder SetView(View view) { m_Dialog.SetContentView(view); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { m_Dialog.Buttons[-1] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { m_Dialog.Buttons[-2] = (text, handler); return this; }
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { m_Dialog.SetItems(adapter, handler); return this; }
            public Builder SetCancelable(bool cancelable) { m_Cancelable = cancelable; return this; }

            // Each Create gives a new dialog with what the builder holds now.
            public AlertDialog Create()
            {
                var dialog = new AlertDialog(m_Dialog.Owner) { Cancelable = m_Cancelable };
                dialog.SetTitle(m_Dialog.Title);
                dialog.Message = m_Dialog.Message;
                dialog.SetContentView(m_Dialog.ContentView);
                foreach (var button in m_Dialog.Buttons)
                    dialog.Buttons[button.Key] = button.Value;
                if (m_Dialog.Items != null)
                    dialog.SetItems(m_Dialog.Items.Adapter, m_Dialog.m_ItemHandler);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
