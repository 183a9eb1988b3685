/*
 * Runs a bound command each time a key is released in a TextBox. Setting KeyUpCommand on a TextBox
 * subscribes its KeyUp event when the value goes from null to non-null and unsubscribes it when
 * the value returns to null. On any other element the property is stored but does nothing. On each
 * release the handler reads the command and KeyUpCommandParameter from the text box and queues
 * ExecuteCommand on the dispatcher, where a null command is skipped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Foundation.UI.Behaviors
{
    public static class KeyUpBehavior
    {
        #region KeyUp Command

        public static readonly DependencyProperty KeyUpCommandProperty =
             DependencyProperty.RegisterAttached("KeyUpCommand", typeof(ICommand), typeof(KeyUpBehavior),
                                                 new FrameworkPropertyMetadata(null, OnKeyUp));

        private static Dispatcher _dispatcher;

        public static void SetKeyUpCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(KeyUpCommandProperty, value);
        }

        public static ICommand GetKeyUpCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(KeyUpCommandProperty);
        }

        #endregion //KeyUp Command

        #region KeyUp Command Parameter

        public static readonly DependencyProperty KeyUpCommandParameterProperty =
            DependencyProperty.RegisterAttached("KeyUpCommandParameter", typeof(object), typeof(KeyUpBehavior),
                                                new FrameworkPropertyMetadata(null));

        public static void SetKeyUpCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(KeyUpCommandParameterProperty, value);
        }

        /// <summary>
        /// Reads the same KeyUpCommandParameterProperty that SetKeyUpCommandParameter writes.
        /// </summary>
        public static object GetTextChangedCommandParameter(DependencyObject target)
        {
            return target.GetValue(KeyUpCommandParameterProperty);
        }

        #endregion //KeyUp Command Parameter

        private static void OnKeyUp(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            _dispatcher = target.Dispatcher; // Capture the Dispatcher.

            UIElement element = target as UIElement;
            // Only TextBox targets get a handler; for any other element the command is stored and
            // never run.
            if (element != null && element is TextBox)
            {
                ControlHandler(element as TextBox, e);
            }
        }

        private static void ControlHandler(TextBox control, DependencyPropertyChangedEventArgs e)
        {
            // If attaching the KeyUp handler
            if (e.NewValue != null && e.OldValue == null)
            {
                // Swapping one command for another leaves the single subscription untouched, and
                // the handler reads the new command on the next key release.
                control.KeyUp += control_KeyUp;
            }
            // Else if removing the KeyUp handler
            else if (e.NewValue == null & e.OldValue != null)
            {
                control.KeyUp -= control_KeyUp;
            }
        }

        private static void control_KeyUp(object sender, KeyEventArgs e)
        {
            UIElement uie = sender as UIElement;
            // Input priority ranks below DataBind and Render, so binding updates already queued by
            // this keystroke are processed before the command runs.
            ICommand command = (ICommand)uie.GetValue(KeyUpCommandProperty);
            object parameter = uie.GetValue(KeyUpCommandParameterProperty);

            // Call BeginInvoke on the Dispatcher to delay execution
            // of the action until after the ICommand 
            // binding is evaluated.
            uie.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ExecuteCommandDelegate(ExecuteCommand), command, parameter);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="parameter">The parameter.</param>
        private static void ExecuteCommand(ICommand command, object parameter)
        {
            // The command runs on every key release, with or without a parameter.
            if (command != null)
            {
                // Nothing happens when the property holds null at the moment the key is released.
                command.Execute(parameter);
            }
        }
    }
}
