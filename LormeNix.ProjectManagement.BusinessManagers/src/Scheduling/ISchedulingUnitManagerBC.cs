using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.DataAccess.Scheduling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The contract of <see cref="SchedulingUnitManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface ISchedulingUnitManagerBC
    {
        /// <summary>
        /// A structure group's scheduling units after it was made or filled, under the facility
        /// where its parent is made.
        /// </summary>
        IEnumerable<BrokenRule> RemoveCreateAndUpdateSchedulingUnits(StructureGroup group, BaseEntity parent);
    }
}
