/*
 * Abstract base that pairs a RoutedCommand with can-execute and execute handlers supplied by
 * derived classes; the handlers are internal abstract, so only this assembly can override or call
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Helpers
{
    public abstract class StaticCommandBinding
    {
        #region SourceCommand

        private RoutedCommand _sourceCommand;
        public RoutedCommand SourceCommand
        {
            get
            {
                return _sourceCommand;
            }
            set
            {
                _sourceCommand = value;
            }
        }
        #endregion SourceCommand

        internal abstract bool HandleCanExecute(object sender, CanExecuteRoutedEventArgs e);
        internal abstract void HandleExecute(object sender, ExecutedRoutedEventArgs e);
    }
}
