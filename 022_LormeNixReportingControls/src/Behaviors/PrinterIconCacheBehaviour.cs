/*
 * Keeps printer icon bindings current. Setting RefreshOnOpen true on a Window asks
 * PrinterConfigurationHelper to refresh its cache, and UpdateOnRefresh registers an element plus
 * one of its properties under the element's parent window. While any window is registered, one
 * IconCacheRefreshed handler calls UpdateTarget on every registered binding; closing a window
 * drops it from the map, and once no window remains the handler is unsubscribed. The map and the
 * subscription flag are static and shared across all windows.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Helper;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class PrinterIconCacheBehaviour
    {
        /// <summary>
        /// Pairs an element with the property whose binding is re-read from its source when the
        /// icon cache refreshes.
        /// </summary>
        private class RefreshTargetWrapper
        {
            private DependencyObject _target;
            private DependencyProperty _targetProperty;

            internal RefreshTargetWrapper(DependencyObject target, DependencyProperty targetProperty)
            {
                _target = target;
                _targetProperty = targetProperty;
            }

            internal void RefreshProperty()
            {
                BindingExpressionBase bindingExpressionBase = BindingOperations.GetBindingExpressionBase(_target, _targetProperty);
                // A property with no binding is skipped, so registering an unbound property has no
                // visible effect.
                if (bindingExpressionBase != null)
                {
                    bindingExpressionBase.UpdateTarget();
                }
            }
        }

        #region DependencyProperty Attached RefreshOnOpen

        public static readonly DependencyProperty RefreshOnOpenProperty =
            DependencyProperty.RegisterAttached(
                "RefreshOnOpen",
                typeof(bool),
                typeof(PrinterIconCacheBehaviour),
                new PropertyMetadata(false, RefreshOnOpenChanged));

        public static bool GetRefreshOnOpen(DependencyObject target)
        {
            return (bool)target.GetValue(RefreshOnOpenProperty);
        }
        public static void SetRefreshOnOpen(DependencyObject target, bool value)
        {
            target.SetValue(RefreshOnOpenProperty, value);
        }

        private static void RefreshOnOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a Window triggers a refresh, and only when the new value is true; setting false
            // does nothing.
            if (!(d is Window sender))
            {
                return;
            }

            if (e.NewValue is bool value && value)
            {
                PrinterConfigurationHelper.RefreshCache();
            }
        }

        #endregion

        #region DependencyProperty Attached UpdateOnRefresh

        private static MultiMap<Window, RefreshTargetWrapper> _windowToRefreshTargetsMap;
        /// <summary>
        /// Created lazily on first access; each window key can hold several refresh targets.
        /// </summary>
        private static MultiMap<Window, RefreshTargetWrapper> WindowToRefreshTargetsMap
        {
            get
            {
                if (_windowToRefreshTargetsMap == null)
                {
                    _windowToRefreshTargetsMap = new MultiMap<Window, RefreshTargetWrapper>();
                }

                return _windowToRefreshTargetsMap;
            }
        }

        public static readonly DependencyProperty UpdateOnRefreshProperty =
            DependencyProperty.RegisterAttached(
                "UpdateOnRefresh",
                typeof(DependencyProperty),
                typeof(PrinterIconCacheBehaviour),
                new PropertyMetadata(null, UpdateOnRefreshChanged));

        public static DependencyProperty GetUpdateOnRefresh(DependencyObject target)
        {
            return (DependencyProperty)target.GetValue(UpdateOnRefreshProperty);
        }
        public static void SetUpdateOnRefresh(DependencyObject target, DependencyProperty value)
        {
            target.SetValue(UpdateOnRefreshProperty, value);
        }

        /// <summary>
        /// Clearing the property to null leaves any earlier registration in place, since only a
        /// DependencyProperty value is handled.
        /// </summary>
        private static void UpdateOnRefreshChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Determine the parent window by searching the ancestry hierarchy, going through a popup if needed.
            if (e.NewValue is DependencyProperty targetProperty)
            {
                Window targetWindow = VisualTreeHelperExtended.GetAncestor<Window>(d);

                if (targetWindow == null)
                {
                    Popup popup = VisualTreeHelperExtended.GetAncestorPopup(d);
                    if (popup != null)
                    {
                        targetWindow = VisualTreeHelperExtended.GetAncestor<Window>(popup);
                    }
                }

                // An element not yet in a window's visual tree, or inside a popup with no window
                // ancestor, is not registered and will not be refreshed.
                if (targetWindow == null)
                {
                    return;
                }

                // If we don't already know about this window, add it and subscribe to its
                // closed event - so we can remove it when it's done.
                if (!WindowToRefreshTargetsMap.ContainsKey(targetWindow))
                {
                    // Subscribing only on a window's first entry keeps one Closed handler per
                    // window, so the window is removed once when it closes.
                    targetWindow.Closed += OnParentWindowClosed;
                }

                WindowToRefreshTargetsMap.Add(targetWindow, new RefreshTargetWrapper(d, targetProperty));

                // Subscribes to IconCacheRefreshed on the first registration; the flag prevents a
                // second subscription on later ones.
                AttachEventHandlerIfMapNonEmpty();
            }
        }

        private static void OnParentWindowClosed(object sender, EventArgs e)
        {
            if (sender is Window window)
            {
                window.Closed -= OnParentWindowClosed;
                // Drops the window's key from the map, which DetachEventHandlerIfMapEmpty then
                // checks through KeyCount.
                WindowToRefreshTargetsMap.Remove(window);
            }

            DetachEventHandlerIfMapEmpty();
        }

        /// <summary>
        /// Runs on each cache refresh while subscribed, walking every registered window and
        /// updating each target binding from its source.
        /// </summary>
        private static void OnIconCacheRefreshed()
        {
            foreach (Window window in WindowToRefreshTargetsMap.Keys)
            {
                foreach (RefreshTargetWrapper targetWrapper in WindowToRefreshTargetsMap[window])
                {
                    targetWrapper.RefreshProperty();
                }
            }
        }

        /// <summary>
        /// Tracks whether OnIconCacheRefreshed is subscribed, so attach and detach each happen once
        /// per change between an empty and a non-empty map.
        /// </summary>
        private static bool _handlingIconCacheRefreshes = false;

        private static void AttachEventHandlerIfMapNonEmpty()
        {
            if (!_handlingIconCacheRefreshes && WindowToRefreshTargetsMap.KeyCount > 0)
            {
                PrinterConfigurationHelper.IconCacheRefreshed += OnIconCacheRefreshed;
                _handlingIconCacheRefreshes = true;
            }
        }

        private static void DetachEventHandlerIfMapEmpty()
        {
            // Example: with two windows registered, closing one leaves KeyCount 1 and the handler
            // stays; closing the second gives 0, so the handler is removed and the flag reset,
            // letting a later registration subscribe again.
            if (_handlingIconCacheRefreshes && WindowToRefreshTargetsMap.KeyCount == 0)
            {
                PrinterConfigurationHelper.IconCacheRefreshed -= OnIconCacheRefreshed;
                _handlingIconCacheRefreshes = false;
            }
        }

        #endregion
    }
}
