using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The manager controller of tracking points.
    /// </summary>
    public partial class TrackingPointManagerBC : ChildEntityManagerBC<TrackingPoint, TrackingPointManagerBC>
    {
        protected override bool Realize(TrackingPoint entity)
        {
            return true;
        }
    }
}
