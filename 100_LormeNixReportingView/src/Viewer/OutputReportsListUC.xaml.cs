using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.View.Viewer
{
    public partial class OutputReportsListUC
    {
        /// <summary>
        /// Double-click handling is wired only while a command is set, through the change callback.
        /// </summary>
        public static readonly DependencyProperty MouseDoubleClickCommandProperty = DependencyProperty.Register(nameof(MouseDoubleClickCommand), typeof(ICommand), typeof(OutputReportsListUC), new PropertyMetadata(null, OnMouseDoubleClickCommandChanged));
        public static readonly DependencyProperty MouseDoubleClickCommandParameterProperty = DependencyProperty.Register(nameof(MouseDoubleClickCommandParameter), typeof(object), typeof(OutputReportsListUC));

        public ICommand MouseDoubleClickCommand
        {
            get { return (ICommand)GetValue(MouseDoubleClickCommandProperty); }
            set { SetValue(MouseDoubleClickCommandProperty, value); }
        }

        public object MouseDoubleClickCommandParameter
        {
            get { return GetValue(MouseDoubleClickCommandParameterProperty); }
            set { SetValue(MouseDoubleClickCommandParameterProperty, value); }
        }

        /// <summary>
        /// Control types treated as filter controls; a click inside any of them never runs the
        /// command.
        /// </summary>
        private static readonly Type[] _filterControlTypes = new Type[] { typeof(ComboBox), typeof(TextBox), typeof(CheckBox), typeof(Button) };

        public OutputReportsListUC()
        {
            this.InitializeComponent();

            // Invoke with delayed dispatch priority so the grid is populated before its buttons are enabled
            this.Dispatcher.BeginInvoke(new EnableDataGridButtonsDelegate(this.EnableDataGridButtons), DispatcherPriority.Input);
        }

        private delegate void EnableDataGridButtonsDelegate();

        private static void OnMouseDoubleClickCommandChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            OutputReportsListUC thisUserControl = dependencyObject as OutputReportsListUC;
            if (thisUserControl != null)
            {
                // Only null transitions add or remove the handler, so swapping one command for
                // another keeps a single subscription.
                if (e.OldValue == null && e.NewValue != null)
                {
                    thisUserControl._dataGrid.MouseDoubleClick += new MouseButtonEventHandler(thisUserControl.HandleDataGridDoubleClick);
                }
                else if (e.OldValue != null && e.NewValue == null)
                {
                    thisUserControl._dataGrid.MouseDoubleClick -= new MouseButtonEventHandler(thisUserControl.HandleDataGridDoubleClick);
                }
            }
        }

        private void HandleDataGridDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // We need to ignore clicks within the grid filter row, which we can do by checking for a DataGridRow data object in the click path
            // If there is one, it means this isn't a click within the filter row, and we can proceed as normal
            if (e.OriginalSource is DependencyObject dependencyObject && HasAncestorOfType(dependencyObject, typeof(DataGridRow)))
            {
                // That last check doesn't handle when you are in edit mode on the filter row, clicking back on it, and triggering this event.
                // We need to check if a filter control in the row was clicked on, and ignore this event as a result if it is.
                if (IsClickInsideFilterControl(dependencyObject, e.MouseDevice) == false)
                {
                    // Use a dispatcher since it's important this execution runs after the click operations have completed
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action<ICommand, Object>(this.ExecuteCommand), this.MouseDoubleClickCommand, this.MouseDoubleClickCommandParameter);
                }
            }
        }

        private void EnableDataGridButtons()
        {
            if (_dataGrid.Items.Count > 0)
            {
                // Selecting then clearing the first row leaves no selection but forces the grid to
                // refresh selection-dependent state; an empty grid is skipped.
                _dataGrid.SelectedIndex = 0;
                _dataGrid.SelectedIndex = -1;
            }
        }

        private static bool HasAncestorOfType(DependencyObject dependencyObject, Type type)
        {
            return (VisualTreeHelperExtended.GetCurrentOrAncestor(dependencyObject, type) != null);
        }
        private static bool IsClickInsideFilterControl(DependencyObject originalSource, MouseDevice mouseDevice)
        {
            // We need to check if we starting in an active filter control, which means we should ignore this click
            foreach (Type filterControlType in _filterControlTypes)
            {
                // First pass: the clicked element sits inside a filter control.
                if (HasAncestorOfType(originalSource, filterControlType))
                {
                    return true;
                }
            }

            // That doesn't check all scenarios though
            // Filter controls are only shown on mouse over, so it won't return specific filter controls if they are no longer visible under the mouse
            // The click check is for the row, leading to an ancestor check true when this scenario happens
            // Since we can't rely on these control type checks, we need to check which control in the row is under the mouse and use that instead
            if (mouseDevice != null)
            {
                // Second pass: the filter controls may be hidden from the click path, so every
                // filter control under the clicked element is hit-tested against the current mouse
                // position.
                foreach (Type filterControlType in _filterControlTypes)
                {
                    IList<DependencyObject> filterControls = VisualTreeHelperExtended.GetAllDescendants(originalSource, filterControlType);
                    if (filterControls != null)
                    {
                        foreach (DependencyObject descendant in filterControls)
                        {
                            if (descendant is Control control)
                            {
                                // Bounds in the control's own coordinates, so the mouse position
                                // must be taken relative to the same control.
                                Rect controlBounds = new Rect(0, 0, control.ActualWidth, control.ActualHeight);
                                Point pt = mouseDevice.GetPosition(control);
                                if (controlBounds.Contains(pt))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        private void ExecuteCommand(ICommand command, object commandParameter)
        {
            // Skips silently when the command refuses the parameter; the command is never null
            // here because the handler is only attached while one is set.
            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
