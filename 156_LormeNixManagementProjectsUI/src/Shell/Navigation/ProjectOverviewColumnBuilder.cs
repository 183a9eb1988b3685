/*
 * Builds the column list for the project overview grid. Four fixed columns from a static
 * field-to-header map come first, followed by one column per tracking point configuration in
 * enumeration order. Every column is read-only, though AllowEditing is True.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Management.Common.UI.Properties;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    public class ProjectOverviewColumnBuilder : IProjectOverviewColumnBuilder
    {
        public IEnumerable<ProjectOverviewGridColumn> CreateColumns(IEnumerable<ConfigureTrackingPointModel>? configurations)
        {
            if (configurations == null)
            {
                // A null configuration list is rejected, while an empty list yields only the fixed
                // columns.
                throw new System.ArgumentNullException();
            }

            var columns = new List<ProjectOverviewGridColumn>(CreateStaticColumns());
            columns.AddRange(CreateTrackingPointColumns(configurations));

            return columns;
        }

        private IEnumerable<ProjectOverviewGridColumn> CreateTrackingPointColumns(IEnumerable<ConfigureTrackingPointModel> configurations)
        {
            // The tracking point name with spaces removed serves as both Name and FieldName, so
            // "Design Start" binds to the field "DesignStart". Two names that differ only in
            // spaces map to the same field. Setting IsTrackingPointColumn also assigns the cell
            // template selector.
            return configurations.Select(config => new ProjectOverviewGridColumn
            {
                AllowEditing = DevExpress.Utils.DefaultBoolean.True,
                IsTrackingPointColumn = true,
                Header = config.Name,
                Name = config.Name.Replace(" ", string.Empty),
                FieldName = config.Name.Replace(" ", string.Empty),
                ReadOnly = true
            });
        }

        private IEnumerable<ProjectOverviewGridColumn> CreateStaticColumns()
        {
            return _constantColumnFields.Select((name) => new ProjectOverviewGridColumn
            {
                AllowEditing = DevExpress.Utils.DefaultBoolean.True,
                Header = name.Value,
                Name = name.Key,
                FieldName = name.Key,
                ReadOnly = true
            });
        }

        /// <summary>
        /// Keys are the bound field names, used as both Name and FieldName; values are the
        /// localized header texts from resources.
        /// </summary>
        private static readonly Dictionary<string, string> _constantColumnFields = new Dictionary<string, string>
        {
            { "TransactionName", LormeNix.Management.Common.UI.Properties.Resources.ProjectOverview_JobName },
            { "JobNumber", LormeNix.Management.Common.UI.Properties.Resources.ProjectOverview_JobNumber },
            { "StructureName", LormeNix.Management.Common.UI.Properties.Resources.ProjectOverview_StructureName },
            { "ListName", LormeNix.Management.Common.UI.Properties.Resources.ProjectOverview_Category }
        };
    }
}
