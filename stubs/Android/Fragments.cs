// Stand-in for Mono.Android's Android.App fragments: Fragment, ListFragment, DialogFragment and the FragmentManager (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidHost;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        // Lifecycle states, as the FragmentManager counts them.
        internal const int None = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

        internal int State;
        internal bool Added, Detached, Hidden, FromLayout;
        internal int ContainerId;

        public Fragment()
        {
        }

        public Fragment(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        public int Id { get; internal set; }
        public string Tag { get; internal set; }
        public bool RetainInstance { get; set; }
        public bool IsAdded => Activity != null && Added;
        public bool IsVisible => IsAdded && !Hidden && View?.Parent != null && View.Visibility == ViewStates.Visible;

        public Resources Resources =>
            Activity?.Resources ?? throw new Java.Lang.IllegalStateException($"Fragment {GetType().Name} not attached to Activity");

        public void StartActivity(Intent intent)
        {
            if (Activity == null)
                throw new Java.Lang.IllegalStateException($"Fragment {GetType().Name} not attached to Activity");
            Tasks.Start(intent);
        }

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnHiddenChanged(bool hidden) { }

        // The fragment's view is made: OnCreateView, then what the base class does with the new view.
        internal virtual void CreateView(ViewGroup container)
        {
            View = OnCreateView(Activity.LayoutInflater, container, null);
        }
    }

    public class ListFragment : Fragment
    {
        IListAdapter m_Adapter;
        ListView m_List;

        public ListView ListView =>
            m_List ?? throw new Java.Lang.IllegalStateException("Content view not yet created");

        public IListAdapter ListAdapter
        {
            get => m_Adapter;
            set
            {
                m_Adapter = value;
                if (m_List != null)
                    m_List.Adapter = value;
            }
        }

        public virtual void OnListItemClick(ListView l, View v, int position, long id) { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new FrameLayout(Activity);
            root.AddView(new ListView(Activity) { Id = Android.Resource.Id.List });
            return root;
        }

        internal override void CreateView(ViewGroup container)
        {
            base.CreateView(container);
            m_List = View as ListView ?? View?.FindViewById(Android.Resource.Id.List) as ListView
                ?? throw new Java.Lang.RuntimeException("Your content must have a ListView whose id attribute is 'android.R.id.list'");
            m_List.Adapter = m_Adapter;
            // The id passed is the position in this stub; Android passes the adapter's item id for
            // that row.
            m_List.ListItemClick = (view, position) => OnListItemClick(m_List, view, position, position);
        }
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public virtual void OnCancel(IDialogInterface dialog) { }

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public void Dismiss()
        {
            Dialog?.Dismiss();
            if (FragmentManager != null && Added)
                FragmentManager.BeginTransaction().Remove(this).Commit();
        }

        // The dialog is made before the view; the view becomes the dialog's content.
        internal override void CreateView(ViewGroup container)
        {
            Dialog = OnCreateDialog(null);
            Dialog.Cancelled += () => OnCancel(Dialog);
            Dialog.Dismissed += () =>
            {
                if (FragmentManager != null && Added)
                    FragmentManager.BeginTransaction().Remove(this).Commit();
            };
            base.CreateView(null);
            if (View != null)
                Dialog.SetContentView(View);
        }

        internal void ShowDialog(bool show)
        {
            if (show)
                Dialog?.Show();
            else
                Dialog?.Hide();
        }

        internal void DropDialog()
        {
            var dialog = Dialog;
            Dialog = null;
            if (dialog != null && Host.Dialogs.Remove(dialog))
                Ui.Post(() => Tasks.Focus(dialog.Owner));
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity m_Host;
        readonly List<Action> m_Pending = new List<Action>();
        bool m_Scheduled;

        internal FragmentManager(Activity host) => m_Host = host;

        internal int State { get; private set; }
        internal List<Fragment> Fragments { get; } = new List<Fragment>();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public bool ExecutePendingTransactions()
        {
            var any = false;
            while (m_Pending.Count > 0)
            {
                var next = m_Pending[0];
                m_Pending.RemoveAt(0);
                next();
                any = true;
            }
            return any;
        }

        public Fragment FindFragmentById(int id) => Fragments.LastOrDefault(f => f.Id == id);

        // A committed transaction runs at the next message.
        internal void Enqueue(Action transaction)
        {
            m_Pending.Add(transaction);
            if (m_Scheduled)
                return;
            m_Scheduled = true;
            Ui.Post(() =>
            {
                m_Scheduled = false;
                ExecutePendingTransactions();
            });
        }

        // The activity moved to a new state; its fragments follow.
        internal void Dispatch(int state)
        {
            State = state;
            foreach (var fragment in Fragments.ToList())
                Move(fragment, fragment.Detached ? Math.Min(state, Fragment.Created) : state);
            ExecutePendingTransactions();
        }

        internal void Add(Fragment fragment, int containerId, string tag)
        {
            if (Fragments.Contains(fragment))
                throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment.GetType().Name);
            fragment.ContainerId = containerId;
            if (!fragment.FromLayout)
                fragment.Id = containerId;
            fragment.Tag = tag;
            fragment.Added = true;
            fragment.Detached = false;
            fragment.FragmentManager = this;
            Fragments.Add(fragment);
            Move(fragment, fragment.FromLayout ? Math.Max(State, Fragment.Created) : State);
        }

        internal void Remove(Fragment fragment)
        {
            if (!Fragments.Contains(fragment))
                return;
            fragment.Added = false;
            Move(fragment, Fragment.None);
            Fragments.Remove(fragment);
            fragment.FragmentManager = null;
        }

        internal void Detach(Fragment fragment)
        {
            if (fragment.Detached || !Fragments.Contains(fragment))
                return;
            fragment.Detached = true;
            fragment.Added = false;
            Move(fragment, Math.Min(State, Fragment.Created));
        }

        internal void Attach(Fragment fragment)
        {
            if (!fragment.Detached)
                return;
            fragment.Detached = false;
            fragment.Added = true;
            Move(fragment, State);
        }

        internal void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.Hidden == hidden)
                return;
            fragment.Hidden = hidden;
            if (fragment.View != null)
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            fragment.OnHiddenChanged(hidden);
        }

        void Move(Fragment f, int target)
        {
            while (f.State < target)
            {
                switch (f.State)
                {
                    case Fragment.None:
                        f.Activity = m_Host;
                        f.FragmentManager = this;
                        f.OnAttach(m_Host);
                        // Every lifecycle callback gets null for the saved state in this stub;
                        // Android passes the saved Bundle when a fragment is recreated.
                        f.OnCreate(null);
                        f.State = Fragment.Created;
                        if (f.FromLayout)
                            f.CreateView(null);
                        break;
                    case Fragment.Created:
                        if (!f.FromLayout)
                        {
                            ViewGroup container = null;
                            if (f.ContainerId != 0)
                                container = m_Host.FindViewById(f.ContainerId) as ViewGroup ?? throw new Java.Lang.IllegalArgumentException(
                                    $"No view found for id 0x{f.ContainerId:x} ({Package.NameOf(f.ContainerId)}) for fragment {f.GetType().Name}");
                            f.CreateView(container);
                            if (f.View != null && container != null)
                                container.AddView(f.View);
                        }
                        if (f.View != null && f.Hidden)
                            f.View.Visibility = ViewStates.Gone;
                        // No saved state is handed on here either, so a fragment cannot restore
                        // what OnSaveInstanceState wrote.
                        f.OnActivityCreated(null);
                        f.State = Fragment.ActivityCreated;
                        break;
                    case Fragment.ActivityCreated:
                        f.OnStart();
                        (f as DialogFragment)?.ShowDialog(true);
                        f.State = Fragment.Started;
                        break;
                    case Fragment.Started:
                        f.OnResume();
                        f.State = Fragment.Resumed;
                        break;
                }
            }
            while (f.State > target)
            {
                switch (f.State)
                {
                    case Fragment.Resumed:
                        f.OnPause();
                        f.State = Fragment.Started;
                        break;
                    case Fragment.Started:
                        f.OnStop();
                        (f as DialogFragment)?.ShowDialog(false);
                        f.State = Fragment.ActivityCreated;
                        break;
                    case Fragment.ActivityCreated:
                        f.OnDestroyView();
                        (f as DialogFragment)?.DropDialog();
                        if (!f.FromLayout)
                            f.View?.Parent?.RemoveView(f.View);
                        f.View = null;
                        f.State = Fragment.Created;
                        break;
                    case Fragment.Created:
                        f.OnDestroy();
                        f.OnDetach();
                        f.Activity = null;
                        f.State = Fragment.None;
                        break;
                }
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager m_Manager;
        readonly List<Action> m_Ops = new List<Action>();

        internal FragmentTransaction(FragmentManager manager) => m_Manager = manager;

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(() => m_Manager.Add(fragment, containerViewId, tag));
        public FragmentTransaction Remove(Fragment fragment) => Op(() => m_Manager.Remove(fragment));
        public FragmentTransaction Detach(Fragment fragment) => Op(() => m_Manager.Detach(fragment));
        public FragmentTransaction Attach(Fragment fragment) => Op(() => m_Manager.Attach(fragment));
        public FragmentTransaction Show(Fragment fragment) => Op(() => m_Manager.SetHidden(fragment, false));

        FragmentTransaction Op(Action op)
        {
            m_Ops.Add(op);
            return this;
        }

        public int Commit()
        {
            // The operations are copied at commit, so Add or Remove calls made on this transaction
            // after Commit do not join the queued batch.
            var ops = m_Ops.ToList();
            m_Manager.Enqueue(() => ops.ForEach(op => op()));
            // Always 0 in this stub; Android returns the back stack entry id when AddToBackStack
            // was called and a negative number otherwise.
            return 0;
        }

        /// <summary>
        /// Commit checks no saved state in this stub, so the two behave alike; on Android Commit
        /// throws IllegalStateException after the activity has saved its state, while
        /// CommitAllowingStateLoss does not.
        /// </summary>
        public int CommitAllowingStateLoss() => Commit();
    }
}
