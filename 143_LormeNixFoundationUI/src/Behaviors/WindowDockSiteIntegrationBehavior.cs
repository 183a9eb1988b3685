using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Interactivity;

using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace LormeNix.Foundation.UI.Behaviors
{
    /*
    
    This interactivity behavior wires up the events and code necessary to manage hit
    testing for the ribbon that cannot simply be placed on the CaptionContent
    property.

    */

    /// <summary>
    /// Provides an attached behavior to allow us to use some lower-level Win32
    ///  message processing to manage hit-testing on parts of our window that fall
    ///  in the non-client region.
    /// </summary>
    public class WindowDockSiteIntegrationBehavior : Behavior<Window>
    {
        /// <filterpriority>2</filterpriority>
        protected override void OnAttached()
        {
            this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
        }

        /// <summary>
        /// Occurs when [loaded] to apply correct message filtering.
        /// </summary>
        private void AssociatedObject_Loaded(object? sender, RoutedEventArgs e)
        {
            // The hook needs the window handle, which exists only after the window has a
            // presentation source, hence waiting for Loaded.
            var source = PresentationSource.FromVisual(this.AssociatedObject) as HwndSource;

            if (source != null)
            {
                source.AddHook(FilterMessage);
            }
        }


        /// <summary>
        /// A Win32 message filter.
        /// </summary>
        private IntPtr FilterMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,  ref bool handled)
        {
            // Only mouse-activation messages are inspected; everything else passes through
            // unhandled.
            if (msg == 0x21)
            {
                if (MessageNeedsHandled()) // WM_MOUSEACTIVATE
                {
                    handled = true;
                    // Marking the message handled and returning no-activate keeps the click from
                    // activating the window.
                    return new IntPtr(3); // MA_NOACTIVATE
                }
            }

            return IntPtr.Zero;
        }


        /// <summary>
        /// Set by HitTestCallback during a hit test, because the callback cannot return a value to
        /// its caller directly.
        /// </summary>
        bool _handleMessage = false;

        /// <summary>
        /// Called from the custom Win32 message filter used for message
        ///  preprocessing.  This logic uses lower-level WPF techniques
        ///  to determine whether or not a message should be filtered
        ///  as a result of its mouse position being over a control.
        /// </summary>
        private bool MessageNeedsHandled()
        {
            _handleMessage = false;

            Point position = Mouse.GetPosition(this.AssociatedObject);
            // Hit-tests the window under the cursor; the callback stops at the first visual inside
            // a main menu, toolbar or button.
            VisualTreeHelper.HitTest((Visual)this.AssociatedObject, null, HitTestCallback, new PointHitTestParameters(position));

            return _handleMessage;
        }


        /// <summary>
        /// Used to determine what visual was directly hit in a hit-testing
        ///  pass over our content.  This filters out control types that
        ///  cannot be on the non-client window region.
        /// </summary>
        private HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            DependencyObject child = result.VisualHit;

            var menu = GetVisualParent<Menu>(child);
            // Only a main menu counts; other menus do not suppress activation.
            if (menu != null && menu.IsMainMenu)
            {
                _handleMessage = true;
                return HitTestResultBehavior.Stop;
            }

            var toolBar = GetVisualParent<ToolBar>(child);
            if (toolBar != null)
            {
                _handleMessage = true;
                return HitTestResultBehavior.Stop;
            }

            var buttonBase = GetVisualParent<ButtonBase>(child);
            if (buttonBase != null)
            {
                _handleMessage = true;
                return HitTestResultBehavior.Stop;
            }

            return HitTestResultBehavior.Continue;
        }


        /// <summary>
        /// Gets a parent item matching a specified type from within the visual tree.
        /// </summary>
        /// <param name="childObject">The child object</param>
        /// <typeparam name="T">The type of parent item.</typeparam>
        /// <returns>The parent item.</returns>
        private static T? GetVisualParent<T>(object? childObject) where T : Visual
        {
            var child = childObject as DependencyObject;

            // Walks up from the hit visual until a T is found or the root is passed, returning
            // null in that case.
            while (child is not null && child is not T)
            {
                child = VisualTreeHelper.GetParent(child);
            }

            return child as T;
        }
    }
}
