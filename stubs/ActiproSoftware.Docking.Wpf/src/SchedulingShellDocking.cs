// Stand-in for more of ActiproSoftware.Docking.Wpf, as the scheduling shell (part 183) uses it: the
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
