using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace WelteFen.UI.Views
{
    /// <summary>
    /// Holds the side menu (first child) behind the content (second child); the menu shows while the container is open.
    /// </summary>
    public class FlyOutContainer : FrameLayout
    {
        public FlyOutContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        View MenuView => ChildCount > 0 ? GetChildAt(0) : null;

        /// <summary>
        /// With no children, IsOpen reads false and setting it does nothing. Closing uses Gone, so
        /// the menu also takes no layout space.
        /// </summary>
        public bool IsOpen
        {
            get { return MenuView?.Visibility == ViewStates.Visible; }
            set
            {
                if (MenuView != null)
                    MenuView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public void Close(bool animated)
        {
            IsOpen = false;
        }
    }
}
