using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Integration.FramingModel;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Whether a model item falls under one application category node of an import pattern (the
    /// import's model categories, part 182, ask it node by node).
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// True where the node (or a chosen node under it) is the item's import category and takes
        /// the item's entity type, by the rule of <see cref="IsItemInSelectedEntityTypes"/>. The
        /// pattern's nodes hold no fabrication type or fastener settings by which an item would
        /// move to another category, so the fabricated type and first piece change nothing and no
        /// replacement category is given (newImportCategory is null).
        /// </summary>
        public static bool IsItemInCategory(Guid importApplicationCategoryId, Guid entityTypeId, LormeNix.Integration.FramingModel.TrussType.FabricatedType fabricatedType, EntityPiece piece,
            ApplicationCategoryNode selectedAppCatNode, out Guid? newImportCategory)
        {
            newImportCategory = null;
            if (selectedAppCatNode == null)
            {
                return false;
            }

            return IsItemInSelectedEntityTypes(importApplicationCategoryId, entityTypeId, new List<ApplicationCategoryNode> { selectedAppCatNode });
        }
    }
}
