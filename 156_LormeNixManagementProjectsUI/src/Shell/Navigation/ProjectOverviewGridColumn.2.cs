using DevExpress.Xpf.Grid;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    /// <summary>
    /// Provides a subclass of DevExpress' GridColumn with additional properties
    /// required for the proper rendering of our project overview grid.
    /// </summary>
    public class ProjectOverviewGridColumn : GridColumn
    {
        /// <summary>
        /// Gets or sets whether or not this column is tracking a tracking point.
        /// </summary>
        public bool IsTrackingPointColumn { get; set; }
    }
}
