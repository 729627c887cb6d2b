// Stand-in for Mono.Android's Android.Widget: text, buttons, images, layouts, lists and adapters, toasts and popup menus (see README).
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using AndroidHost;

namespace Android.Widget
{
    public class TextView : View
    {
        string m_Text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public enum BufferType { Normal, Spannable, Editable }

        public string Text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public InputTypes InputType { get; set; }
        public ITransformationMethod TransformationMethod { get; set; }

        /// <summary>
        /// The buffer type is ignored, so the text is always kept as a plain string, unlike
        /// Android, which makes a spannable or editable buffer when asked.
        /// </summary>
        public void SetText(string text, BufferType type) => Text = text;
        /// <summary>
        /// Colours are ignored here, and the same goes for link colours on the next line, unlike
        /// Android, which changes how the text is drawn.
        /// </summary>
        public void SetTextColor(Color color) { }
        public void SetLinkTextColor(Color color) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CheckBox : Button
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked { get; set; }

        // A tap toggles the box, then the click listeners run.
        internal override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        // What the image shows: a drawable's name, or a bitmap's size.
        internal string Image { get; private set; }

        public void SetImageResource(int resId) => Image = Package.NameOf(resId) ?? $"0x{resId:x}";
        public void SetImageBitmap(Bitmap bm) => Image = bm == null ? null : $"bitmap {bm.Width}x{bm.Height}";
    }

    public class ProgressBar : View
    {
        int m_Max = 100, m_Progress;

        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int Max
        {
            get => m_Max;
            set
            {
                m_Max = Math.Max(0, value);
                m_Progress = Math.Min(m_Progress, m_Max);
            }
        }

        public int Progress
        {
            get => m_Progress;
            set => m_Progress = Math.Max(0, Math.Min(value, m_Max));
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; }

        /// <summary>
        /// The default params are wrap_content in both directions whatever the orientation, whereas
        /// Android's LinearLayout gives a vertical layout match_parent width.
        /// </summary>
        internal override ViewGroup.LayoutParams GenerateLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

    public interface IListAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context m_Context;
        readonly int m_Resource;
        readonly string[] m_Items;

        public ArrayAdapter(Context context, int resource, string[] objects)
        {
            m_Context = context;
            m_Resource = resource;
            m_Items = objects;
        }

        public override int Count => m_Items.Length;
        public override Java.Lang.Object GetItem(int position) => m_Items[position];
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? new LayoutInflater(m_Context).Inflate(m_Resource, parent, false);
            var text = view as TextView ?? throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = m_Items[position];
            return view;
        }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }
        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) =>
                Handled = handled;

            public bool Handled { get; set; }
        }
    }

    // Rows come from the adapter at the next layout pass after the adapter is set or changes.
    public class ListView : AdapterView
    {
        IListAdapter m_Adapter;
        bool m_Dirty, m_Posted;

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IListAdapter Adapter
        {
            get => m_Adapter;
            set
            {
                if (m_Adapter is BaseAdapter old)
                    old.Changed -= Invalidate;
                m_Adapter = value;
                if (value is BaseAdapter adapter)
                    adapter.Changed += Invalidate;
                Invalidate();
            }
        }

        public ChoiceMode ChoiceMode { get; set; }
        public Color CacheColorHint { get; set; }
        internal int CheckedItemPosition { get; private set; } = -1;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        // ListFragment's click listener.
        internal Action<View, int> ListItemClick;

        /// <summary>
        /// Does nothing in this stub, unlike Android, which scrolls the list to that position.
        /// </summary>
        public void SetSelection(int position) { }

        /// <summary>
        /// Only one checked position is kept, even in Multiple mode, where Android tracks each
        /// checked row separately.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None)
                return;
            if (value)
                CheckedItemPosition = position;
            else if (CheckedItemPosition == position)
                CheckedItemPosition = -1;
        }

        void Invalidate()
        {
            m_Dirty = true;
            if (m_Posted)
                return;
            m_Posted = true;
            Ui.Post(() =>
            {
                m_Posted = false;
                Layout();
            });
        }

        // Rebuilds the rows, handing each old row back to the adapter for reuse.
        internal void Layout()
        {
            if (!m_Dirty)
                return;
            m_Dirty = false;
            var old = Children.ToList();
            RemoveAllViews();
            for (var i = 0; i < (m_Adapter?.Count ?? 0); i++)
            {
                var row = m_Adapter.GetView(i, i < old.Count ? old[i] : null, this);
                row.Parent?.RemoveView(row);
                AddView(row);
            }
        }

        internal void ClickItem(int position)
        {
            var row = Children[position];
            SetItemChecked(position, true);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, row, position, m_Adapter.GetItemId(position)));
            ListItemClick?.Invoke(row, position);
        }

        internal void LongClickItem(int position) =>
            ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(true, this, Children[position], position, m_Adapter.GetItemId(position)));
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string m_Text;

        /// <summary>
        /// The context and duration are ignored, and Show only records the text, unlike Android,
        /// which displays the toast for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { m_Text = text };

        public void Show() => Host.Event("toast: " + m_Text);
    }

    public class PopupMenu : Java.Lang.Object
    {
        public PopupMenu(Context context, View anchor) => Owner = context as Activity;

        internal Activity Owner { get; }

        public IMenu Menu { get; } = new Menu();

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Show() => Host.Popup = this;

        public void Dismiss()
        {
            if (Host.Popup == this)
                Host.Popup = null;
        }

        // The user picks an item: the listener runs and the menu closes.
        internal void Pick(IMenuItem item)
        {
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
            Dismiss();
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }
}
