// Stand-in for more of DevExpress.Xpf.Grid's table view (DevExpress.Xpf.Grid.v22.1), as the simple
// projects shell's production group grids (part 156) set it up: the view's header, whether the
// column chooser shows, its template kind, vertical scroll bar, best fit and selection rectangle
// switches, and the column under a hit (the GridColumn value attached to the hit element or the
// nearest element above it).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
    public enum UseLightweightTemplates
    {
        None,
        Row,
        Cell,
        All,
    }

    public partial class TableView
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(TableView), new PropertyMetadata(null));

        /// <summary>The view's caption (the production group grids hold their group's reference in it).</summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool IsColumnChooserVisible { get; set; }

        public UseLightweightTemplates? UseLightweightTemplates { get; set; }

        public ScrollBarVisibility VerticalScrollbarVisibility { get; set; } = ScrollBarVisibility.Auto;

        /// <summary>Whether the user may size a column to its content.</summary>
        public bool AllowBestFit { get; set; } = true;

        public bool ShowSelectionRectangle { get; set; }
    }

    public partial class TableViewHitInfo
    {
        /// <summary>The column whose header or cell was hit (null where none is attached).</summary>
        public ColumnBase Column
        {
            get
            {
                for (DependencyObject element = Element; element != null; element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element))
                {
                    var column = BaseGridHeader.GetGridColumn(element);
                    if (column != null)
                    {
                        return column;
                    }
                }

                return null;
            }
        }
    }
}
