using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The manager controller of tracking point definition groups.
    /// </summary>
    public class TrackingPointDefinitionGroupManagerBC : RootEntityManagerBC<TrackingPointDefinitionGroup, TrackingPointDefinitionGroupManagerBC>
    {
        protected override bool Realize(TrackingPointDefinitionGroup entity)
        {
            return true;
        }
    }
}
