/*
 * Tells tablets from handsets by the screen's natural orientation, which is worked out again on
 * every read.
 */
using Android.App;
using Android.Content;
using Android.OS;
using DorleNex.Shared.DTO.Enums;
using Android.Runtime;

namespace WelteFen.Helpers
{
	public class DeviceHelper
	{
		/// <summary>
		/// These orientation and rotation values mirror Android's Configuration.Orientation values
		/// and Surface rotation codes.
		/// </summary>
		public static int ORIENTATION_UNDEFINED = 0;
		public static int ORIENTATION_PORTRAIT = 1;
		public static int ORIENTATION_LANDSCAPE = 2;
		public static int ROTATION_0 = 0;
		public static int ROTATION_180 = 2;
		public static int ROTATION_270 = 3;
		public static int ROTATION_90 = 1;
		public static int PORTRAIT = 0;
		public static int PORTRAIT_UPSIDEDOWN = 1;
		public static int LANDSCAPE = 2;
		public static int LANDSCAPE_LEFT = 3;

		public static DeviceType DeviceType
		{
			get
			{
				var window = Application.Context.GetSystemService (Context.WindowService)
										.JavaCast<Android.Views.IWindowManager> ();

				int rotation = (int)window.DefaultDisplay.Rotation;

				int orientation = (int)Application.Context.Resources.Configuration.Orientation;

				// A device whose unrotated screen is landscape counts as a tablet. Rotation 0 with
				// landscape orientation gives Tablet, while a phone turned to rotation 90 in
				// landscape gives Handset.
				if (((rotation == ROTATION_0 || rotation == ROTATION_180) && orientation == ORIENTATION_LANDSCAPE) ||
					((rotation == ROTATION_90 || rotation == ROTATION_270) && orientation == ORIENTATION_PORTRAIT))
					return DeviceType.Tablet;
				else
					return DeviceType.Handset;
			}
		}
	}
}
