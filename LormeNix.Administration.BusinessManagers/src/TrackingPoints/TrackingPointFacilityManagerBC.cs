using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// A delivery group's tracking points come in pairs across its two levels: where the facility
        /// row's definition is at the project delivery group level, the rows of the same facility
        /// whose definitions are its children at the structure delivery group level take its active
        /// state; where it is at the structure delivery group level, the rows of its parents at the
        /// project delivery group level do.
        /// </summary>
        public void SetParentChildDeliveryGroupState(TrackingPointFacility trackingPointFacility, IEnumerable<TrackingPointFacility> trackingPointFacilities)
        {
            TrackingPointDefinition definition = trackingPointFacility.TrackingPointDefinition;
            if (definition == null)
            {
                return;
            }

            Dictionary<System.Guid, BusinessObjectType> levels = ManagerBCMapper.Instance
                .GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>()
                .GetAllItems().ToDictionary(group => group.Id, group => group.BusinessObjectType);
            BusinessObjectType level = LevelOf(definition, levels);
            foreach (TrackingPointFacility other in trackingPointFacilities.Where(other => other != trackingPointFacility
                && other.FacilityId == trackingPointFacility.FacilityId && other.TrackingPointDefinition != null))
            {
                TrackingPointDefinition otherDefinition = other.TrackingPointDefinition;
                BusinessObjectType otherLevel = LevelOf(otherDefinition, levels);
                bool isChild = level == BusinessObjectType.ProjectDeliveryGroup && otherLevel == BusinessObjectType.StructureDeliveryGroup
                    && definition.Children.Any(child => child.Id == otherDefinition.Id);
                bool isParent = level == BusinessObjectType.StructureDeliveryGroup && otherLevel == BusinessObjectType.ProjectDeliveryGroup
                    && (definition.ParentsIds.Contains(otherDefinition.Id) || otherDefinition.Children.Any(child => child.Id == definition.Id));
                if (isChild || isParent)
                {
                    other.IsActive = trackingPointFacility.IsActive;
                }
            }
        }

        private static BusinessObjectType LevelOf(TrackingPointDefinition definition, Dictionary<System.Guid, BusinessObjectType> levels)
        {
            return levels.TryGetValue(definition.TrackingPointDefinitionGroupId, out BusinessObjectType level) ? level : BusinessObjectType.None;
        }
    }
}
