using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.DataAccess.TrackingPoints;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The manager controller of tracking point definitions. The relationship calls work on the groups
    /// the caller edits: a definition is taken as the copy those groups hold (by id), so every level
    /// that shows it sees the change.
    /// </summary>
    public partial class TrackingPointDefinitionManagerBC : RootEntityManagerBC<TrackingPointDefinition, TrackingPointDefinitionManagerBC>, ITrackingPointDefinitionManagerBC
    {
        protected override bool Realize(TrackingPointDefinition entity)
        {
            return true;
        }

        /// <summary>
        /// The group or subgroup (at any depth) whose definitions hold the definition; null where none does.
        /// </summary>
        public TrackingPointDefinitionGroup GetTrackingPointDefinitionGroup(TrackingPointDefinition trackingPointDefinition, IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            foreach (TrackingPointDefinitionGroup group in groups)
            {
                if (group.TrackingPointDefinitions.Any(definition => definition.Id == trackingPointDefinition.Id))
                {
                    return group;
                }
                TrackingPointDefinitionGroup subGroup = GetTrackingPointDefinitionGroup(trackingPointDefinition, group.SubGroups);
                if (subGroup != null)
                {
                    return subGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// The definitions of the stored groups (and their subgroups) of the business level.
        /// </summary>
        public IEnumerable<TrackingPointDefinition> GetTrackingPointDefinitionsForLevel(BusinessObjectType level)
        {
            IEnumerable<TrackingPointDefinitionGroup> groups = ManagerBCMapper.Instance
                .GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>()
                .GetAllItems().Cast<TrackingPointDefinitionGroup>()
                .Where(group => group.BusinessObjectType == level);
            return AllDefinitions(groups).ToList();
        }

        /// <summary>
        /// The rules that removing the definition breaks where it is still in use, from the database.
        /// </summary>
        public IEnumerable<BrokenRule> CheckTrackingPointDefinitionInUse(TrackingPointDefinition trackingPointDefinition)
        {
            return ((TrackingPointDefinitionDAC)DAC).CheckTrackingPointDefinitionInUse(trackingPointDefinition.Id);
        }

        /// <summary>
        /// A new definition of the group, as its business controller makes one (part 137).
        /// </summary>
        public TrackingPointDefinition CreateTrackingPointDefinition(TrackingPointDefinitionGroup group)
        {
            IRootEntityBC bc = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(TrackingPointDefinition).Name) as IRootEntityBC;
            return bc == null ? null : (TrackingPointDefinition)bc.CreateEntityByParent(group);
        }

        /// <summary>
        /// Makes the child a child of the parent. False, and nothing changed, where the parent already
        /// descends from the child (or is the child): the relationship would make a loop.
        /// </summary>
        public bool AddParentChildRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition parent, TrackingPointDefinition child)
        {
            TrackingPointDefinition parentCopy = Find(groups, parent);
            TrackingPointDefinition childCopy = Find(groups, child);
            if (Reaches(groups, childCopy, parentCopy.Id, definition => definition.Children))
            {
                return false;
            }
            if (!parentCopy.Children.Any(definition => definition.Id == childCopy.Id))
            {
                parentCopy.Children.Add(childCopy);
            }
            if (!childCopy.ParentsIds.Contains(parentCopy.Id))
            {
                childCopy.ParentsIds.Add(parentCopy.Id);
            }
            return true;
        }

        public void RemoveParentChildRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition parent, TrackingPointDefinition child)
        {
            TrackingPointDefinition parentCopy = Find(groups, parent);
            TrackingPointDefinition childCopy = Find(groups, child);
            foreach (TrackingPointDefinition definition in parentCopy.Children.Where(definition => definition.Id == childCopy.Id).ToList())
            {
                parentCopy.Children.Remove(definition);
            }
            childCopy.ParentsIds.Remove(parentCopy.Id);
        }

        /// <summary>
        /// The predecessor comes before the facility's tracking point's definition.
        /// </summary>
        public void AddPredecessorRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointFacility trackingPointFacility, TrackingPointDefinition predecessor)
        {
            TrackingPointDefinition successor = FindById(groups, trackingPointFacility.TrackingPointDefinitionId) ?? trackingPointFacility.TrackingPointDefinition;
            TrackingPointDefinition predecessorCopy = Find(groups, predecessor);
            if (!successor.PredecessorTrackingPointDefinitions.Any(definition => definition.Id == predecessorCopy.Id))
            {
                successor.PredecessorTrackingPointDefinitions.Add(predecessorCopy);
            }
        }

        public void RemovePredecessorRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition successor, TrackingPointDefinition predecessor)
        {
            TrackingPointDefinition successorCopy = Find(groups, successor);
            foreach (TrackingPointDefinition definition in successorCopy.PredecessorTrackingPointDefinitions.Where(definition => definition.Id == predecessor.Id).ToList())
            {
                successorCopy.PredecessorTrackingPointDefinitions.Remove(definition);
            }
        }

        /// <summary>
        /// The facility's tracking point's definition comes to depend on the independent one (an
        /// advanced rule). False, and nothing changed, where the independent one already depends on it
        /// (or is it): the rule would make a loop.
        /// </summary>
        public bool AddDependentRelationship(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointFacility trackingPointFacility, TrackingPointDefinition independent)
        {
            TrackingPointDefinition dependent = FindById(groups, trackingPointFacility.TrackingPointDefinitionId) ?? trackingPointFacility.TrackingPointDefinition;
            TrackingPointDefinition independentCopy = Find(groups, independent);
            if (Reaches(groups, independentCopy, dependent.Id, definition => definition.IndependentTrackingPointDefinitions))
            {
                return false;
            }
            if (!dependent.IndependentTrackingPointDefinitions.Any(definition => definition.Id == independentCopy.Id))
            {
                dependent.IndependentTrackingPointDefinitions.Add(independentCopy);
            }
            return true;
        }

        public void AddParentTrackingPointDetailsWithConfigurationIds(Guid parentTrackingPointDefinitionId, Guid childTrackingPointDefinitionId, BusinessObjectType parentObjectType)
        {
            ((TrackingPointDefinitionDAC)DAC).AddParentTrackingPointDetailsWithConfigurationIds(parentTrackingPointDefinitionId, childTrackingPointDefinitionId, parentObjectType);
        }

        public void RemoveParentTrackingPointDetailsWithConfigurationIds(Guid parentTrackingPointDefinitionId, Guid childTrackingPointDefinitionId)
        {
            ((TrackingPointDefinitionDAC)DAC).RemoveParentTrackingPointDetailsWithConfigurationIds(parentTrackingPointDefinitionId, childTrackingPointDefinitionId);
        }

        /// <summary>
        /// Makes every level see the same definitions: each link (children, predecessors, advanced
        /// rules, exceptions) of the groups' definitions is pointed at the groups' own copy of the
        /// linked definition, and each definition's parents are read again from the children that
        /// name it. Where a tracking point was moved, each definition also takes the id of the group
        /// (or subgroup) that now holds it.
        /// </summary>
        public void SynchronizeRelatedTrackingPointDefinitionsAtDifferentLevels(IEnumerable<TrackingPointDefinitionGroup> groups, bool isTrackingPointMoved)
        {
            List<TrackingPointDefinitionGroup> allGroups = AllGroups(groups).ToList();
            if (isTrackingPointMoved)
            {
                foreach (TrackingPointDefinitionGroup group in allGroups)
                {
                    foreach (TrackingPointDefinition definition in group.TrackingPointDefinitions)
                    {
                        definition.TrackingPointDefinitionGroupId = group.Id;
                    }
                }
            }

            List<TrackingPointDefinition> definitions = allGroups.SelectMany(group => group.TrackingPointDefinitions).ToList();
            foreach (TrackingPointDefinition definition in definitions)
            {
                PointAtCopies(definitions, definition.Children);
                PointAtCopies(definitions, definition.PredecessorTrackingPointDefinitions);
                PointAtCopies(definitions, definition.IndependentTrackingPointDefinitions);
                PointAtCopies(definitions, definition.ExceptionalTrackingPointDefinitions);
                definition.ParentsIds.Clear();
            }
            foreach (TrackingPointDefinition parent in definitions)
            {
                foreach (TrackingPointDefinition child in parent.Children)
                {
                    if (!child.ParentsIds.Contains(parent.Id))
                    {
                        child.ParentsIds.Add(parent.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Each tracked level with the levels that directly hold its entities: a project holds its
        /// order transactions; a transaction its structures and its project groups (delivery and
        /// production groups, invoice and supplier groups); a structure its structure groups
        /// (delivery and production groups, banding and production packs, seal groups), which a
        /// project group of the same kind holds too; the items sit in structures and in every
        /// group.
        /// </summary>
        private static readonly Dictionary<BusinessObjectType, BusinessObjectType[]> DirectParents = new Dictionary<BusinessObjectType, BusinessObjectType[]>
        {
            { BusinessObjectType.OrderTransaction, new[] { BusinessObjectType.Project } },
            { BusinessObjectType.ProjectDeliveryGroup, new[] { BusinessObjectType.OrderTransaction } },
            { BusinessObjectType.ProjectProductionGroup, new[] { BusinessObjectType.OrderTransaction } },
            { BusinessObjectType.InvoiceGroup, new[] { BusinessObjectType.OrderTransaction } },
            { BusinessObjectType.SupplierGroup, new[] { BusinessObjectType.OrderTransaction } },
            { BusinessObjectType.Structure, new[] { BusinessObjectType.OrderTransaction } },
            { BusinessObjectType.StructureDeliveryGroup, new[] { BusinessObjectType.Structure, BusinessObjectType.ProjectDeliveryGroup } },
            { BusinessObjectType.StructureProductionGroup, new[] { BusinessObjectType.Structure, BusinessObjectType.ProjectProductionGroup } },
            { BusinessObjectType.BandingPack, new[] { BusinessObjectType.Structure } },
            { BusinessObjectType.ProductionPack, new[] { BusinessObjectType.Structure } },
            { BusinessObjectType.SealGroup, new[] { BusinessObjectType.Structure } },
            {
                BusinessObjectType.Item, new[]
                {
                    BusinessObjectType.Structure, BusinessObjectType.StructureDeliveryGroup, BusinessObjectType.StructureProductionGroup,
                    BusinessObjectType.BandingPack, BusinessObjectType.ProductionPack, BusinessObjectType.SealGroup,
                    BusinessObjectType.InvoiceGroup, BusinessObjectType.SupplierGroup
                }
            },
        };

        /// <summary>
        /// The levels above the level (at any depth), the highest first.
        /// </summary>
        public static IEnumerable<BusinessObjectType> GetValidParents(BusinessObjectType level)
        {
            var parents = new List<BusinessObjectType>();
            var open = new Queue<BusinessObjectType>(new[] { level });
            while (open.Count > 0)
            {
                if (DirectParents.TryGetValue(open.Dequeue(), out BusinessObjectType[] direct))
                {
                    foreach (BusinessObjectType parent in direct.Where(parent => parent != level && !parents.Contains(parent)))
                    {
                        parents.Add(parent);
                        open.Enqueue(parent);
                    }
                }
            }
            return parents.OrderBy(Depth).ToList();
        }

        /// <summary>
        /// The levels below the level (at any depth), the highest first.
        /// </summary>
        public static IEnumerable<BusinessObjectType> GetValidChildren(BusinessObjectType level)
        {
            return DirectParents.Keys.Where(candidate => candidate != level && GetValidParents(candidate).Contains(level)).OrderBy(Depth).ToList();
        }

        /// <summary>
        /// The levels above the level that are shown: a level whose group type the features suppress
        /// is left out.
        /// </summary>
        public IEnumerable<BusinessObjectType> GetValidParentsFilteredForDisplay(BusinessObjectType level, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures)
        {
            return FilterForDisplay(GetValidParents(level), suppressibleFeatures);
        }

        /// <summary>
        /// The levels below the level that are shown: a level whose group type the features suppress
        /// is left out.
        /// </summary>
        public IEnumerable<BusinessObjectType> GetValidChildrenFilteredForDisplay(BusinessObjectType level, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures)
        {
            return FilterForDisplay(GetValidChildren(level), suppressibleFeatures);
        }

        private static IEnumerable<BusinessObjectType> FilterForDisplay(IEnumerable<BusinessObjectType> levels, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures)
        {
            if (suppressibleFeatures == null)
            {
                return levels.ToList();
            }
            var helper = new FeatureSuppressionSettingsHelper();
            return levels.Where(level => !helper.IsGroupTypeSuppressed(null, suppressibleFeatures, level.ToString(), FeatureSuppressionLevel.Group)).ToList();
        }

        private static int Depth(BusinessObjectType level)
        {
            return DirectParents.TryGetValue(level, out BusinessObjectType[] direct) ? 1 + direct.Max(Depth) : 0;
        }

        private static void PointAtCopies(List<TrackingPointDefinition> copies, IList<TrackingPointDefinition> links)
        {
            for (int index = 0; index < links.Count; index++)
            {
                TrackingPointDefinition copy = copies.FirstOrDefault(definition => definition.Id == links[index].Id);
                if (copy != null && !ReferenceEquals(copy, links[index]))
                {
                    links[index] = copy;
                }
            }
        }

        private static IEnumerable<TrackingPointDefinitionGroup> AllGroups(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            return groups.SelectMany(group => new[] { group }.Concat(AllGroups(group.SubGroups)));
        }

        /// <summary>
        /// Stores the definition's children and parents (the groups' save writes the definitions).
        /// </summary>
        internal void SaveChildrenAndParents(TrackingPointDefinition trackingPointDefinition)
        {
            ((TrackingPointDefinitionDAC)DAC).SaveChildrenAndParents(trackingPointDefinition.Id,
                trackingPointDefinition.Children.Select(child => child.Id).Distinct().ToArray(),
                trackingPointDefinition.ParentsIds.Distinct().ToArray());
        }

        private static IEnumerable<TrackingPointDefinition> AllDefinitions(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            return groups.SelectMany(group => group.TrackingPointDefinitions.Concat(AllDefinitions(group.SubGroups)));
        }

        private static TrackingPointDefinition FindById(IEnumerable<TrackingPointDefinitionGroup> groups, Guid id)
        {
            return AllDefinitions(groups).FirstOrDefault(definition => definition.Id == id);
        }

        private static TrackingPointDefinition Find(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition definition)
        {
            return FindById(groups, definition.Id) ?? definition;
        }

        /// <summary>
        /// Whether the target is the start or is reached from it along the links (each link taken as
        /// the groups' copy of its definition).
        /// </summary>
        private static bool Reaches(IEnumerable<TrackingPointDefinitionGroup> groups, TrackingPointDefinition start, Guid targetId, Func<TrackingPointDefinition, IEnumerable<TrackingPointDefinition>> links)
        {
            var seen = new HashSet<Guid>();
            var open = new Stack<TrackingPointDefinition>();
            open.Push(start);
            while (open.Count > 0)
            {
                TrackingPointDefinition current = Find(groups, open.Pop());
                if (current.Id == targetId)
                {
                    return true;
                }
                if (seen.Add(current.Id))
                {
                    foreach (TrackingPointDefinition next in links(current))
                    {
                        open.Push(next);
                    }
                }
            }
            return false;
        }
    }
}
