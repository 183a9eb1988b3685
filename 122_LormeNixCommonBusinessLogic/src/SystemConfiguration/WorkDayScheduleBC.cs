using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataAccess.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using Resources = LormeNix.Common.Resources;

namespace LormeNix.Common.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// This is the business class that contains all the business rule for the entity, WorkDaySchedule
    /// </summary>
    public sealed class WorkDayScheduleBC : RootEntityBC<WorkDaySchedule>
    {
    }
}
