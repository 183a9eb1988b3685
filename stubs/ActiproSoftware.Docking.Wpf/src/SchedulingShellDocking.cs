// Stand-in for more of ActiproSoftware.Docking.Wpf, as the scheduling shell (part 183) uses it: a window's
// title template, state (docked, auto-hidden, document) and floating flag, and the
// dock site's events raised when its windows change state (docked, auto-hidden, ...) or are moved
// to another dock host (floated or docked back).
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public partial class DockSite
    {
        public static readonly RoutedEvent WindowsStateChangedEvent =
            EventManager.RegisterRoutedEvent("WindowsStateChanged", RoutingStrategy.Bubble, typeof(DockingWindowsEventHandler), typeof(DockSite));

        public static readonly RoutedEvent WindowsDockHostChangedEvent =
            EventManager.RegisterRoutedEvent("WindowsDockHostChanged", RoutingStrategy.Bubble, typeof(DockingWindowsEventHandler), typeof(DockSite));

        /// <summary>Raised after docking windows of the site change state.</summary>
        public event DockingWindowsEventHandler WindowsStateChanged
        {
            add { AddHandler(WindowsStateChangedEvent, value); }
            remove { RemoveHandler(WindowsStateChangedEvent, value); }
        }

        /// <summary>Raised after docking windows of the site move to another dock host.</summary>
        public event DockingWindowsEventHandler WindowsDockHostChanged
        {
            add { AddHandler(WindowsDockHostChangedEvent, value); }
            remove { RemoveHandler(WindowsDockHostChangedEvent, value); }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking
{
    public partial class DockingWindow
    {
        public static readonly DependencyProperty TitleTemplateProperty =
            DependencyProperty.Register("TitleTemplate", typeof(DataTemplate), typeof(DockingWindow));

        /// <summary>The template of the window's title bar; the title text where none is set.</summary>
        public DataTemplate TitleTemplate
        {
            get { return (DataTemplate)GetValue(TitleTemplateProperty); }
            set { SetValue(TitleTemplateProperty, value); }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>Where a docking window stands: docked in its dock site, auto-hidden at its edge, or a document.</summary>
    public enum DockingWindowState
    {
        Docked,
        AutoHide,
        Document
    }

    public partial class DockingWindow
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(DockingWindowState), typeof(DockingWindow), new PropertyMetadata(DockingWindowState.Docked, OnStateChanged));

        public static readonly DependencyProperty IsFloatingProperty =
            DependencyProperty.Register("IsFloating", typeof(bool), typeof(DockingWindow), new PropertyMetadata(false, OnIsFloatingChanged));

        /// <summary>The window's state; a change raises the dock site's WindowsStateChanged.</summary>
        public DockingWindowState State
        {
            get { return (DockingWindowState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>Whether the window floats in a window of its own; a change raises the dock site's WindowsDockHostChanged.</summary>
        public bool IsFloating
        {
            get { return (bool)GetValue(IsFloatingProperty); }
            set { SetValue(IsFloatingProperty, value); }
        }

        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (DockingWindow)d;
            window.DockSite?.RaiseEvent(new DockingWindowsEventArgs(DockSite.WindowsStateChangedEvent, new[] { window }));
        }

        private static void OnIsFloatingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (DockingWindow)d;
            window.DockSite?.RaiseEvent(new DockingWindowsEventArgs(DockSite.WindowsDockHostChangedEvent, new[] { window }));
        }
    }
}
