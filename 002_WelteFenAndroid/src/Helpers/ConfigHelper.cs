/*
 * Sets up the Android app at startup. It sets the image color set, installs the dependency
 * container, makes sure the files folder exists, routes reported errors to the UI and creates the
 * API processor. IsConfigured becomes true only when every step succeeds. A failure propagates to
 * the caller after the end log line is written.
 */
using WelteFen.Implementation.Dependencies;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Resources;
using DorleNex.Shared.Messaging;
using DorleNex.Shared.Api;
using DorleNex.Shared.ErrorManagement;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Logging;
using Xamarin.Forms;

using DorleNex.Shared.DTO.Enums;

namespace WelteFen.Helpers
{
    public class ConfigHelper
    {
        public static bool IsConfigured { get; set; }

        public static IApiProcessor ApiProcessor { get; private set; }

        public static void SetupAndroidContainer()
        {
            try
            {
                Android.Util.Log.Debug("EvoMobile", "ConfigHelper.SetupAndroidContainer() : Start");

                ImageHelper.ColorSet = ImageSetColor.White;

                // The container is stored both on AMFApp and as IocContainer.Current.NewContainer
                // before any IocContainer.Current provider is used below.
                AMFApp.Container = new AndroidSimpleInjectorContainer();
                IocContainer.Current.NewContainer = AMFApp.Container;

                IocContainer.Current.LogProvider.Log("ConfigHelper.SetupAndroidContainer() : Providers Registered", LogLevel.Debug);

                if (!IocContainer.Current.FileProvider.DirectoryExists(IocContainer.Current.FileProvider.FilesPath))
                    IocContainer.Current.FileProvider.CreateDirectory(IocContainer.Current.FileProvider.FilesPath);

                IocContainer.Current.LogProvider.Log("ConfigHelper.SetupAndroidContainer() : File Storage Updated", LogLevel.Debug);

                // Each error batch shows only the first error's title and subtitle. Every call of
                // this method adds another subscription.
                IocContainer.Current.ErrorManagementControl.OnErrorsFound += (delegate {
                    ErrorNotification item = IocContainer.Current.ErrorManagementControl.Errors[0];
                    AMFApp.Container.Get<IUIProvider>().ShowErrorNotifier(item.Title, item.SubTitle);
                });

                ApiProcessor = new ApiProcessor(IocContainer.Current);

                // Set only after all the earlier steps ran without throwing.
                IsConfigured = true;

                IocContainer.Current.LogProvider.Log("ConfigHelper.SetupAndroidContainer() : Configured!", LogLevel.Debug);
            }
            finally
            {
                // Logged even when a step throws; the exception is not caught here.
                IocContainer.Current.LogProvider.Log("ConfigHelper.SetupAndroidContainer() : End", LogLevel.Debug);
            }
        }

    }
}
