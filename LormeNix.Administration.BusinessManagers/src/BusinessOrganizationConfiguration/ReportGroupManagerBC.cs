using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of report groups.
    /// </summary>
    public class ReportGroupManagerBC : RootEntityManagerBC<ReportGroup, ReportGroupManagerBC>
    {
        /// <summary>
        /// Each report group's id and name, read from the database.
        /// </summary>
        public IEnumerable<IdValuePair> GetReportGroupNames()
        {
            return GetAllItems().Cast<ReportGroup>().Select(group => new IdValuePair(group.Id, group.Name)).ToList();
        }

        protected override bool Realize(ReportGroup entity)
        {
            return true;
        }
    }
}
