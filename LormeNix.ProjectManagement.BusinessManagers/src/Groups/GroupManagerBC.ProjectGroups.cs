using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessLogic.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The save of a project delivery or production group as the projects shell (part 182) calls
    /// it: the group itself and the structure groups it holds, checked and stored by the group
    /// controller (180) against what the cache holds.
    /// </summary>
    public partial class GroupManagerBC
    {
        /// <summary>
        /// Saves the (edited copy of the) project group: a new group is inserted first; then the
        /// structure groups added to it and taken from it since the cached group are checked (not
        /// deleted or taken by another project group meanwhile) and stored with their parent
        /// tracking points; then the group's own values, with the history records given. Stops at
        /// the first step that breaks a rule.
        /// </summary>
        public IEnumerable<BrokenRule> SaveProjectGroup(ProjectGroup projectGroup, IEnumerable<HistoryRecord> historyRecords)
        {
            if (projectGroup == null)
            {
                throw new ArgumentNullException(nameof(projectGroup));
            }

            historyRecords = historyRecords ?? Enumerable.Empty<HistoryRecord>();
            var cachedGroup = EntityCacheFactory.Instance.GetCache<Group>().GetValue(projectGroup.Id) as ProjectGroup;
            bool isNew = !projectGroup.DatabaseId.HasValue;
            var brokenRules = new List<BrokenRule>();
            if (isNew)
            {
                brokenRules.AddRange(Insert(projectGroup, historyRecords));
                if (brokenRules.Any())
                {
                    return brokenRules;
                }
            }

            List<StructureGroup> current = projectGroup.GroupItems.OfType<StructureGroup>().ToList();
            List<StructureGroup> previous = cachedGroup == null || ReferenceEquals(cachedGroup, projectGroup)
                ? new List<StructureGroup>()
                : cachedGroup.GroupItems.OfType<StructureGroup>().ToList();
            List<StructureGroup> added = current.Where(g => previous.All(p => p.Id != g.Id)).ToList();
            List<StructureGroup> removed = previous.Where(g => current.All(c => c.Id != g.Id)).ToList();
            if (added.Any() || removed.Any())
            {
                brokenRules.AddRange(Execute<List<BrokenRule>>(GroupBC.CustomFunction.ValidateAndSaveStructureGroups, projectGroup,
                    added.Select(g => g.Id).ToArray(), removed.Select(g => g.Id).ToArray(), added.Cast<IGroupItem>().ToList(), removed.Cast<IGroupItem>().ToList()));
                if (brokenRules.Any())
                {
                    return brokenRules;
                }
            }

            if (!isNew)
            {
                brokenRules.AddRange(Update(projectGroup, historyRecords));
            }

            return brokenRules;
        }
    }
}
