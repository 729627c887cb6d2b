/*
 * Android text-cell renderer that adds nothing to the Xamarin.Forms TextCellRenderer; it only
 * calls the base constructor.
 */
using Android.Widget;
using Android.App;
using Android.Content;
using WelteFen.UI.Fragments;
using Android.Content.Res;
using WelteFen.UI.Dialogs;
using DorleNex.Shared.DTO.Enums;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using AndroidX.Core.Content;

namespace WelteFen.Renderer
{
	public class AMFErrorLogTextCellRenderer : TextCellRenderer
	{
		public AMFErrorLogTextCellRenderer() : base()
		{
		}
	}
}
