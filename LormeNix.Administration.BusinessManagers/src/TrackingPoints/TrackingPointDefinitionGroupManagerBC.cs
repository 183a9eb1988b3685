using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The stored groups of the business level.
        /// </summary>
        public IEnumerable<TrackingPointDefinitionGroup> GetGroupsForBusinessLevel(BusinessObjectType level)
        {
            return GetAllItems().Cast<TrackingPointDefinitionGroup>().Where(group => group.BusinessObjectType == level).ToList();
        }

        /// <summary>
        /// Sets each definition's parents (a client-side list) from the children that the groups'
        /// definitions name: a definition's parents are the definitions that hold it as a child.
        /// </summary>
        public void RefreshTrackingPointDefinitionsParentIds(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            List<TrackingPointDefinition> definitions = AllDefinitions(groups).ToList();
            foreach (TrackingPointDefinition definition in definitions)
            {
                definition.ParentsIds.Clear();
            }
            foreach (TrackingPointDefinition parent in definitions)
            {
                foreach (TrackingPointDefinition child in parent.Children)
                {
                    foreach (TrackingPointDefinition copy in definitions.Where(definition => definition.Id == child.Id && !definition.ParentsIds.Contains(parent.Id)))
                    {
                        copy.ParentsIds.Add(parent.Id);
                    }
                }
            }
        }

        private static IEnumerable<TrackingPointDefinition> AllDefinitions(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            return groups.SelectMany(group => group.TrackingPointDefinitions.Concat(AllDefinitions(group.SubGroups)));
        }
    }
}
