/*
 * Turns structures into grid rows as dynamic ExpandoObjects, with each row's members shaped by the
 * given overview columns.
 */
namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    using LormeNix.Management.Projects.EntityFramework.Models;
    using System.Collections.Generic;
    using System.Dynamic;

    public interface IProjectOverviewRowBuilder
    {
        IEnumerable<ExpandoObject> CreateRows(IEnumerable<ProjectOverviewGridColumn> columns,
            IEnumerable<StructureModel> structures );
    }
}
