// Stand-in for more of ActiproSoftware.Docking.Wpf, as the report view models (part 081) use it:
// tool windows that open, close and activate, and the dock site's events as its windows open and
// close.
using System.Collections.Specialized;
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public partial class ToolWindow
    {
        /// <summary>Whether the window is open (shown in its dock site).</summary>
        public bool IsOpen { get; private set; }

        public void Open()
        {
            if (IsOpen) return;
            IsOpen = true;
            Visibility = Visibility.Visible;
            DockSite?.RaiseEvent(new DockingWindowsEventArgs(DockSite.WindowsOpenedEvent, new DockingWindow[] { this }));
        }

        public void Close()
        {
            if (!IsOpen) return;
            IsOpen = false;
            Visibility = Visibility.Collapsed;
            DockSite?.RaiseEvent(new DockingWindowsEventArgs(DockSite.WindowsClosedEvent, new DockingWindow[] { this }));
        }

        /// <summary>Opens the window where it is closed and makes it the active one, focusing it if asked.</summary>
        public void Activate(bool focus = true)
        {
            Open();
            if (focus) Focus();
        }
    }

    public partial class DockSite
    {
        public static readonly RoutedEvent WindowsOpenedEvent =
            EventManager.RegisterRoutedEvent("WindowsOpened", RoutingStrategy.Bubble, typeof(DockingWindowsEventHandler), typeof(DockSite));

        public static readonly RoutedEvent WindowsClosedEvent =
            EventManager.RegisterRoutedEvent("WindowsClosed", RoutingStrategy.Bubble, typeof(DockingWindowsEventHandler), typeof(DockSite));

        public DockSite()
        {
            ToolWindows.CollectionChanged += OnToolWindowsChanged;
            DocumentWindows.CollectionChanged += OnDocumentWindowsChanged;
        }

        /// <summary>Raised after docking windows of the site open.</summary>
        public event DockingWindowsEventHandler WindowsOpened
        {
            add { AddHandler(WindowsOpenedEvent, value); }
            remove { RemoveHandler(WindowsOpenedEvent, value); }
        }

        /// <summary>Raised after docking windows of the site close.</summary>
        public event DockingWindowsEventHandler WindowsClosed
        {
            add { AddHandler(WindowsClosedEvent, value); }
            remove { RemoveHandler(WindowsClosedEvent, value); }
        }

        private void OnToolWindowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null) foreach (ToolWindow window in e.NewItems) window.DockSite = this;
            if (e.OldItems != null) foreach (ToolWindow window in e.OldItems) if (window.DockSite == this) window.DockSite = null;
        }
    }
}
