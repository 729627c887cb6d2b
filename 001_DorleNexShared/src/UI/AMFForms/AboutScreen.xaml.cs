using System;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorleNex.Shared.DTO.Enums;

namespace DorleNex.Shared.UI.AMFForms
{
    public partial class AboutScreen : ContentPage, IAMFCloseableForm
    {
        /// <summary>
        /// Set by whoever shows the page; this page does not dismiss itself.
        /// </summary>
        public Action OnClose { get; set; }

        public AboutScreen()
        {
            InitializeComponent();

            this.Title = "About Workspace Mobile";



            // On other platforms no toolbar item is added, so OnClose is never fired from this
            // page.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ToolbarItem aItem = new ToolbarItem()
                { Text = "Close" };

                aItem.Command = new Command(() =>
                {
                    // When OnClose is unset, tapping Close does nothing.
                    if (OnClose != null)
                    {
                        OnClose();
                    }
                });
                this.ToolbarItems.Add(aItem);
            }

            string aVersion = GeneralHelper.AMFVersionString;
            // Any mode not listed leaves the version unchanged; for example, a version V shows as
            // "V (DEMO Mode)" in Demo mode and as plain V otherwise.
            switch (IocContainer.Current.DeviceControl.Mode)
            {
                case OperationMode.PreProd: 
                    aVersion += " (PREPROD Mode)";
                    break;
                case OperationMode.Demo:
                    aVersion += " (DEMO Mode)";
                    break;
                case OperationMode.Staging:
                    aVersion += " (STAGING Mode)";
                    break;
            }


            lblVersion.Text = aVersion;
            // CurrentUser is read once at construction and must be non-null then; the labels do
            // not follow later user changes.
            lblEmail.Text = IocContainer.Current.SecurityControl.CurrentUser.Email;
            lblUser.Text = IocContainer.Current.SecurityControl.CurrentUser.DisplayName;
            lblOrganisation.Text = IocContainer.Current.SecurityControl.CurrentUser.Organisation;
            // The stream factory is invoked by the image loader, not here, so the resource is
            // opened when the image is loaded.
            imgIcon.Source = ImageSource.FromStream(() => ResourceHelper.ImageAsStream("accesslogo-large@2x.png"));

            lblCopyright.FormattedText = "Copyright© Quaribex Group 2020" + Environment.NewLine + "All Rights Reserved";
        }
    }
}
