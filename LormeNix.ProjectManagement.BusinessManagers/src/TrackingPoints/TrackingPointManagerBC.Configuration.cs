using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.DataAccess.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking point configuration screen's calls: the stored options of the parent/child
    /// relationships between tracking point definitions, and the jobs restricted by restrictor
    /// tracking points, through part 117's DAC; the definitions a facility tracks at a level.
    /// </summary>
    public partial class TrackingPointManagerBC : ITrackingPointManagerBC
    {
        /// <summary>
        /// The stored definitions of the level's groups whose setting in the facility is switched on.
        /// </summary>
        public IEnumerable<TrackingPointDefinition> GetActiveTrackingPointDefinitionsForLevel(BusinessObjectType level, Facility facility)
        {
            var activeIds = new HashSet<Guid>(facility.TrackingPointFacilities.Where(setting => setting.IsActive).Select(setting => setting.TrackingPointDefinitionId));
            return ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>()
                .GetTrackingPointDefinitionsForLevel(level)
                .Where(definition => activeIds.Contains(definition.Id))
                .ToList();
        }

        public List<TrackingPointRelationships> GetAllTrackingPointRelationshipValues()
        {
            return ((TrackingPointDAC)DAC).GetAllTrackingPointRelationships();
        }

        /// <summary>
        /// The stored options of the parent and child pair; null where the pair has none.
        /// </summary>
        public TrackingPointRelationships GetParentChildRelationshipValues(Guid parentId, Guid childId)
        {
            return ((TrackingPointDAC)DAC).GetParentChildRelationshipOptions(parentId, childId);
        }

        /// <summary>
        /// Stores the relationships' options (added, changed and removed pairs merged into the
        /// stored ones).
        /// </summary>
        public void MergeParentConfigureTrackingPoints(List<TrackingPointRelationships> parentChildRelationships)
        {
            ((TrackingPointDAC)DAC).MergeTrackingPointRelationshipOptions(parentChildRelationships);
        }

        /// <summary>
        /// Updates the jobs whose restrictor tracking points were switched on or off.
        /// </summary>
        public void ProcessJobRestrictorTrackingPointChanges(IEnumerable<Guid> restrictorTPsTurnedOn, IEnumerable<Guid> restrictorTPsTurnedOff)
        {
            ((TrackingPointDAC)DAC).ProcessJobRestrictorTrackingPointChanges(restrictorTPsTurnedOn, restrictorTPsTurnedOff);
        }
    }
}
