namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
    using System.Collections.Generic;

    /// <summary>
    /// Turns tracking point configurations into overview columns.
    /// </summary>
    public interface IProjectOverviewColumnBuilder
    {
        /// <summary>
        /// Create a list of ProjectOverviewGridColumn based on a list of ConfigureTrackingPointModel
        /// </summary>
        IEnumerable<ProjectOverviewGridColumn> CreateColumns(
            IEnumerable<ConfigureTrackingPointModel> configurations);
    }
}
