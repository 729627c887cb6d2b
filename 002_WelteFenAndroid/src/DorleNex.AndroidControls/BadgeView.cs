using Android.Content;
using Android.Util;
using Android.Widget;

namespace DorleNex.AndroidControls
{
    /// <summary>
    /// The count shown beside a menu item.
    /// </summary>
    public class BadgeView : TextView
    {
        public BadgeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
