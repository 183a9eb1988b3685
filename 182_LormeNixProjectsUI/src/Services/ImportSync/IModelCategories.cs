/*
 * Exposes fixed category ids and tests that decide whether a model entity item, or any of its
 * pieces, falls under chosen application category nodes. Each test has a singular form for one
 * node and a plural form for a sequence of nodes.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IModelCategories
    {
        /// <summary>
        /// These four ids are get-only, so callers can read them but cannot replace them through
        /// this interface.
        /// </summary>
        Guid TrussApplicationCategoriesID { get; }
        Guid WallApplicationCategoriesID { get; }
        Guid WallStripBracingApplicationCategoriesID { get; }
        Guid AdjustableColumnApplicationCategoriesID { get; }
        /// <summary>
        /// The Piece variants ask about an item's pieces, while IsItemInCategory and
        /// IsItemInCategories ask about the item itself.
        /// </summary>
        bool IsAnyItemPieceInCategories(IModelEntityItem modelItem, IEnumerable<ApplicationCategoryNode> selectedAppCatNodes);
        bool IsAnyItemPieceInCategory(IModelEntityItem modelItem, ApplicationCategoryNode selectedAppCatNode);
        bool IsFloorTruss(IModelEntityItem modelItem);
        bool IsItemInCategories(IModelEntityItem modelItem, IEnumerable<ApplicationCategoryNode> selectedAppCatNodes);
        bool IsItemInCategory(IModelEntityItem modelItem, ApplicationCategoryNode selectedAppCatNode);
        bool IsItemInSelectedEntityTypes(IModelEntityItem modelItem, IEnumerable<ApplicationCategoryNode> selectedAppCatNodes);
        /// <summary>
        /// Returns a Guid rather than a node, so callers compare it against ids such as the four
        /// properties above.
        /// </summary>
        Guid GetImportApplicationCategoryId(IModelEntityItem modelItem);
    }       
}
