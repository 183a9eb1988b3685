// Stand-in for more of ActiproSoftware.Docking.Wpf, as the report windows (part 100) use it: the
// docking XAML namespace, the split container of a dock site (side by side or stacked, as its
// orientation says; part 182 sets it), and the dock site's events as its
// windows are dragged, closed and its menu opens.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/docking", "ActiproSoftware.Windows.Controls.Docking")]

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>The containers of a dock site side by side, the last one filling the space left.</summary>
    public class SplitContainer : DockPanel
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SplitContainer), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>Side by side (horizontal) or one above the other (vertical).</summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                SetDock(child, Orientation == Orientation.Horizontal ? Dock.Left : Dock.Top);
            }
            return base.ArrangeOverride(arrangeSize);
        }
    }

    /// <summary>Docking windows an action concerns.</summary>
    public class DockingWindowsEventArgs : RoutedEventArgs
    {
        public DockingWindowsEventArgs(RoutedEvent routedEvent, IList<DockingWindow> windows) : base(routedEvent)
        {
            Windows = windows;
        }

        public IList<DockingWindow> Windows { get; }
    }

    public delegate void DockingWindowsEventHandler(object sender, DockingWindowsEventArgs e);

    /// <summary>The menu a dock site is about to open; a handler may change its items.</summary>
    public class DockingMenuEventArgs : RoutedEventArgs
    {
        public DockingMenuEventArgs(RoutedEvent routedEvent, ContextMenu menu) : base(routedEvent)
        {
            Menu = menu;
        }

        public ContextMenu Menu { get; }
    }

    public delegate void DockingMenuEventHandler(object sender, DockingMenuEventArgs e);

    public delegate void DockingWindowsDragOverEventHandler(object sender, DockingWindowsDragOverEventArgs e);

    public partial class DockSite
    {
        public static readonly RoutedEvent WindowsClosingEvent =
            EventManager.RegisterRoutedEvent("WindowsClosing", RoutingStrategy.Bubble, typeof(DockingWindowsEventHandler), typeof(DockSite));

        public static readonly RoutedEvent MenuOpeningEvent =
            EventManager.RegisterRoutedEvent("MenuOpening", RoutingStrategy.Bubble, typeof(DockingMenuEventHandler), typeof(DockSite));

        public static readonly RoutedEvent WindowsDragOverEvent =
            EventManager.RegisterRoutedEvent("WindowsDragOver", RoutingStrategy.Bubble, typeof(DockingWindowsDragOverEventHandler), typeof(DockSite));

        /// <summary>Raised before docking windows of the site close.</summary>
        public event DockingWindowsEventHandler WindowsClosing
        {
            add { AddHandler(WindowsClosingEvent, value); }
            remove { RemoveHandler(WindowsClosingEvent, value); }
        }

        /// <summary>Raised before the dock site's context menu opens.</summary>
        public event DockingMenuEventHandler MenuOpening
        {
            add { AddHandler(MenuOpeningEvent, value); }
            remove { RemoveHandler(MenuOpeningEvent, value); }
        }

        /// <summary>Raised while docking windows are dragged over a target of the site.</summary>
        public event DockingWindowsDragOverEventHandler WindowsDragOver
        {
            add { AddHandler(WindowsDragOverEvent, value); }
            remove { RemoveHandler(WindowsDragOverEvent, value); }
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            if (ContextMenu != null)
            {
                RaiseEvent(new DockingMenuEventArgs(MenuOpeningEvent, ContextMenu));
            }
        }
    }
}
