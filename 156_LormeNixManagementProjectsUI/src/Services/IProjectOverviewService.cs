/*
 * Builds the project overview grid. Columns come first, and rows are then generated as
 * ExpandoObjects for those columns. A selected row dictionary can be found among the rows and
 * pushed back as the selected entity.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Management.Projects.UI.Shell.Navigation;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;

    public interface IProjectOverviewService : IBaseProjectService
    {
        event EventHandler ServiceReloaded;

        IEnumerable<ProjectOverviewGridColumn> GetGridColumns();

        IEnumerable<ExpandoObject> GetGridRows(IEnumerable<ProjectOverviewGridColumn> columns);

        IDictionary<string, object> GetSelectedRow(IEnumerable<IDictionary<string, object>> rows);

        void ChangeSelectedEntity(IDictionary<string, object> selectedRow);
    }
}
