/*
 * Child-entity business component for calendar tracking points, relying wholly on base behaviour.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.Administration.BusinessEntities.Scheduling;

namespace LormeNix.Administration.BusinessLogic.Scheduling
{
    public class CalendarTrackingPointBC : ChildEntityBC<CalendarTrackingPoint> { }
}
