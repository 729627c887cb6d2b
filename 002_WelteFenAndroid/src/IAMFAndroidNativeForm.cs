/*
 * Extends the shared native form contract with an Android view for its right button.
 */
namespace WelteFen
{
    public interface IAMFAndroidNativeForm : DorleNex.Shared.Interfaces.UI.IAMFNativeForm
    {
        Android.Views.View RightButton { get;  }
    }
}
