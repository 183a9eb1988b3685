// Stand-in for more of ActiproSoftware.Docking.Wpf: how a dock site shows its documents (tabbed or
// standard MDI), and the event it raises as a floating window of a dock host opens.
using System;
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public enum MdiKind
    {
        Tabbed,
        Standard,
    }

    public class FloatingWindowOpeningEventArgs : EventArgs
    {
        public FloatingWindowOpeningEventArgs(DockHost dockHost)
        {
            DockHost = dockHost;
        }

        /// <summary>The dock host that the opening floating window holds.</summary>
        public DockHost DockHost { get; }
    }

    public partial class DockSite
    {
        public static readonly DependencyProperty MdiKindProperty =
            DependencyProperty.Register("MdiKind", typeof(MdiKind), typeof(DockSite), new PropertyMetadata(MdiKind.Tabbed));

        public MdiKind MdiKind
        {
            get { return (MdiKind)GetValue(MdiKindProperty); }
            set { SetValue(MdiKindProperty, value); }
        }

        public event EventHandler<FloatingWindowOpeningEventArgs> FloatingWindowOpening;

        /// <summary>Raised as a floating window that holds <paramref name="dockHost"/> opens.</summary>
        protected internal virtual void OnFloatingWindowOpening(DockHost dockHost)
        {
            FloatingWindowOpening?.Invoke(this, new FloatingWindowOpeningEventArgs(dockHost));
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking.Primitives
{
    internal static class ImportedNamespace { }
}
