using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The manager controller of tracking point definition groups. The editing calls work on the
    /// root groups a screen edits (copies of the stored ones, every level) and on the screen's copies
    /// of the facilities; nothing is stored until <see cref="SaveDefinitionChanges"/>.
    /// </summary>
    public class TrackingPointDefinitionGroupManagerBC : RootEntityManagerBC<TrackingPointDefinitionGroup, TrackingPointDefinitionGroupManagerBC>, ITrackingPointDefinitionGroupManagerBC
    {
        private const string PreDefinedGroupCanNotBeDeleted = "TrackingPointDefinition_Group_PreDefined_Can_Not_Be_Deleted";
        private const string GroupWithTrackingPointsCanNotBeDeleted = "TrackingPointDefinition_Group_Has_Tracking_Points";
        private const string PreDefinedTrackingPointCanNotBeDeleted = "TrackingPointDefinition_PreDefined_Can_Not_Be_Deleted";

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

        /// <summary>
        /// The root groups of the business level (a subgroup's parent is stored in the same table).
        /// </summary>
        public IEnumerable<TrackingPointDefinitionGroup> GetParentGroupsForBusinessLevel(BusinessObjectType level)
        {
            return GetGroupsForBusinessLevel(level).Where(group => group.ParentId == null).ToList();
        }

        /// <summary>
        /// The group and the same group at the other group levels (client project, structure,
        /// package, unit, Outlailer): the edited groups of those levels that carry its name, under a
        /// parent of the same name (or at the root where it is a root group). A group at any other
        /// level is related to itself only.
        /// </summary>
        public List<TrackingPointDefinitionGroup> GetRelatedGroups(List<TrackingPointDefinitionGroup> groups, TrackingPointDefinitionGroup group)
        {
            var related = new List<TrackingPointDefinitionGroup> { group };
            if (!TrackingPointDefinitionGroupBC.IsGroupTrackingPointGroup(group))
            {
                return related;
            }

            string parentName = ParentName(groups, group);
            related.AddRange(AllGroups(groups).Where(candidate => candidate != group
                && candidate.Id != group.Id
                && candidate.BusinessObjectType != group.BusinessObjectType
                && TrackingPointDefinitionGroupBC.IsGroupTrackingPointGroup(candidate)
                && candidate.Name == group.Name
                && ParentName(groups, candidate) == parentName));
            return related;
        }

        /// <summary>
        /// A new root group joins the edited groups.
        /// </summary>
        public void CreateTrackingPointDefinitionGroup(TrackingPointDefinitionGroup group, List<TrackingPointDefinitionGroup> groups)
        {
            group.Parent = null;
            if (!groups.Contains(group))
            {
                groups.Add(group);
            }
        }

        /// <summary>
        /// A new subgroup goes into the parent (the edited copy of it) at the index (its end where
        /// the index is past it), at the parent's level.
        /// </summary>
        public void CreateTrackingPointDefinitionSubGroup(TrackingPointDefinitionGroup subGroup, TrackingPointDefinitionGroup parentGroup, List<TrackingPointDefinitionGroup> groups, int index)
        {
            TrackingPointDefinitionGroup parent = AllGroups(groups).FirstOrDefault(group => group.Id == parentGroup.Id) ?? parentGroup;
            subGroup.BusinessObjectType = parent.BusinessObjectType;
            subGroup.Parent = parent;
            parent.SubGroups.Insert(Math.Max(0, Math.Min(index, parent.SubGroups.Count)), subGroup);
        }

        /// <summary>
        /// Takes the root group out of the edited groups; refused (and nothing changed) where it or
        /// a subgroup is predefined or still holds tracking points.
        /// </summary>
        public IList<BrokenRule> DeleteTrackingPointDefinitionGroup(List<TrackingPointDefinitionGroup> groups, TrackingPointDefinitionGroup group)
        {
            List<BrokenRule> brokenRules = ValidateGroupForRemoval(group);
            if (brokenRules.Count == 0)
            {
                groups.RemoveAll(candidate => candidate.Id == group.Id);
            }
            return brokenRules;
        }

        /// <summary>
        /// Takes the subgroup out of its parent, with the same refusals as a root group.
        /// </summary>
        public IList<BrokenRule> DeleteTrackingPointDefinitionSubGroup(List<TrackingPointDefinitionGroup> groups, TrackingPointDefinitionGroup parentGroup, TrackingPointDefinitionGroup group)
        {
            List<BrokenRule> brokenRules = ValidateGroupForRemoval(group);
            if (brokenRules.Count == 0)
            {
                TrackingPointDefinitionGroup parent = AllGroups(groups).FirstOrDefault(candidate => candidate.Id == parentGroup.Id) ?? parentGroup;
                foreach (TrackingPointDefinitionGroup subGroup in parent.SubGroups.Where(candidate => candidate.Id == group.Id).ToList())
                {
                    parent.SubGroups.Remove(subGroup);
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Puts the new definition into the group (the edited copy) at the index, and gives every
        /// facility a setting for it: switched on in the facility being edited (the organization),
        /// off in the others, on the work day schedule given.
        /// </summary>
        public void InsertTrackingPointDefinition(List<TrackingPointDefinitionGroup> groups, TrackingPointDefinitionGroup group, TrackingPointDefinition trackingPointDefinition, int index, IEnumerable<Facility> facilities, Guid organizationId, Guid workDayScheduleId)
        {
            TrackingPointDefinitionGroup target = AllGroups(groups).FirstOrDefault(candidate => candidate.Id == group.Id) ?? group;
            trackingPointDefinition.TrackingPointDefinitionGroupId = target.Id;
            target.TrackingPointDefinitions.Insert(Math.Max(0, Math.Min(index, target.TrackingPointDefinitions.Count)), trackingPointDefinition);
            foreach (Facility facility in facilities)
            {
                if (!facility.TrackingPointFacilities.Any(setting => setting.TrackingPointDefinitionId == trackingPointDefinition.Id))
                {
                    facility.TrackingPointFacilitiesCollection.Add(TrackingPointFacilityBC.CreateTrackingPointFacility(facility, trackingPointDefinition, facility.Id == organizationId, workDayScheduleId));
                }
            }
        }

        /// <summary>
        /// Takes the definition out of its group, out of every other definition's children,
        /// parents, predecessors, advanced rules and exceptions, and takes its setting out of every
        /// facility. A predefined definition is refused. The organization is the facility being
        /// edited, whose setting goes with the others.
        /// </summary>
        public IList<BrokenRule> DeleteTrackingPointDefinition(List<TrackingPointDefinitionGroup> groups, TrackingPointDefinitionGroup group, TrackingPointDefinition trackingPointDefinition, IEnumerable<Facility> facilities, Guid organizationId)
        {
            var brokenRules = new List<BrokenRule>();
            if (trackingPointDefinition.IsPreDefined)
            {
                brokenRules.Add(new BrokenRule(PreDefinedTrackingPointCanNotBeDeleted));
                return brokenRules;
            }

            Guid id = trackingPointDefinition.Id;
            TrackingPointDefinitionGroup owner = group != null ? AllGroups(groups).FirstOrDefault(candidate => candidate.Id == group.Id) ?? group : null;
            foreach (TrackingPointDefinitionGroup holder in owner != null ? new[] { owner } : AllGroups(groups))
            {
                foreach (TrackingPointDefinition definition in holder.TrackingPointDefinitions.Where(definition => definition.Id == id).ToList())
                {
                    holder.TrackingPointDefinitions.Remove(definition);
                }
            }

            foreach (TrackingPointDefinition definition in AllDefinitions(groups))
            {
                RemoveById(definition.Children, id);
                RemoveById(definition.PredecessorTrackingPointDefinitions, id);
                RemoveById(definition.IndependentTrackingPointDefinitions, id);
                RemoveById(definition.ExceptionalTrackingPointDefinitions, id);
                definition.ParentsIds.Remove(id);
            }

            foreach (Facility facility in facilities.OrderBy(facility => facility.Id == organizationId ? 0 : 1))
            {
                foreach (TrackingPointFacility setting in facility.TrackingPointFacilities.Where(setting => setting.TrackingPointDefinitionId == id).ToList())
                {
                    facility.TrackingPointFacilitiesCollection.Remove(setting);
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Moves the definition from its group into the next group (up: to the end of the group
        /// above; down: to the start of the group below), at the next group's level: the list
        /// orders of the target's definitions are numbered again in their order.
        /// </summary>
        public void ChangeGroupForTrackingPointDefinition(List<TrackingPointDefinitionGroup> groups, TrackingPointDefinitionGroup currentGroup, TrackingPointDefinitionGroup nextGroup, TrackingPointDefinition trackingPointDefinition, bool moveUp)
        {
            if (nextGroup == null)
            {
                return;
            }

            TrackingPointDefinitionGroup source = AllGroups(groups).FirstOrDefault(group => group.Id == currentGroup.Id) ?? currentGroup;
            TrackingPointDefinitionGroup target = AllGroups(groups).FirstOrDefault(group => group.Id == nextGroup.Id) ?? nextGroup;
            TrackingPointDefinition moved = source.TrackingPointDefinitions.FirstOrDefault(definition => definition.Id == trackingPointDefinition.Id) ?? trackingPointDefinition;
            source.TrackingPointDefinitions.Remove(moved);
            moved.TrackingPointDefinitionGroupId = target.Id;
            if (moveUp)
            {
                target.TrackingPointDefinitions.Add(moved);
            }
            else
            {
                target.TrackingPointDefinitions.Insert(0, moved);
            }

            byte order = 0;
            foreach (TrackingPointDefinition definition in target.TrackingPointDefinitions)
            {
                definition.ListOrder = order++;
            }
        }

        /// <summary>
        /// Stores the edited groups against the stored ones, in one transaction: new root groups are
        /// inserted and the others updated (with their subgroups and definitions), the definitions'
        /// children and parents are written, the facilities' tracking point settings are updated,
        /// then the stored root groups no longer edited are deleted. The broken rules of every step
        /// come back together; a step's rules stop the ones after it.
        /// </summary>
        public ResultInfo SaveDefinitionChanges(IEnumerable<Facility> facilities, List<TrackingPointDefinitionGroup> groups, Guid organizationId)
        {
            var brokenRules = new List<BrokenRule>();
            TransactionManager.DefaultInstance.ExecuteWithTransaction(() =>
            {
                List<TrackingPointDefinitionGroup> stored = GetAllItems().Where(group => group.ParentId == null).ToList();
                foreach (TrackingPointDefinitionGroup group in groups)
                {
                    brokenRules.AddRange(stored.Any(storedGroup => storedGroup.Id == group.Id) ? Update(group) : Insert(group));
                }
                if (brokenRules.Count > 0)
                {
                    return;
                }

                var definitionManager = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();
                foreach (TrackingPointDefinition definition in AllDefinitions(groups))
                {
                    definitionManager.SaveChildrenAndParents(definition);
                }

                var facilityManager = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
                foreach (Facility facility in facilities.OrderBy(facility => facility.Id == organizationId ? 0 : 1))
                {
                    brokenRules.AddRange(facilityManager.Update(facility));
                }
                if (brokenRules.Count > 0)
                {
                    return;
                }

                foreach (TrackingPointDefinitionGroup storedGroup in stored.Where(storedGroup => !groups.Any(group => group.Id == storedGroup.Id)))
                {
                    brokenRules.AddRange(Delete(storedGroup));
                }
            });
            return new ResultInfo(brokenRules);
        }

        private static List<BrokenRule> ValidateGroupForRemoval(TrackingPointDefinitionGroup group)
        {
            var brokenRules = new List<BrokenRule>();
            IEnumerable<TrackingPointDefinitionGroup> branch = AllGroups(new[] { group });
            if (branch.Any(candidate => candidate.IsPreDefined))
            {
                brokenRules.Add(new BrokenRule(PreDefinedGroupCanNotBeDeleted));
            }
            else if (branch.Any(candidate => candidate.TrackingPointDefinitions.Count > 0))
            {
                brokenRules.Add(new BrokenRule(GroupWithTrackingPointsCanNotBeDeleted));
            }
            return brokenRules;
        }

        private static void RemoveById(IList<TrackingPointDefinition> definitions, Guid id)
        {
            foreach (TrackingPointDefinition definition in definitions.Where(definition => definition.Id == id).ToList())
            {
                definitions.Remove(definition);
            }
        }

        /// <summary>
        /// The name of the group's parent among the groups (null for a root group).
        /// </summary>
        private static string ParentName(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinitionGroup group)
        {
            if (group.ParentId == null)
            {
                return null;
            }
            return (group.Parent ?? AllGroups(groups).FirstOrDefault(candidate => candidate.Id == group.ParentId))?.Name;
        }

        /// <summary>
        /// The groups and their subgroups at any depth.
        /// </summary>
        private static IEnumerable<TrackingPointDefinitionGroup> AllGroups(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            return groups.SelectMany(group => new[] { group }.Concat(AllGroups(group.SubGroups)));
        }

        private static IEnumerable<TrackingPointDefinition> AllDefinitions(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            return groups.SelectMany(group => group.TrackingPointDefinitions.Concat(AllDefinitions(group.SubGroups)));
        }
    }
}
