using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Editors;
using LormeNix.Foundation.UI.Behaviors;

namespace LormeNix.Reporting.Controls.Behaviors
{
    /// <summary>
    /// Creates an attachable property allowing you to provide an ICommand to a DateEditBox to be invoked whenever the DateEditBox.ValueChanged event is fired.
    /// </summary>
    public static class DateEditBoxValueChangedBehavior
    {
        /// <summary>
        /// Shared by every attached DateEditBox; it holds the dispatcher of whichever element most
        /// recently had its command set.
        /// </summary>
        private static Dispatcher _dispatcher;

        public static readonly DependencyProperty ValueChangedCommandProperty =
            DependencyProperty.RegisterAttached("ValueChangedCommand",
                                                typeof(ICommand),
                                                typeof(DateEditBoxValueChangedBehavior),
                                                new FrameworkPropertyMetadata(null, OnValueChangedChanged));

        public static readonly DependencyProperty ValueChangedCommandParameterProperty =
            DependencyProperty.RegisterAttached("ValueChangedCommandParameter",
                                                typeof(object),
                                                typeof(DateEditBoxValueChangedBehavior),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets the command to be executed when the DateEditBox.ValueChanged event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The command to be invoked when the DateEditBox.ValueChanged event is fired</returns>
        public static ICommand GetValueChangedCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(ValueChangedCommandProperty);
        }

        /// <summary>
        /// Sets the command to be executed when the DateEditBox.ValueChanged event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Command to be executed</param>
        public static void SetValueChangedCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(ValueChangedCommandProperty, value);
        }

        /// <summary>
        /// Gets the parameter that will be passed to the command to be executed when the DateEditBox.ValueChanged event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>Parameter that will be passed to the command to be executed</returns>
        public static object GetValueChangedCommandParameter(DependencyObject target)
        {
            return target.GetValue(ValueChangedCommandParameterProperty);
        }

        /// <summary>
        /// Set the parameter that will be passed to the command to be executed if any when the DateEditBox.ValueChanged event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Parameter</param>
        public static void SetValueChangedCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(ValueChangedCommandParameterProperty, value);
        }

        /// <summary>
        /// Subscribes only on a null-to-command change and unsubscribes only on command-to-null, so
        /// swapping one command for another keeps a single subscription instead of adding a second
        /// handler.
        /// </summary>
        private static void OnValueChangedChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            _dispatcher = target.Dispatcher;
            if (target is DateEditBox dateEditBox)
            {
                if (args.NewValue != null && args.OldValue == null)
                {
                    dateEditBox.ValueChanged += OnValueChanged;
                }
                else if (args.NewValue == null && args.OldValue != null)
                {
                    dateEditBox.ValueChanged -= OnValueChanged;
                }
            }
        }

        private static void OnValueChanged(object sender, EventArgs eventArgs)
        {
            if (sender is DateEditBox dateEditBox)
            {
                // Command and parameter are read when the event fires, so later rebinding of
                // either property takes effect without resubscribing.
                var command = (ICommand) dateEditBox.GetValue(ValueChangedCommandProperty);
                var parameter = dateEditBox.GetValue(ValueChangedCommandParameterProperty);
                // Execution is queued rather than run inline, so the command runs after the
                // DateEditBox has finished raising ValueChanged.
                dateEditBox.Dispatcher.BeginInvoke(new ExecuteCommandDelegate(ExecuteCommand), command, parameter);
            }
        }

        /// <summary>
        /// Assumes a non-null command; the handler is only attached while the command property is
        /// non-null, but a queued call runs with the command read at event time.
        /// </summary>
        private static void ExecuteCommand(ICommand command, object parameter)
        {
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
