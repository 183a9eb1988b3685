/*
 * Runs a command when a UIElement loses keyboard focus. Changing the command property from null to
 * a value subscribes one shared static handler to the element's LostKeyboardFocus event, and
 * setting it back to null unsubscribes it. The handler reads the current command and parameter
 * only when the event fires, so swapping one command for another needs no new subscription. The
 * command runs later, queued on the element's Dispatcher, rather than inside the focus-change
 * event itself.
 */
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Behaviors
{
	public static class LostKeyboardFocusBehavior
	{
		public static readonly DependencyProperty LostKeyboardFocusCommandProperty =
			DependencyProperty.RegisterAttached("LostKeyboardFocusCommand",
			typeof(ICommand),
			typeof(LostKeyboardFocusBehavior),
			new FrameworkPropertyMetadata(default(ICommand), OnLostKeyboardFocusChanged));

		/// <summary>
		/// Has no change callback; it is read only at the moment focus is lost, so it can be set
		/// before or after the command.
		/// </summary>
		public static readonly DependencyProperty LostKeyboardFocusCommandParameterProperty =
			DependencyProperty.RegisterAttached("LostKeyboardFocusCommandParameter",
			typeof(object),
			typeof(LostKeyboardFocusBehavior),
			new FrameworkPropertyMetadata(default(PropertyChangedCallback)));

		private static System.Windows.Threading.Dispatcher _dispatcher;

		private static void OnLostKeyboardFocusChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Stored for every element that sets the command; each handler queues its command on
			// its own element's dispatcher.
			_dispatcher = target.Dispatcher;

			// Targets that are not UIElements, such as ContentElements, can hold the property but
			// never get a handler.
			var element = target as UIElement;

			if (element != null)
			{
				HandleLostKeyboardFocusForTextBoxBase(element, e);
				return;
			}
		}

		private static void HandleLostKeyboardFocusForTextBoxBase(UIElement element, DependencyPropertyChangedEventArgs e)
		{
			// Only null transitions change the subscription. Replacing one non-null command with
			// another keeps exactly one handler, so the command is not run twice per focus loss.
			if ((e.NewValue != null) && e.OldValue == null)
			{
				element.LostKeyboardFocus += OnElementLostKeyboardFocus;
			}
			else if ((e.NewValue == null) && (e.OldValue != null))
			{
				//If all the commands are removed, remove the event handler
				//that executes the command.
				element.LostKeyboardFocus -= OnElementLostKeyboardFocus;
			}
		}

		private static void OnElementLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
		{
			var element = (UIElement)sender;

			// The command and parameter are read at event time, so the values passed are those set
			// when focus leaves the element.
			ICommand command = (ICommand)element.GetValue(LostKeyboardFocusBehavior.LostKeyboardFocusCommandProperty);

			object parameter = element.GetValue(LostKeyboardFocusBehavior.LostKeyboardFocusCommandParameterProperty);

			// BeginInvoke queues the call and returns at once, so the command runs after this
			// focus event has finished. A null command is allowed here because ExecuteCommand
			// skips it.
			element.Dispatcher.BeginInvoke(new ExecuteCommandDelegate(ExecuteCommand), command, parameter);
		}

		// Attached getters and setters

		public static ICommand GetLostKeyboardFocusCommand(DependencyObject target)
		{
			return (ICommand)target.GetValue(LostKeyboardFocusCommandProperty);
		}

		public static void SetLostKeyboardFocusCommand(DependencyObject target, ICommand value)
		{
			target.SetValue(LostKeyboardFocusCommandProperty, value);
		}

		public static object GetLostKeyboardFocusCommandParameter(DependencyObject target)
		{
			return target.GetValue(LostKeyboardFocusCommandParameterProperty);
		}

		public static void SetLostKeyboardFocusCommandParameter(DependencyObject target, object value)
		{
			target.SetValue(LostKeyboardFocusCommandParameterProperty, value);
		}

		/// <summary>
		/// Calls Execute directly without checking CanExecute; a null command does nothing.
		/// </summary>
		private static void ExecuteCommand(ICommand command, object parameter)
		{
			if (command != null)
			{
				command.Execute(parameter);
			}
		}
	}
}
