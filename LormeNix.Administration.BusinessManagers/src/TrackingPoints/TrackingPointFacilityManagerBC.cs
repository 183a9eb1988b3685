using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The manager controller of tracking points' facility settings.
    /// </summary>
    public class TrackingPointFacilityManagerBC : ChildEntityManagerBC<TrackingPointFacility, TrackingPointFacilityManagerBC>
    {
        protected override bool Realize(TrackingPointFacility entity)
        {
            return true;
        }
    }
}
