/*
 * Shows logged errors from an ErrorLogViewModel as table sections, one per notification, with a
 * cell for each detail that opens ErrorLogDetailView. The toolbar has a Clear button that awaits
 * the view model's clear and then rebuilds the list. On iOS there is also a Close button that
 * calls OnClose when it is set. LoadList can run again at any time because it empties the table
 * first.
 */
using System;
using Xamarin.Forms;
using DorleNex.Shared.ErrorManagement;
using DorleNex.Shared.UI.AMFForms;
using System.Globalization;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.ViewModels.ErrorManagement;
using DorleNex.Shared.Models;
using DorleNex.Shared.Helpers;

namespace DorleNex.Shared.UI.AMFForms
{
	public class ErrorLogTextCell : TextCell
	{
	}

	public class AMFTableView : TableView
	{
	}

	public class ErrorLogView : ContentPage, IAMFCloseableForm
	{
		#region Members

		AMFTableView mTableView;
		ErrorLogViewModel mViewModel;

		#endregion

		public System.Action OnClose
		{
			get;
			set;
		}

		//only required for tests
		public ErrorLogView(bool test)
		{
			// Sets an empty layout only; no view model or table is created.
			StackLayout root = new StackLayout();

			Content = root;
		}

		public ErrorLogView()
		{
			mViewModel = new ErrorLogViewModel();
			Title = mViewModel.Title;
	
			if (Device.RuntimePlatform == Device.iOS)
			{
				ToolbarItem closeButton = new ToolbarItem
				{
					Text = "Close",
				};
				closeButton.Command = new Command(() =>
				{
					// OnClose is optional; with none set the button does nothing.
					if (OnClose != null)
						OnClose();
				});
		
				ToolbarItems.Add(closeButton);
			}

			ToolbarItem clearButton = new ToolbarItem
			{
				Text = "Clear",
				Order = ToolbarItemOrder.Secondary,
				Icon = GeneralHelper.OnPlatform("", "", "Assets/AppBar/delete.png")
			};
			clearButton.Command = new Command(async () =>
			{
				await mViewModel.ClearAsync();
				LoadList();
			});

			ToolbarItems.Add(clearButton);

			mTableView = new AMFTableView() { Intent = TableIntent.Menu };
			LoadList();

			StackLayout root = new StackLayout
			{ 
				Children = { mTableView}
			};

			Content = root;
		}

		public void LoadList()
		{

			var commandTapped = new Command<ErrorLogDetail>(async (ErrorLogDetail error) =>
			{
				if (Device.RuntimePlatform == Device.iOS)
				{
					// iOS pushes the detail page onto the navigation stack; other platforms show
					// it modally through the UI provider.
					await Navigation.PushAsync(new ErrorLogDetailView(error));
				}
				else
				{
					IocContainer.Current.UIProvider.PresentModalView(new ErrorLogDetailView(error));
				}
			});

			mTableView.Root.Clear();
			foreach (ErrorNotification notification in mViewModel.Errors )
			{
				// The date uses the current culture's short pattern and the time a fixed 24-hour
				// invariant format. The header is the title, then a new line with, for example,
				// the short date and "14:03:07".
				string value = string.Format("{0} {1}", notification.TimeStamp.ToString("d"), notification.TimeStamp.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));

				TableSection tsError = new TableSection(notification.Title + Environment.NewLine + value);
				foreach (ErrorLogDetail item in notification.Errors)
				{
					var cell = new ErrorLogTextCell() { Text = item.Title, Command = commandTapped, CommandParameter = item, TextColor = GeneralHelper.OnPlatform(Color.Default, Color.White, Color.Default) };
					tsError.Add(cell);
				}
				mTableView.Root.Add(tsError);
			}
		}
	}

}
