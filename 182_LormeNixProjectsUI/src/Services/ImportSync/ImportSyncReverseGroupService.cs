/*
 * Reverses a structure's production groups and delivery groups, handling each kind only when the
 * structure model asks for it. Each group is saved through the group manager right after it is
 * reversed. Broken rules from all the saves are gathered into one list, and none of them stops the
 * loop.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public class ImportSyncReverseGroupService : IImportSyncReverseGroupService
    {
        private readonly IGroupReverser _groupReverser;
        private readonly IGroupManagerBC _groupManagerBC;

        public ImportSyncReverseGroupService(IGroupReverser groupReverser, IGroupManagerBC groupManagerBC)
        {
            _groupReverser = groupReverser;
            _groupManagerBC = groupManagerBC;
        }

        /// <summary>
        /// Returns an empty list when neither flag on structureModel is set or when no group of a
        /// handled kind exists. Groups of other kinds are left untouched.
        /// </summary>
        public List<BrokenRule> ReverseGroups(Structure structure, StructureModel structureModel)
        {
            var brokenRules = new List<BrokenRule>();

            if (structureModel.HandleProductionGroups)
            {
                foreach (var structureProductionGroup in structure.Groups.OfType<StructureProductionGroup>())
                {
                    // Reversal comes first so that the save stores the group in its reversed
                    // state.
                    _groupReverser.ReverseStructureGroup(structureProductionGroup);
                    // The save gets no audit history records, and its deleted and added outputs
                    // are discarded.
                    brokenRules.AddRange(_groupManagerBC.SaveStructureGroup(structureProductionGroup, null,
                        structureProductionGroup.ParentId, structureProductionGroup.GroupContainerDbId, null,
                        System.Linq.Enumerable.Empty<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord>(), out bool deleted, out bool added));
                }
            }
            if (structureModel.HandleDeliveryGroups)
            {
                foreach (var structureDeliveryGroup in structure.Groups.OfType<StructureDeliveryGroup>())
                {
                    _groupReverser.ReverseStructureGroup(structureDeliveryGroup);
                    brokenRules.AddRange(_groupManagerBC.SaveStructureGroup(structureDeliveryGroup, null,
                        structureDeliveryGroup.ParentId, structureDeliveryGroup.GroupContainerDbId, null,
                        System.Linq.Enumerable.Empty<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord>(), out bool deleted, out bool added));
                }
            }

            return brokenRules;
        }
    }
}
