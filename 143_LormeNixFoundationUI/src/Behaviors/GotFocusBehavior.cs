/*
 * Runs a command bound in XAML whenever a UIElement receives focus. Setting GotFocusCommand calls
 * OnGotFocusChanged, which subscribes the element's GotFocus event when the value goes from null
 * to non-null and unsubscribes it when the value returns to null. When focus arrives, the handler
 * reads the current command and GotFocusCommandParameter from the element and queues
 * ExecuteCommand on the element's dispatcher. Both values are therefore looked up at event time,
 * not when the handler was hooked.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Foundation.UI.Behaviors
{
    public static class GotFocusBehavior
    {
        #region GotFocus Command

        public static readonly DependencyProperty GotFocusCommandProperty =
            DependencyProperty.RegisterAttached("GotFocusCommand", typeof(ICommand), typeof(GotFocusBehavior),
                                                new FrameworkPropertyMetadata(null, OnGotFocusChanged));

        private static Dispatcher _dispatcher;

        private static void OnGotFocusChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            _dispatcher = target.Dispatcher; // Capture the Dispatcher.

            // Targets that are not UIElements have no GotFocus event, so the property is stored on
            // them but has no effect.
            UIElement element = target as UIElement;
            if (element != null)
            {
                HandleGotFocusForTextBoxBase(element, e);
            }
        }

        // For TextBoxBase elements, use the GotFocus event.
        private static void HandleGotFocusForTextBoxBase(UIElement element, DependencyPropertyChangedEventArgs e)
        {
            // If attaching the handler
            if (e.NewValue != null && e.OldValue == null)
            {
                // Replacing one command with another matches neither branch, so exactly one
                // subscription remains and the handler picks up the new command on the next focus.
                element.GotFocus += OnElementGotFocus;
            }
                // Else if removing the handler
            else if (e.NewValue == null && e.OldValue != null)
            {
                element.GotFocus -= OnElementGotFocus;
            }
        }

        /// <summary>
        /// GotFocus is a bubbling routed event, so focus landing on a child of the element also
        /// reaches this handler, with sender still the element the handler was added to.
        /// </summary>
        private static void OnElementGotFocus(object sender, RoutedEventArgs args)
        {
            UIElement element = (UIElement) sender;

            ICommand command = (ICommand) element.GetValue(GotFocusCommandProperty);
            object parameter = element.GetValue(GotFocusCommandParameterProperty);

            // Call BeginInvoke on the Dispatcher to delay execution
            // of the action until after the ICommand 
            // binding is evaluated.
            element.Dispatcher.BeginInvoke(new ExecuteCommandDelegate(ExecuteCommand), command, parameter);
        }

        public static ICommand GetGotFocusCommand(DependencyObject target)
        {
            return (ICommand) target.GetValue(GotFocusCommandProperty);
        }

        public static void SetGotFocusCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(GotFocusCommandProperty, value);
        }

        #endregion //GotFocus Command

        #region GotFocus Command Parameter

        public static readonly DependencyProperty GotFocusCommandParameterProperty =
            DependencyProperty.RegisterAttached("GotFocusCommandParameter", typeof(object), typeof(GotFocusBehavior),
                                                new FrameworkPropertyMetadata(null));

        public static object GetGotFocusCommandParameter(DependencyObject target)
        {
            return target.GetValue(GotFocusCommandParameterProperty);
        }

        public static void SetGotFocusCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(GotFocusCommandParameterProperty, value);
        }

        #endregion //GotFocus Command Parameter

        #region Methods

        /// <summary>
        /// Runs at Normal priority, the default of the BeginInvoke overload used above, once the
        /// current focus event has finished routing.
        /// </summary>
        private static void ExecuteCommand(ICommand command, object parameter)
        {
            command.Execute(parameter);
        }

        #endregion
    }
}
