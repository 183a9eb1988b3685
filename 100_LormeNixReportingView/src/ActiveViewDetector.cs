/*
 * Tracks which view under a container last received keyboard focus and hands that view's view
 * model to the container's data context. Initialize subscribes to the container's routed GotFocus
 * event. Each focus change inside the same focus scope is then resolved to a BaseUserControl,
 * either directly or through ContentControl content and nested panels. That control's DataContext,
 * or the container's own when none is found, is written into IActiveView.ActiveViewModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// A detector that will detect the view that has focus
    /// </summary>
    public sealed class ActiveViewDetector
    {
        /// <summary>
        /// This method initialize by attaching to the container.GotFocus.
        /// </summary>
        /// <param name="container"></param>
        public void Initialize(UIElement container)
        {
            // The handler is attached to the container, so in OnGotFocus the sender is this
            // container while e.Source is the descendant that raised the focus event.
            container.GotFocus += OnGotFocus;
        }

        #region Private helper methods

        /// <summary>
        /// This delegate method used for finding to data context of the active control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            var activeControl = sender as FrameworkElement;
            if (activeControl == null)
            {
                return;
            }
            // The focus scope of the container is compared with that of the focused source. A
            // change coming from a different focus scope is ignored and leaves ActiveViewModel as
            // it was.
            var prevFocusScope = FocusManager.GetFocusScope(activeControl);
            var currFocusScope = FocusManager.GetFocusScope(e.Source as DependencyObject);

            if (prevFocusScope.Equals(currFocusScope) == false)
            {
                return;
            }

            BaseUserControl d = null;
            // The source is resolved in this order: first the source itself as a BaseUserControl,
            // then a ContentControl's content as a BaseUserControl, then a panel held as that
            // content, which is searched.
            if (e.Source is BaseUserControl)
            {
                d = e.Source as BaseUserControl;
            }
            else if (e.Source is ContentControl)
            {
                var control = e.Source as ContentControl;
                if (control.Content is BaseUserControl)
                {
                    d = control.Content as BaseUserControl;
                }
                else if (control.Content is Panel)
                {
                    d = SearchUserControlInPanel(control.Content as Panel);
                }
            }

            // When no BaseUserControl is found, the container's own DataContext becomes the active
            // view model.
            var newActiveViewModel = (d != null) ? d.DataContext : activeControl.DataContext;
            // Nothing is written unless the container's DataContext implements IActiveView.
            var dataContext = activeControl.DataContext as IActiveView;
            if (dataContext != null)
            {
                dataContext.ActiveViewModel = newActiveViewModel;
            }
        }

        /// <summary>
        /// Searching for the user control in panel
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        private BaseUserControl SearchUserControlInPanel(Panel panel)
        {
            BaseUserControl retVal = null;

            // The search is depth-first and returns the first match in child order. A Panel that
            // is a direct child is not entered; only panels held as a ContentControl's Content are
            // searched. The method returns null when nothing matches, including for an empty
            // panel.
            foreach (UIElement control in panel.Children)
            {
                var baseUserControl = control as BaseUserControl;
                var contentControl = control as ContentControl;

                if (baseUserControl != null)
                {
                    return baseUserControl;
                }
                else if (contentControl != null)
                {
                    var content = contentControl.Content as BaseUserControl;
                    var contentPanel = contentControl.Content as Panel;
                    if (content != null)
                    {
                        return content;
                    }
                    else if (contentPanel != null)
                    {
                        retVal = this.SearchUserControlInPanel(contentPanel);
                        if (retVal != null)
                        {
                            return retVal;
                        }
                    }
                }
            }

            return retVal;
        }
        #endregion
    }
}
