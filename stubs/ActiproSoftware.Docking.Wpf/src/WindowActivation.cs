// Stand-in for ActiproSoftware.Docking.Wpf's window activation and drag-over of docking windows,
// as the reporting controls' dock site (part 022) uses them: the dock site reports the docking
// window that takes the keyboard focus, and a drag over a target says which dock guides it offers.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Docking
{
    [Flags]
    public enum DockGuideKinds
    {
        None = 0,
        DockableLeft = 1,
        DockableTop = 2,
        DockableRight = 4,
        DockableBottom = 8,
        DockableCenter = 16,
        DockSiteLeft = 32,
        DockSiteTop = 64,
        DockSiteRight = 128,
        DockSiteBottom = 256,
        All = DockableLeft | DockableTop | DockableRight | DockableBottom | DockableCenter | DockSiteLeft | DockSiteTop | DockSiteRight | DockSiteBottom,
    }

    /// <summary>Docking windows dragged over a target: a handler sets the dock guides the target offers.</summary>
    public class DockingWindowsDragOverEventArgs : RoutedEventArgs
    {
        public DockingWindowsDragOverEventArgs(RoutedEvent routedEvent, DependencyObject target) : base(routedEvent)
        {
            Target = target;
            AllowedDockGuideKinds = DockGuideKinds.All;
        }

        public DependencyObject Target { get; }

        public DockGuideKinds AllowedDockGuideKinds { get; set; }
    }

    public partial class DockSite
    {
        public static readonly RoutedEvent WindowActivatedEvent =
            EventManager.RegisterRoutedEvent("WindowActivated", RoutingStrategy.Bubble, typeof(DockingWindowEventHandler), typeof(DockSite));

        private DockingWindow _activeWindow;

        public event DockingWindowEventHandler WindowActivated
        {
            add { AddHandler(WindowActivatedEvent, value); }
            remove { RemoveHandler(WindowActivatedEvent, value); }
        }

        /// <summary>Raises WindowActivated for the window that became active.</summary>
        protected virtual void OnWindowActivated(DockingWindowEventArgs e)
        {
            RaiseEvent(e);
        }

        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);
            DependencyObject element = e.NewFocus as DependencyObject;
            while (element != null && !(element is DockingWindow))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            if (element is DockingWindow window)
            {
                SetActiveWindow(window);
            }
        }

        /// <summary>Makes the window the active one: WindowDeactivated for the one before, then WindowActivated.</summary>
        internal void SetActiveWindow(DockingWindow window)
        {
            if (window == _activeWindow) return;
            var previous = _activeWindow;
            _activeWindow = window;
            if (previous != null) RaiseEvent(new DockingWindowEventArgs(WindowDeactivatedEvent, previous));
            OnWindowActivated(new DockingWindowEventArgs(WindowActivatedEvent, window));
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>The tabbed container of tool windows docked together; its selected tab is the tool window shown.</summary>
    public class ToolWindowContainer : AdvancedTabControl
    {
        public ToolWindow SelectedToolWindow => SelectedItem as ToolWindow;
    }
}
