using System;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The facility whose permissions govern a project (the management integration's attachment and
    /// check-out rights, part 153, ask the user's privilege there).
    /// </summary>
    public partial class ProjectManagerBC
    {
        /// <summary>
        /// The project's facility in permissionFacilityId; null where there is no project or it has no
        /// facility.
        /// </summary>
        public void GetPermission(Project project, out Guid? permissionFacilityId)
        {
            permissionFacilityId = project == null || project.FacilityId == Guid.Empty ? null : project.FacilityId;
        }
    }
}
