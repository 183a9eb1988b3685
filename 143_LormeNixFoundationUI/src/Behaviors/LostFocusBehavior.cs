/*
 * Runs a command bound in XAML when a UIElement loses focus. OnLostFocusChanged subscribes the
 * element's LostFocus event when LostFocusCommand goes from null to non-null and unsubscribes it
 * when the value returns to null. On each loss of focus, the handler reads the current command and
 * LostFocusCommandParameter from the element and queues ExecuteCommand on its dispatcher. Values
 * changed after subscription are therefore still honoured.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Foundation.UI.Behaviors
{
    public static class LostFocusBehavior
    {
        #region LostFocus Command

        public static readonly DependencyProperty LostFocusCommandProperty =
            DependencyProperty.RegisterAttached("LostFocusCommand", typeof(ICommand), typeof(LostFocusBehavior),
                                                new FrameworkPropertyMetadata(null, OnLostFocusChanged));

        private static Dispatcher _dispatcher;

        private static void OnLostFocusChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            _dispatcher = target.Dispatcher; // Capture the Dispatcher.

            // Targets that are not UIElements accept the property value but never get a handler.
            UIElement element = target as UIElement;
            if (element != null)
            {
                HandleLostFocusForTextBoxBase(element, e);
            }
        }

        // For TextBoxBase elements, use the LostFocus event.
        private static void HandleLostFocusForTextBoxBase(UIElement element, DependencyPropertyChangedEventArgs e)
        {
            // If attaching the handler
            if (e.NewValue != null && e.OldValue == null)
            {
                // Changing from one command to another matches neither branch, leaving one
                // subscription that reads the new command at event time.
                element.LostFocus += OnElementLostFocus;
            }
                // Else if removing the handler
            else if (e.NewValue == null && e.OldValue != null)
            {
                element.LostFocus -= OnElementLostFocus;
            }
        }

        /// <summary>
        /// LostFocus bubbles, so a child of the element losing focus also reaches this handler,
        /// with sender being the element the handler is attached to.
        /// </summary>
        private static void OnElementLostFocus(object sender, RoutedEventArgs args)
        {
            UIElement element = (UIElement) sender;
            ICommand command = (ICommand) element.GetValue(LostFocusCommandProperty);
            object parameter = element.GetValue(LostFocusCommandParameterProperty);

            // Call BeginInvoke on the Dispatcher to delay execution
            // of the action until after the ICommand 
            // binding is evaluated.
            element.Dispatcher.BeginInvoke(new ExecuteCommandDelegate(ExecuteCommand), command, parameter);
        }

        public static ICommand GetLostFocusCommand(DependencyObject target)
        {
            return (ICommand) target.GetValue(LostFocusCommandProperty);
        }

        public static void SetLostFocusCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(LostFocusCommandProperty, value);
        }

        #endregion //LostFocus Command

        #region LostFocus Command Parameter

        public static readonly DependencyProperty LostFocusCommandParameterProperty =
            DependencyProperty.RegisterAttached("LostFocusCommandParameter", typeof(object), typeof(LostFocusBehavior),
                                                new FrameworkPropertyMetadata(null));

        public static object GetLostFocusCommandParameter(DependencyObject target)
        {
            return target.GetValue(LostFocusCommandParameterProperty);
        }

        public static void SetLostFocusCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(LostFocusCommandParameterProperty, value);
        }

        #endregion //LostFocus Command Parameter

        #region Methods

        /// <summary>
        /// Called at Normal priority, the default for this BeginInvoke overload, once the focus
        /// change and its routed events have finished.
        /// </summary>
        private static void ExecuteCommand(ICommand command, object parameter)
        {
            command.Execute(parameter);
        }

        #endregion
    }
}
