using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The look-ups the dashboard's grid gadgets (part 144) make of a result row's project.
    /// </summary>
    public partial class ProjectManagerBC
    {
        /// <summary>
        /// The projects of a facility: their ids read by the project BC's GetIdsByFacilityId, each
        /// project the cached one, else read from the database.
        /// </summary>
        public IEnumerable<Project> GetProjectsByFacilityId(Guid facilityId)
        {
            var ids = (KeyValuePair<Guid, long>[])TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ProjectBC.CustomFunction.GetIdsByFacilityId, typeof(Project), facilityId);

            return (ids ?? new KeyValuePair<Guid, long>[0])
                .Select(id => Lookup(id.Key) ?? Get(id.Key, id.Value))
                .Where(project => project != null)
                .ToList();
        }
    }
}
