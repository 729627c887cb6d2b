/*
 * Builds a read-only page for one error log entry. An Information section holds title, provider
 * and service URL cells, and a Details section below it shows the full message. The title,
 * provider and URL labels are cut off at the tail. So each of these longer than maxLength gets a
 * tap command that shows the whole text in an alert. Shorter ones get no command, and tapping them
 * does nothing.
 */
using System;
using Xamarin.Forms;
using DorleNex.Shared.Providers;
using DorleNex.Shared.ErrorManagement;
using DorleNex.Shared.Helpers;

namespace DorleNex.Shared.UI.AMFForms
{
	public class ErrorLogDetailView : ContentPage
	{
		public ErrorLogDetailView(ErrorLogDetail error)
		{
			Title = "Error Detail";

			var root = new TableRoot("")
			{
			};

			// All three cells share this command; the tapped cell's CommandParameter becomes the
			// alert message.
			var commandTapped = new Command<string>(delegate (string message)
			{
				IocContainer.Current.UIProvider.ShowAlert(" ", message);
			});

			TableSection tsInfo = new TableSection("Information");
			TableSection tsDetails = new TableSection("Details")
			{
				new ViewCell
				{
					View = new StackLayout
					{
						Padding = new Thickness(15, 5, 5, 5),
						Children = { new Label { Text = error.Message, VerticalTextAlignment = TextAlignment.Center } }
					},
					Height = GeneralHelper.OnPlatform(100, 100, 120)
				}
			};

			var titleCell = new TapableViewCell
			{
				View = new StackLayout
				{
					Padding = new Thickness(15, 5, 5, 5),
					Children = { new Label { Text = "Title", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), TextColor = GeneralHelper.OnPlatform(Color.Gray, Color.Default, Color.Default) },
						new Label { Text = error.Title, LineBreakMode = LineBreakMode.TailTruncation} }
				},
				Height = GeneralHelper.OnPlatform(50, 50, 60)
			};

			var providerCell = new TapableViewCell
			{
				View = new StackLayout
				{
					Padding = new Thickness(15, 5, 5, 5),
					Children = { new Label { Text = "Provider", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), TextColor = GeneralHelper.OnPlatform(Color.Gray, Color.Default, Color.Default) },
						new Label { Text = error.ProviderName, LineBreakMode = LineBreakMode.TailTruncation} }
				},
				Height = GeneralHelper.OnPlatform(50, 50, 60)
			};

			var serviceUrlCell = new TapableViewCell
			{
				View = new StackLayout
				{
					Padding = new Thickness(15, 5, 5, 5),
					Children = { new Label { Text = "Service Url", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), TextColor = GeneralHelper.OnPlatform(Color.Gray, Color.Default, Color.Default) },
						new Label { Text = error.ServiceUrl, LineBreakMode = LineBreakMode.TailTruncation } }
				},
				Height = GeneralHelper.OnPlatform(50, 50, 60)
			};

			// The limit is the same on every platform. For example, a 50-character service URL
			// exceeds 35 and becomes tappable, while a 20-character title does not.
			int maxLength = GeneralHelper.OnPlatform(35, 35, 35);

			if (!string.IsNullOrEmpty(error.Title) && error.Title.Length > maxLength)
			{
				// Command is set before CommandParameter, so TapableViewCell first checks
				// CanExecute with a null parameter. It checks again once the text is set.
				titleCell.Command = commandTapped;
				titleCell.CommandParameter = error.Title;
			}
			if (!string.IsNullOrEmpty(error.ProviderName) && error.ProviderName.Length > maxLength)
			{
				providerCell.Command = commandTapped;
				providerCell.CommandParameter = error.ProviderName;
			}
			if (!string.IsNullOrEmpty(error.ServiceUrl) && error.ServiceUrl.Length > maxLength)
			{
				serviceUrlCell.Command = commandTapped;
				serviceUrlCell.CommandParameter = error.ServiceUrl;
			}

			tsInfo.Add(titleCell);
			tsInfo.Add(providerCell);
			tsInfo.Add(serviceUrlCell);

			// Sections appear in the order they are added: Information first, then Details.
			root.Add(tsInfo);
			root.Add(tsDetails);

			var tv = new AMFTableView() { Intent = TableIntent.Form, HasUnevenRows = true, Root = root };
			Content = tv;
		}
	}
}
