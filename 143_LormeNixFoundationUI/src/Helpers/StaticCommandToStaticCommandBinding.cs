using System.Windows;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Forwards a routed command to a fixed ICommand instance instead of one looked up on a
    /// handler.
    /// </summary>
    public class StaticCommandToStaticCommandBinding : StaticCommandBinding
    {
        private ICommand _executedCommand;
        private DependencyProperty _parameterFromSenderProperty;

        /// <summary>
        /// When null, the binding reports false and executing does nothing.
        /// </summary>
        public ICommand ExecutedCommand
        {
            get { return _executedCommand; }
            set { _executedCommand = value; }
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

        /// <summary>
        /// Needs no command handler on the sender, only that the sender is a DependencyObject.
        /// </summary>
        internal override bool HandleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (sender is DependencyObject)
            {
                //Read the parameter from the sender if specified, otherwise use default parameter
                object parameter = CommandBindingHelper.GetParameter(sender, _parameterFromSenderProperty, e.Parameter);
                ICommand executedCommand = this.ExecutedCommand;
                if (executedCommand != null)
                {
                    return executedCommand.CanExecute(parameter);
                }

            }
            return false;

        }

        internal override void HandleExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (sender is DependencyObject)
            {
                //Read the parameter from the sender if specified, otherwise use default parameter
                object parameter = CommandBindingHelper.GetParameter(sender,_parameterFromSenderProperty, e.Parameter);
                ICommand executedCommand = this.ExecutedCommand;
                if (executedCommand != null)
                {
                    executedCommand.Execute(parameter);
                }

            }

        }

        #endregion
    }
}
