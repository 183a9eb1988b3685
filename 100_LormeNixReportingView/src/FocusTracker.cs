/*
 * Gives initial focus to the first visible, enabled editable TextBox or ComboBox found by a
 * depth-first walk of the logical tree under a container. During that walk it hooks
 * SelectionChanged on each TabControl it passes before the first match. On a tab switch it
 * remembers, per leaving TabItem, the control then focused and hooks that control's Loaded event.
 * When that control loads again, focus goes back to it unless the currently focused control's
 * binding has an error.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Controls = System.Windows.Controls;

using LormeNix.Foundation.Units;

namespace LormeNix.Reporting.View
{
    public sealed class FocusTracker
    {
        Dictionary<TabItem, FrameworkElement> _lastFocusControls = new();
        FrameworkElement _container;

        #region Methods
        /// <summary>
        /// Must be called first; it also sets the container whose focus scope
        /// OnLastFocusedControlLoaded reads.
        /// </summary>
        public void Initialize(FrameworkElement container)
        {
            _container = container;
            FrameworkElement control = FindFirstControl(_container);
            if (control is not null)
            {
                control.Focus();
            }
        }

        FrameworkElement FindFirstControl(FrameworkElement container)
        {
            FrameworkElement results = null;

            // A read-only TextBox does not match here, so the search continues into its children.
            if (container is TextBox tb && tb.IsReadOnly is false || container is Controls::ComboBox)
            {
                // Only want visible and enabled controls.  Recursively climbs the tree.
                if (container.IsVisible && container.IsEnabled)
                {
                    return container;
                }
            }

            TabControl tabControl = container as TabControl;
            if (tabControl is not null)
            {
                tabControl.SelectionChanged += OnTabControlSelectionChanged;
            }

            foreach (object o in LogicalTreeHelper.GetChildren(container))
            {
                FrameworkElement fe = o as FrameworkElement;
                if (fe is not null)
                {
                    results = FindFirstControl(fe);
                    if (results is not null)
                        break;
                }
            }

            return results;
        }


        /// <summary>
        /// Finds the control that would have focus in WPF.
        /// </summary>
        FrameworkElement GetFocusedControl(DependencyObject container)
        {
            var scope = FocusManager.GetFocusScope(container);
            if (scope is not null)
            {
                return FocusManager.GetFocusedElement(scope) as FrameworkElement;
            }
            return null;
        }


        void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from selectors inside a tab,
            // such as a ComboBox. Requiring one removed and one added TabItem keeps only real tab
            // switches.
            if (e.RemovedItems.Count == 0 || e.AddedItems.Count == 0)
                return;

            TabItem prev = e.RemovedItems[0] as TabItem;
            TabItem next = e.AddedItems[0] as TabItem;

            if (prev is null || next is null)
                return;

            FrameworkElement lastFocused = GetFocusedControl(sender as DependencyObject);
            if (lastFocused is null)
                return;

            // Only one control is kept per tab; the old control's Loaded handler is removed before
            // it is replaced.
            if (_lastFocusControls.ContainsKey(prev))
            {
                _lastFocusControls[prev].Loaded -= OnLastFocusedControlLoaded;
                _lastFocusControls[prev] = lastFocused;
            }
            else
            {
                _lastFocusControls.Add(prev, lastFocused);
            }
            // The handler is not removed after it runs, so the control takes focus again each time
            // it loads.
            lastFocused.Loaded += OnLastFocusedControlLoaded;
        }

        void OnLastFocusedControlLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement control = GetFocusedControl(_container);

            if (control is not null && control.IsLoaded)
            {
                // If the currently focused control has a binding error, focus stays there rather
                // than moving to the remembered control.
                var bindingExpression = ViewValidator.GetBindingExpression(control);
                if (bindingExpression is not null && bindingExpression.HasError)
                {// Don't focus when binding expression is in error.
                    return;
                }
            }

            if (sender is IInputElement frameworkElement)
            {
                frameworkElement.Focus();
            }
        }
        #endregion
    }
}
