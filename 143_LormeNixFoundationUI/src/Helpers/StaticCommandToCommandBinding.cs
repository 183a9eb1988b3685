/*
 * Forwards a routed command to an ICommand found by name on the element's attached command
 * handler. Both handlers read the parameter, look up the handler's public property named
 * ExecutedCommandName by reflection on every call, and delegate CanExecute or Execute to its
 * value, so a handler set after the bindings are declared is still found.
 */
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Helpers
{
    public class StaticCommandToCommandBinding : StaticCommandBinding
    {
        private string _executedCommandName = string.Empty;
        /// <summary>
        /// Null passes the routed command's own parameter on; SelfParameterProperty passes the
        /// sender itself.
        /// </summary>
        protected DependencyProperty _parameterFromSenderProperty;

        public string ExecutedCommandName
        {
            get { return _executedCommandName; }
            set { _executedCommandName = value; }
        }

        /// <summary>
        /// Property to be read from sender for the command parameter. If not set, the default parameter is used.
        /// </summary>
        public DependencyProperty ParameterFromSenderProperty
        {
            get { return _parameterFromSenderProperty; }
            set { _parameterFromSenderProperty = value; }
        }

        #region methods

        internal override bool HandleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DependencyObject dependencyObject = sender as DependencyObject;
            if (dependencyObject != null)
            {
                //Read the parameter from the sender if specified, otherwise use default parameter
                object parameter = CommandBindingHelper.GetParameter(sender, _parameterFromSenderProperty, e.Parameter);
                object handler = CommandBindingHelper.GetCommandHandler(dependencyObject);
                if (handler != null)
                {
                    // Example: with ExecutedCommandName "Save", the value of the handler's Save
                    // property is used only if it implements ICommand.
                    ICommand executedICommand = CommandBindingHelper.GetExecutedCommand(handler, _executedCommandName);
                    if (executedICommand != null)
                    {
                        return executedICommand.CanExecute(parameter);
                    }

                }
            }
            // A sender that is not a DependencyObject, a missing handler, or a missing or
            // non-ICommand property all leave the command disabled.
            return false;

        }

        internal override void HandleExecute(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject dependencyObject = sender as DependencyObject;
            if (dependencyObject != null)
            {
                //Read the parameter from the sender if specified, otherwise use default parameter
                object parameter = CommandBindingHelper.GetParameter(sender,_parameterFromSenderProperty, e.Parameter);
                object handler = CommandBindingHelper.GetCommandHandler(dependencyObject);
                if (handler != null)
                {
                    ICommand executedICommand = CommandBindingHelper.GetExecutedCommand(handler, _executedCommandName);
                    if (executedICommand != null)
                    {
                        // When no command is found nothing runs, yet
                        // CommandBindingHelper.OnExecute still marks the routed event handled.
                        executedICommand.Execute(parameter);
                    }

                }
            }

        }

        #endregion
    }
}
