// Stand-in for more of ActiproSoftware.Shared.Wpf, as the materials screens (part 067) use it: a
// routed event that its handlers may cancel, the popup button's PopupOpening (cancelled, the popup
// stays shut) and the data context of its popup menu, and the filter contract that data filters
// implement.
using System.Windows;

namespace ActiproSoftware.Windows
{
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs()
        {
        }

        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }
    }

    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);
}

namespace ActiproSoftware.Windows.Controls
{
    public partial class PopupButton
    {
        public static readonly DependencyProperty PopupMenuDataContextProperty =
            DependencyProperty.Register("PopupMenuDataContext", typeof(object), typeof(PopupButton));

        /// <summary>The data context of the popup's menu (in a grid cell, the cell's data).</summary>
        public object PopupMenuDataContext
        {
            get { return GetValue(PopupMenuDataContextProperty); }
            set { SetValue(PopupMenuDataContextProperty, value); }
        }

        /// <summary>Raised before the popup opens; a handler that cancels keeps it shut.</summary>
        public event CancelRoutedEventHandler PopupOpening;

        private bool RaisePopupOpening()
        {
            var args = new CancelRoutedEventArgs();
            PopupOpening?.Invoke(this, args);
            return !args.Cancel;
        }
    }
}

namespace ActiproSoftware.Windows.Data.Filtering
{
    /// <summary>A filter that a data control asks, item by item, whether to show the item.</summary>
    public interface IDataFilter
    {
        DataFilterResult Filter(object item, object context);
    }
}

namespace ActiproSoftware.ComponentModel
{
    /// <summary>The materials screens' property rows (part 067) import this namespace and call none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}
