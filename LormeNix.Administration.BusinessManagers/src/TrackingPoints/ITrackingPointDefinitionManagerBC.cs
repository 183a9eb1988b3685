using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking point definitions' manager, as the tracking point screens (part 135) are handed it:
    /// lookups over the groups the screen edits (its clones) and the relationships between definitions.
    /// </summary>
    public partial interface ITrackingPointDefinitionManagerBC : IRootEntityManagerBC<TrackingPointDefinition>
    {
        TrackingPointDefinitionGroup GetTrackingPointDefinitionGroup(TrackingPointDefinition trackingPointDefinition, IEnumerable<TrackingPointDefinitionGroup> groups);

        IEnumerable<TrackingPointDefinition> GetTrackingPointDefinitionsForLevel(BusinessObjectType level);

        IEnumerable<BrokenRule> CheckTrackingPointDefinitionInUse(TrackingPointDefinition trackingPointDefinition);

        TrackingPointDefinition CreateTrackingPointDefinition(TrackingPointDefinitionGroup group);

        bool AddParentChildRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition parent, TrackingPointDefinition child);

        void RemoveParentChildRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition parent, TrackingPointDefinition child);

        void AddPredecessorRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointFacility trackingPointFacility, TrackingPointDefinition predecessor);

        void RemovePredecessorRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition successor, TrackingPointDefinition predecessor);

        bool AddDependentRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointFacility trackingPointFacility, TrackingPointDefinition independent);

        void AddParentTrackingPointDetailsWithConfigurationIds(Guid parentTrackingPointDefinitionId, Guid childTrackingPointDefinitionId, BusinessObjectType parentObjectType);

        void SynchronizeRelatedTrackingPointDefinitionsAtDifferentLevels(IEnumerable<TrackingPointDefinitionGroup> groups, bool isTrackingPointMoved);

        void RemoveParentTrackingPointDetailsWithConfigurationIds(Guid parentTrackingPointDefinitionId, Guid childTrackingPointDefinitionId);

        IEnumerable<BusinessObjectType> GetValidParentsFilteredForDisplay(BusinessObjectType level, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures);

        IEnumerable<BusinessObjectType> GetValidChildrenFilteredForDisplay(BusinessObjectType level, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures);
    }
}
