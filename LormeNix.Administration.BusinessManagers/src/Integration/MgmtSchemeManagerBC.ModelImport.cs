using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// What the projects shell's model import (part 182) reads of a model by its import pattern:
    /// the sections of the framing model to create and the entity types that are floor trusses.
    /// </summary>
    public partial class MgmtSchemeManagerBC
    {
        // The pattern nodes that name a section of the framing model: a node of these that the
        // pattern holds and leaves unchosen takes its section out of the model created.
        private static readonly KeyValuePair<Guid, FramingModelSections>[] _importPatternSections =
        {
            new KeyValuePair<Guid, FramingModelSections>(NodeTypeId_GroupLevels, FramingModelSections.FloorContainers),
            new KeyValuePair<Guid, FramingModelSections>(NodeTypeId_GroupRelease, FramingModelSections.ReleaseGroups),
            new KeyValuePair<Guid, FramingModelSections>(NodeTypeId_GroupDelivery, FramingModelSections.DeliveryGroups),
            new KeyValuePair<Guid, FramingModelSections>(NodeTypeId_GroupProduction, FramingModelSections.ProductionGroups),
            new KeyValuePair<Guid, FramingModelSections>(NodeTypeId_Packages, FramingModelSections.TrussPackages),
            new KeyValuePair<Guid, FramingModelSections>(NodeTypeId_BillOfMaterials, FramingModelSections.BoM),
            new KeyValuePair<Guid, FramingModelSections>(ApplicationCategoryId_FloorTrusses, FramingModelSections.ModelFloorTrusses),
            new KeyValuePair<Guid, FramingModelSections>(ApplicationCategoryId_SolidWall, FramingModelSections.SolidWalls),
        };

        /// <summary>
        /// The framing model creation arguments an import pattern asks for: every section, less
        /// those whose pattern node the pattern holds unchosen. Null for a pattern that holds no
        /// node.
        /// </summary>
        public static FramingModelCreationArgs GetCreationArgsFromImportPattern(string importPatternXML)
        {
            List<ImportTemplateNode> nodes = GetImportPatternNodesFromString(importPatternXML);
            if (nodes == null || !nodes.Any())
            {
                return null;
            }

            List<ImportTemplateNode> allNodes = Descendants(nodes).ToList();
            FramingModelSections sections = FramingModelSections.All;
            foreach (KeyValuePair<Guid, FramingModelSections> section in _importPatternSections)
            {
                ImportTemplateNode node = allNodes.FirstOrDefault(n => n.NodeTypeId == section.Key);
                if (node != null && !node.IsSelected)
                {
                    sections &= ~section.Value;
                }
            }

            return new FramingModelCreationArgs { SectionsToCreate = sections };
        }

        /// <summary>
        /// The ids of the entity types defined for floors (the floor trusses' types).
        /// </summary>
        public IEnumerable<Guid> GetFloorTrussEntityIDs()
        {
            return EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext)
                .GetDefinedEntityTypes(EntityTypeUsageCategory.Floor)
                .Cast<LormeNix.EntityTypes.EntityType>()
                .Select(entityType => entityType.ID)
                .ToList();
        }
    }
}
