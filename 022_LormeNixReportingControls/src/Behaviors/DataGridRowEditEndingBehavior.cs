using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Foundation.UI.Behaviors;

namespace LormeNix.Reporting.Controls.Behaviors
{
    /// <summary>
    /// Creates an attachable property allowing you to provide an ICommand to a FrameworkElement to be invoked whenever the DataGrid.RowEditEnding event is fired.
    /// </summary>
    public static class DataGridRowEditEndingBehavior
    {
        /// <summary>
        /// Shared by every attached grid; it holds the dispatcher of the grid whose command was set
        /// last. Queued commands run through the dispatcher of the grid that raised the event.
        /// </summary>
        private static Dispatcher _dispatcher;

        public static readonly DependencyProperty DataGridRowEditEndingCommandProperty =
            DependencyProperty.RegisterAttached("DataGridRowEditEndingCommand",
                                                typeof(ICommand),
                                                typeof(DataGridRowEditEndingBehavior),
                                                new FrameworkPropertyMetadata(null, OnRowEditEndingChanged));

        public static readonly DependencyProperty DataGridRowEditEndingCommandParameterProperty =
            DependencyProperty.RegisterAttached("DataGridRowEditEndingCommandParameter",
                                                typeof(object),
                                                typeof(DataGridRowEditEndingBehavior),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets the command to be executed when the DataGrid.RowEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The command to be invoked when the DataGrid.RowEditEnding event is fired</returns>
        public static ICommand GetDataGridRowEditEndingCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(DataGridRowEditEndingCommandProperty);
        }

        /// <summary>
        /// Sets the command to be executed when the DataGrid.RowEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Command to be executed</param>
        public static void SetDataGridRowEditEndingCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(DataGridRowEditEndingCommandProperty, value);
        }

        /// <summary>
        /// Gets the parameter that will be passed to the command to be executed when the DataGrid.RowEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>Parameter that will be passed to the command to be executed</returns>
        public static object GetDataGridRowEditEndingCommandParameter(DependencyObject target)
        {
            return target.GetValue(DataGridRowEditEndingCommandParameterProperty);
        }

        /// <summary>
        /// Set the parameter that will be passed to the command to be executed if any when the DataGrid.RowEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Parameter</param>
        public static void SetDataGridRowEditEndingCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(DataGridRowEditEndingCommandParameterProperty, value);
        }

        /// <summary>
        /// Subscribes only on a null-to-command change and unsubscribes only on command-to-null, so
        /// replacing one command keeps a single subscription.
        /// </summary>
        private static void OnRowEditEndingChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            _dispatcher = target.Dispatcher;
            if (target is DataGrid grid)
            {
                if (args.NewValue != null && args.OldValue == null)
                {
                    grid.RowEditEnding += OnRowEditEnding;
                }
                else if (args.NewValue == null && args.OldValue != null)
                {
                    grid.RowEditEnding -= OnRowEditEnding;
                }
            }
        }

        private static void OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs rowEditEndingArgs)
        {
            if (sender is DataGrid grid)
            {
                var command = (ICommand) grid.GetValue(DataGridRowEditEndingCommandProperty);
                var parameter = grid.GetValue(DataGridRowEditEndingCommandParameterProperty);
                // Queued so the command runs after RowEditEnding returns; the event arguments,
                // including the row and edit action, are not passed on.
                grid.Dispatcher.BeginInvoke(new ExecuteCommandDelegate(ExecuteCommand), command, parameter);
            }
        }

        private static void ExecuteCommand(ICommand command, object parameter)
        {
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
