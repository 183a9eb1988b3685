// Stand-in for more of DevExpress.Xpf.Grid's data control and views (DevExpress.Xpf.Grid.v22.1), as the
// management report provider's list windows (part 044) set it up: whether the row indicator (the
// column of row markers left of the rows) and the column headers show, whether a copy to the
// clipboard takes the column headers, and the table view's vertical lines and horizontal scrolling
// virtualization switches.
namespace DevExpress.Xpf.Grid
{
    /// <summary>What a copy of grid rows to the clipboard takes besides the cells.</summary>
    public enum ClipboardCopyMode
    {
        Default,
        IncludeColumnHeader,
    }

    public abstract partial class DataControlBase
    {
        /// <summary>Whether a copy to the clipboard takes the column headers.</summary>
        public ClipboardCopyMode ClipboardCopyMode { get; set; }
    }

    public partial class TreeListView
    {
        /// <summary>Whether the row indicator column shows; it does by default.</summary>
        public bool ShowIndicator { get; set; } = true;

        /// <summary>Whether the column headers show; they do by default.</summary>
        public bool ShowColumnHeaders { get; set; } = true;
    }

    public partial class TableView
    {
        /// <summary>Whether lines are drawn between the columns; they are by default.</summary>
        public bool ShowVerticalLines { get; set; } = true;

        /// <summary>Whether only the columns in sight are made while scrolling sideways; on by default.</summary>
        public bool AllowHorizontalScrollingVirtualization { get; set; } = true;
    }
}
