using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Foundation.UI.Behaviors;

namespace LormeNix.Reporting.Controls.Behaviors
{
    /// <summary>
    /// Creates an attachable property allowing you to provide an ICommand to a FrameworkElement to be invoked whenever the DataGrid.CellEditEnding event is fired.
    /// </summary>
    public static class DataGridCellEditEndingBehavior
    {
        /// <summary>
        /// Shared by every attached grid; it holds the dispatcher of the grid whose command was set
        /// last. Queued commands run through the dispatcher of the grid that raised the event.
        /// </summary>
        private static Dispatcher _dispatcher;

        public static readonly DependencyProperty DataGridCellEditEndingCommandProperty =
            DependencyProperty.RegisterAttached("DataGridCellEditEndingCommand",
                                                typeof(ICommand),
                                                typeof(DataGridCellEditEndingBehavior),
                                                new FrameworkPropertyMetadata(null, OnCellEditEndingChanged));

        public static readonly DependencyProperty DataGridCellEditEndingCommandParameterProperty =
            DependencyProperty.RegisterAttached("DataGridCellEditEndingCommandParameter",
                                                typeof(object),
                                                typeof(DataGridCellEditEndingBehavior),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets the command to be executed when the DataGrid.CellEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The command to be invoked when the DataGrid.CellEditEnding event is fired</returns>
        public static ICommand GetDataGridCellEditEndingCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(DataGridCellEditEndingCommandProperty);
        }

        /// <summary>
        /// Sets the command to be executed when the DataGrid.CellEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Command to be executed</param>
        public static void SetDataGridCellEditEndingCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(DataGridCellEditEndingCommandProperty, value);
        }

        /// <summary>
        /// Gets the parameter that will be passed to the command to be executed when the DataGrid.CellEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>Parameter that will be passed to the command to be executed</returns>
        public static object GetDataGridCellEditEndingCommandParameter(DependencyObject target)
        {
            return target.GetValue(DataGridCellEditEndingCommandParameterProperty);
        }

        /// <summary>
        /// Set the parameter that will be passed to the command to be executed if any when the DataGrid.CellEditEnding event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Parameter</param>
        public static void SetDataGridCellEditEndingCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(DataGridCellEditEndingCommandParameterProperty, value);
        }

        /// <summary>
        /// Subscribes only on a null-to-command change and unsubscribes only on command-to-null, so
        /// replacing one command with another never adds a second handler.
        /// </summary>
        private static void OnCellEditEndingChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            _dispatcher = target.Dispatcher;
            if (target is DataGrid grid)
            {
                if (args.NewValue != null && args.OldValue == null)
                {
                    grid.CellEditEnding += OnCellEditEnding;
                }
                else if (args.NewValue == null && args.OldValue != null)
                {
                    grid.CellEditEnding -= OnCellEditEnding;
                }
            }
        }

        private static void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs cellEditEndingArgs)
        {
            if (sender is DataGrid grid)
            {
                var command = (ICommand) grid.GetValue(DataGridCellEditEndingCommandProperty);
                var parameter = grid.GetValue(DataGridCellEditEndingCommandParameterProperty);

                // With no explicit parameter, a TextBox editor's text is passed instead; other
                // editor types leave the parameter null.
                if (parameter == null)
                {
                    if (cellEditEndingArgs.EditingElement is TextBox box)
                    {
                        // The text is captured now, while the editing element still exists; the
                        // queued command receives this string, not the element.
                        parameter = box.Text;
                    }
                }
                
                // Queued so the command runs after CellEditEnding returns and the grid has
                // committed or cancelled the edit.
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
