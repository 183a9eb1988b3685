using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.DataAccess.Scheduling;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The servicing periods' contract, as the projects shell (part 182) registers it and the
    /// scheduling screens (part 183) are handed it.
    /// </summary>
    public interface IServicingPeriodManagerBC
    {
        /// <summary>The facility's servicing periods on the calendar between the dates.</summary>
        IList<ServicingPeriod> GetServicingPeriodsForTimePeriod(Guid facilityId, Guid calendarId, DateTime startDate, DateTime endDate);
    }

    /// <summary>
    /// The manager controller of work stations' servicing periods.
    /// </summary>
    public class ServicingPeriodManagerBC : RootEntityManagerBC<ServicingPeriod, ServicingPeriodManagerBC>, IServicingPeriodManagerBC
    {
        protected override bool Realize(ServicingPeriod entity)
        {
            return true;
        }

        /// <summary>The facility's servicing periods on the calendar between the dates (none where there are none).</summary>
        public IList<ServicingPeriod> GetServicingPeriodsForTimePeriod(Guid facilityId, Guid calendarId, DateTime startDate, DateTime endDate)
        {
            return ((ServicingPeriodDAC)DAC).GetServicingPeriodsForTimePeriod(facilityId, calendarId, startDate, endDate);
        }
    }
}
