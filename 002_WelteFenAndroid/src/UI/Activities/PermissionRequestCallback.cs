/*
 * Holds one permission request's code, requested permission names and matching grant results.
 */
namespace WelteFen.UI.Activities
{
    public class PermissionRequestCallback
    {
        public int RequestCode { get; set; }
        public string[] Permissions { get; set; }
        public Android.Content.PM.Permission[] GrantResults { get; set; }
    }
}
