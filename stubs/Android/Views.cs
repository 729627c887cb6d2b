// Stand-in for Mono.Android's Android.Views: views, view groups, the layout inflater, menus and windows (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidHost;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;

        /// <summary>
        /// The attribute set is ignored; the inflater applies the few XML attributes it reads after
        /// construction instead.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public bool LongClickable { get; set; }

        public event EventHandler Click;

        // A tap on the view.
        internal virtual void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        // The colour the app set (shown beside a list row).
        internal int? Background { get; private set; }

        public void SetBackgroundColor(Color color) => Background = color;
        /// <summary>
        /// The resource id is ignored and the background is left unchanged, unlike Android, which
        /// sets that drawable.
        /// </summary>
        public void SetBackgroundResource(int resid) { }

        public bool Post(Action action)
        {
            Ui.Post(action);
            return true;
        }

        public View FindViewById(int id) => Views().FirstOrDefault(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        // This view and those below it, in tree order.
        internal IEnumerable<View> Views()
        {
            yield return this;
            if (this is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    foreach (var view in child.Views())
                        yield return view;
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal List<View> Children { get; } = new List<View>();

        public int ChildCount => Children.Count;
        public View GetChildAt(int index) => Children[index];

        public void AddView(View child)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.Parent = this;
            child.LayoutParameters ??= GenerateLayoutParams();
            Children.Add(child);
        }

        public void RemoveView(View view)
        {
            if (Children.Remove(view))
                view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in Children)
                child.Parent = null;
            Children.Clear();
        }

        internal virtual LayoutParams GenerateLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message, Exception cause = null) : base(message, cause) { }
    }

    // Builds views from the app's layout XML (res/layout/*.xml embedded in the app assembly).
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        readonly Context m_Context;

        internal LayoutInflater(Context context) => m_Context = context;

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(Package.Layout(resource).Root, root);
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        /// <summary>
        /// Only id, text, visibility, enabled, layout_width and layout_height are read; any other
        /// attribute in the layout XML has no effect here, unlike Android. An id that is not in the
        /// app's resources leaves the view at -1.
        /// </summary>
        View Build(XElement element, ViewGroup parent)
        {
            var ns = Package.AndroidNs;
            var name = element.Name.LocalName;
            var view = name == "fragment" ? FromFragment(element) : Create(name);
            var id = (string)element.Attribute(ns + "id");
            if (id != null)
                view.Id = Package.Id("id", Package.Reference(id).Name) is var found && found != 0 ? found : -1;
            if (view is TextView text && element.Attribute(ns + "text") != null)
                text.Text = Package.Text((string)element.Attribute(ns + "text"));
            if (element.Attribute(ns + "visibility") != null)
                view.Visibility = Enum.Parse<ViewStates>((string)element.Attribute(ns + "visibility"), true);
            if ((string)element.Attribute(ns + "enabled") == "false")
                view.Enabled = false;
            if (parent != null)
            {
                view.LayoutParameters = parent.GenerateLayoutParams();
                view.LayoutParameters.Width = Size((string)element.Attribute(ns + "layout_width"));
                view.LayoutParameters.Height = Size((string)element.Attribute(ns + "layout_height"));
            }
            if (view is ViewGroup group && name != "fragment")
                foreach (var child in element.Elements())
                    group.AddView(Build(child, group));
            return view;
        }

        /// <summary>
        /// "16dp" becomes 32 at density 2, and "10px" becomes 10; an absent attribute counts as
        /// wrap_content here, where Android would throw for a missing width or height.
        /// </summary>
        static int Size(string value) =>
            value == null || value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent :
            value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent : (int)Package.Pixels(value);

        View Create(string name)
        {
            var type = Resolve(name) ?? throw new InflateException($"Binary XML file: Error inflating class {name}: class not found");
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            try
            {
                return withAttrs != null
                    ? (View)withAttrs.Invoke(new object[] { m_Context, null })
                    : (View)Activator.CreateInstance(type, m_Context);
            }
            catch (Exception ex)
            {
                throw new InflateException($"Binary XML file: Error inflating class {name}", ex is TargetInvocationException ? ex.InnerException : ex);
            }
        }

        // A simple name is a framework widget; a dotted name is a full type name in the app or the assemblies it uses.
        internal static Type Resolve(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var known))
                    return known;
                var framework = typeof(View).Assembly;
                var type = name.Contains('.')
                    ? new[] { framework, Package.App }.Concat(Package.App.GetReferencedAssemblies().Select(Load)).Where(a => a != null)
                        .Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null)
                    : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(p => framework.GetType(p + name)).FirstOrDefault(t => t != null);
                return s_Types[name] = type;
            }
        }

        static Assembly Load(AssemblyName name)
        {
            try { return System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(Package.App).LoadFromAssemblyName(name); }
            catch (Exception) { return null; }
        }

        // <fragment android:name="Type" android:id="@+id/x"/>: the fragment is made and added now; its view takes the tag's place.
        View FromFragment(XElement element)
        {
            var activity = m_Context as Activity ?? throw new InflateException("Binary XML file: <fragment> needs an Activity");
            var name = (string)element.Attribute(Package.AndroidNs + "name") ?? (string)element.Attribute("class");
            var type = Resolve(name) ?? throw new InflateException($"Binary XML file: Error inflating class fragment: {name} not found");
            var fragment = (Fragment)Activator.CreateInstance(type);
            var id = (string)element.Attribute(Package.AndroidNs + "id");
            fragment.Id = id == null ? 0 : Package.Id("id", Package.Reference(id).Name);
            fragment.FromLayout = true;
            activity.FragmentManager.Add(fragment, 0, null);
            return fragment.View ?? throw new Java.Lang.IllegalStateException($"Fragment {type.Name} did not create a view.");
        }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        string Title { get; }
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<(int Order, IMenuItem Item)> Items = new List<(int, IMenuItem)>();

        /// <summary>
        /// The group id is ignored and not kept on the item, unlike Android's menus; items are
        /// reordered by order after each Add.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title);
            Items.Add((order, item));
            Items.Sort((a, b) => a.Order.CompareTo(b.Order));
            return item;
        }
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }
        public string Title { get; }
    }

    [Flags]
    public enum WindowManagerFlags { DrawsSystemBarBackgrounds = unchecked((int)0x80000000) }

    // The phone has one window size and no system bars to colour.
    public class Window : Java.Lang.Object
    {
        public void AddFlags(WindowManagerFlags flags) { }
        public void SetStatusBarColor(Color color) { }
        public void SetLayout(int width, int height) { }
    }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Always reports no rotation, whereas Android reports the device's current rotation.
        /// </summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager Instance = new WindowManager();

        public Display DefaultDisplay { get; } = new Display();
    }
}
