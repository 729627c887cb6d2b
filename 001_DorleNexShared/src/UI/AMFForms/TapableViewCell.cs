/*
 * A ViewCell that runs a bindable command with a bindable parameter when tapped, and keeps
 * IsEnabled in step with the command's CanExecute.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorleNex.Shared.UI.AMFForms
{
	public class TapableViewCell : ViewCell
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TapableViewCell), null, BindingMode.OneWay, null,
			(bindable, oldvalue, newvalue) =>
			{
				var item = (TapableViewCell)bindable;
				ICommand command = (ICommand)newvalue;

				// A null command leaves IsEnabled as it was. A non-null one is checked now and
				// again on each CanExecuteChanged.
				if (command == null)
					return;

				item.IsEnabled = command.CanExecute(item.CommandParameter);

				command.CanExecuteChanged += item.OnCommandCanExecuteChanged;
			});

		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TapableViewCell), null, BindingMode.OneWay, null,
		 (bindable, oldvalue, newvalue) =>
		 {
			 var item = (TapableViewCell)bindable;
			 // Uses the incoming value, so a parameter set after the command runs CanExecute again
			 // with it.
			 if (item.Command != null)
				 item.IsEnabled = item.Command.CanExecute(newvalue);
		 });

		public ICommand Command
		{
			get
			{
				return (ICommand)GetValue(CommandProperty);
			}
			set { SetValue(CommandProperty, value); }
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set
			{
				SetValue(CommandParameterProperty, value);
			}
		}

		void OnCommandCanExecuteChanged(object sender, EventArgs eventArgs)
		{
			IsEnabled = Command.CanExecute(CommandParameter);
		}

		protected override void OnTapped()
		{
			base.OnTapped();

			// With no command set, a tap only does the base behaviour.
			Command?.Execute(CommandParameter);
		}
	}
}
