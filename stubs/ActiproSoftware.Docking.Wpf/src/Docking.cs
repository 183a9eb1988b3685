// Stand-in for ActiproSoftware.Docking.Wpf: the dock site that reports its primary document, docking
// windows, and the tabbed control whose layout animation can be switched off.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public partial class DockingWindow : ContentControl
    {
        /// <summary>The text of the window's title bar and tab.</summary>
        public string Title { get; set; }
    }

    public class DockingWindowEventArgs : RoutedEventArgs
    {
        public DockingWindowEventArgs(RoutedEvent routedEvent, DockingWindow window) : base(routedEvent)
        {
            Window = window;
        }

        public DockingWindow Window { get; }
    }

    public delegate void DockingWindowEventHandler(object sender, DockingWindowEventArgs e);

    public partial class DockSite : ContentControl
    {
        public static readonly DependencyProperty PrimaryDocumentProperty =
            DependencyProperty.Register("PrimaryDocument", typeof(DockingWindow), typeof(DockSite), new PropertyMetadata(null, OnPrimaryDocumentChanged));

        public static readonly RoutedEvent PrimaryDocumentChangedEvent =
            EventManager.RegisterRoutedEvent("PrimaryDocumentChanged", RoutingStrategy.Bubble, typeof(DockingWindowEventHandler), typeof(DockSite));

        public DockingWindow PrimaryDocument
        {
            get { return (DockingWindow)GetValue(PrimaryDocumentProperty); }
            set { SetValue(PrimaryDocumentProperty, value); }
        }

        public event DockingWindowEventHandler PrimaryDocumentChanged
        {
            add { AddHandler(PrimaryDocumentChangedEvent, value); }
            remove { RemoveHandler(PrimaryDocumentChangedEvent, value); }
        }

        private static void OnPrimaryDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockSite)d).RaiseEvent(new DockingWindowEventArgs(PrimaryDocumentChangedEvent, (DockingWindow)e.NewValue));
        }
    }

    public class AdvancedTabControl : TabControl
    {
        public bool IsLayoutAnimationEnabled { get; set; } = true;
    }
}
