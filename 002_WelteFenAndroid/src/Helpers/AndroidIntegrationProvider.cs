/*
 * Android side of the shared IntegrationProvider: it reports device details, opens links in other
 * apps, and exports an in-memory file by writing it to a public documents folder and handing it to
 * another app. On Android 6.0 and later, ExportFile checks storage permissions and then writes
 * either at once or from the permission callback. DownloadFile writes the file, builds a content
 * URI through the AndroidX FileProvider and starts a view or send intent. The activity comes from
 * IUIProvider.CurrentContext and must be an Activity, and an AMFActivity on the permission path.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Webkit;
using Android.Widget;


using Xamarin.Forms;

using DorleNex.Shared.DTO.UI;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Providers;

using WelteFen.UI.Activities;

using AndroidX.Core.Content;

namespace WelteFen.Helpers
{
    public class AndroidIntegrationProvider : IntegrationProvider
    {
        /// <summary>
        /// Builds a new DeviceInfo on every read. The type is always Handset here, whatever
        /// DeviceHelper.DeviceType reports.
        /// </summary>
        public override DorleNex.Shared.DTO.Information.DeviceInfo DeviceInformation => new DorleNex.Shared.DTO.Information.DeviceInfo
        {
            DeviceID = IocContainer.Current.DeviceControl.DeviceIdentity,
            DeviceName = Build.Model,
            DeviceType = DorleNex.Shared.DTO.Enums.DeviceType.Handset,
            OSType = "Android",
            OSVersion = Build.VERSION.Release,
            NotificationLink = string.Empty
        };

        public static void ExportFile(System.IO.MemoryStream Data, string FileName, bool DropBox)
        {
            // The target folder is a Public subfolder of the app's MyDocuments folder.
            var downloadFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Public";

            var version = Convert.ToInt16(Build.VERSION.Sdk);
            if (version >= (int)BuildVersionCodes.M) // Android 6.0
            {
                var activity = (AMFActivity)AMFApp.Container.Get<IUIProvider>().CurrentContext;

                // The request is skipped only when read and write are both granted; if either is
                // missing, permissions are requested.
                if (activity.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted || activity.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                {
                    Android.Util.Log.Info("Evolutions", "Storage permissions has NOT been granted. Requesting permissions.");
                    // The request code is a random number seeded from the current millisecond.
                    var requestCode = new Random(DateTime.Now.Millisecond).Next();
                    activity.RequestPermissions(requestCode, activity.PERMISSIONS_READ_EXTERNAL_STORAGE, (permissionResult) =>
                    {
                        // Only the first grant result is checked. A denial produces no file and no
                        // message. This path goes through DownloadFileWithCatch because the
                        // callback runs later, where the caller of ExportFile can no longer catch
                        // an error.
                        if (permissionResult.GrantResults[0] == Android.Content.PM.Permission.Granted)
                            DownloadFileWithCatch(Data, FileName, DropBox, downloadFolderPath);
                    });
                }
                else
                {
                    // Errors on the direct path propagate to the caller of ExportFile.
                    DownloadFile(Data, FileName, DropBox, downloadFolderPath);
                }
            }
            else
            {
                DownloadFile(Data, FileName, DropBox, downloadFolderPath);
            }
        }

        private static void DownloadFileWithCatch(MemoryStream Data, string FileName, bool DropBox, string downloadFolderPath)
        {
            try
            {
                DownloadFile(Data, FileName, DropBox, downloadFolderPath);
            }
            catch (Exception ex)
            {
                AMFApp.Container.Get<IUIProvider>().ShowAlert("An error occured", ex.Message);
            }
        }

        private static void DownloadFile(System.IO.MemoryStream Data, string FileName, bool DropBox, string downloadFolderPath)
        {
            // Mkdir creates only the last folder level, so the parent folder must already exist.
            if (!Directory.Exists(downloadFolderPath))
            {
                //initialize file path
                var file = new Java.IO.File(downloadFolderPath);
                file.SetReadable(true);
                file.SetWritable(true);
                file.Mkdir();
            }

            //create combined path
            string filePath = Path.Combine(downloadFolderPath, FileName);

            // FileMode.Create overwrites an earlier file with the same name. ToArray copies the
            // whole stream content, whatever the stream's current Position is.
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                fs.Write(Data.ToArray(), 0, Data.ToArray().Length);
            }

            //write bytes to file and open
            Java.IO.File file2 = new Java.IO.File(filePath);
            // The MIME type comes from the file name's extension. An unknown extension leaves type
            // null.
            String extension = MimeTypeMap.GetFileExtensionFromUrl(file2.AbsolutePath);
            String type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            // When DropBox is true, the file is shared through a send intent with the URI as its
            // stream extra; when false, it is opened with a view intent. In both cases the
            // receiving app gets temporary read access to the content URI.
            Intent intent = new Intent((DropBox ? Intent.ActionSend : Intent.ActionView));
            intent.SetType(type);
            if (DropBox)
            {
                intent.PutExtra(Intent.ExtraStream, AndroidX.Core.Content.FileProvider.GetUriForFile(AMFApp.Container.Get<IUIProvider>().CurrentContext as Android.App.Activity,
                    "com.melrivo.erpmobile.fileprovider", file2));
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            }
            else
            {
                var uri = AndroidX.Core.Content.FileProvider.GetUriForFile(AMFApp.Container.Get<IUIProvider>().CurrentContext as Android.App.Activity,
                    "com.melrivo.erpmobile.fileprovider", file2);
                intent.SetDataAndType(uri, type);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            }
            // Activities whose task affinity contains the same identifier as the provider
            // authority are removed, so this app does not count as a handler.
            var list = (AMFApp.Container.Get<IUIProvider>().CurrentContext as Android.App.Activity).PackageManager.QueryIntentActivities(intent, 0);
            var filterList = new List<ResolveInfo>();
            foreach (var item in list)
            {
                if (item.ActivityInfo.TaskAffinity != null)
                {
                    if (item.ActivityInfo.TaskAffinity.Contains("com.melrivo.erpmobile"))
                        filterList.Add(item);
                }
            }
            foreach (var item in filterList)
            {
                list.Remove(item);
            }

            // The filtered list only decides whether to throw. The intent itself is started
            // unchanged, and the system picks the target.
            if (list.Count > 0)
                (AMFApp.Container.Get<IUIProvider>().CurrentContext as Android.App.Activity).StartActivity(intent);
            else
            {
                throw new Exception("Could not find provider for file type " + type);
            }
        }

        public override void OpenExternalLink(string url)
        {
            // The URL is parsed as it is and opened by whichever app handles a view intent for it.
            Intent i = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            (AMFApp.Container.Get<IUIProvider>().CurrentContext as Android.App.Activity).StartActivity(i);
        }

    }
}
