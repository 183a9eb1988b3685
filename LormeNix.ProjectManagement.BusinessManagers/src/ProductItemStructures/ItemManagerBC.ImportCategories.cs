using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Whether a model item falls under the application categories an import pattern selected,
    /// by its entity type (the import's model categories, part 182, ask it for trusses and walls).
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// True where one of the selected application category nodes (or a selected node under
        /// them) is the item's import category and takes the item's entity type: a node with
        /// entity type settings takes all its entity types, only those listed, or all but those
        /// listed, as its children selection says; a node without them takes every entity type.
        /// </summary>
        public static bool IsItemInSelectedEntityTypes(Guid importApplicationCategoryId, Guid entityTypeId, IEnumerable<ApplicationCategoryNode> selectedAppCatNodes)
        {
            if (selectedAppCatNodes == null)
            {
                return false;
            }

            foreach (ApplicationCategoryNode node in selectedAppCatNodes.Where(n => n != null))
            {
                if (node.NodeTypeId == importApplicationCategoryId && IsEntityTypeSelected(node, entityTypeId))
                {
                    return true;
                }

                IEnumerable<ApplicationCategoryNode> selectedChildren = node.ChildImportTemplateNodes?
                    .OfType<ApplicationCategoryNode>()
                    .Where(child => child.IsSelected);
                if (selectedChildren != null && IsItemInSelectedEntityTypes(importApplicationCategoryId, entityTypeId, selectedChildren))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsEntityTypeSelected(ApplicationCategoryNode node, Guid entityTypeId)
        {
            EntityTypeSettingsNode settings = node as EntityTypeSettingsNode;
            if (settings == null)
            {
                return true;
            }

            // The settings store the chosen entity types as their ids' strings.
            bool listed = settings.SelectedEntityTypeIds.Any(id => Guid.TryParse(id, out Guid selectedId) && selectedId == entityTypeId);
            switch (settings.ChildrenSelectionType)
            {
                case ChildrenSelectionType.ExcludeSelected:
                    return !listed;
                case ChildrenSelectionType.IncludeSelectedOnly:
                    return listed;
                default:
                    return true;
            }
        }
    }
}
