using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessEntities;
using EntityMemberType = LormeNix.EntityTypes.EntityTypeMember;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Helps with application category tasks.
    /// </summary>
    public class ModelCategories : IModelCategories
    {
        /// <summary>
        /// All floor truss entity type ids.
        /// </summary>
        private readonly IEnumerable<Guid> _floorTrussEntityTypeIds;

        /// <summary>
        /// Should helps with making the below more consistent.
        /// </summary>
        private readonly Guid _trussApplicationCategoriesID = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.Truss);

        /// <summary>
        /// Should helps with making the below more consistent.
        /// </summary>
        private readonly Guid _wallApplicationCategoriesID = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.Wall);

        /// <summary>
        /// Should helps with making the below more consistent.
        /// </summary>
        private readonly Guid _purlinApplicationCategoriesID = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.Purlin);

        /// <summary>
        /// Should helps with making the below more consistent.
        /// </summary>
        private readonly Guid _wallStripBracingApplicationCategoriesID = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.WallStripBrace);

        /// <summary>
        /// Should helps with making the below more consistent.
        /// </summary>
        private readonly Guid _wallHeaderApplicationCategoriesID = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.WallHeader);

        /// <summary>
        /// Should helps with making the below more consistent.
        /// </summary>
        private readonly Guid _adjustableColumnApplicationCategoriesID = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.AdjustableColumn);

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelCategories"/> class.
        /// </summary>
        public ModelCategories()
        {
            // Floor truss entity ids are loaded once at construction and reused for every check.
            _floorTrussEntityTypeIds = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().
                GetFloorTrussEntityIDs();
        }

        /// <summary>
        /// Gets the application category id for an importable trusses.
        /// </summary>
        public Guid TrussApplicationCategoriesID => _trussApplicationCategoriesID;

        /// <summary>
        /// Gets the application category id for an importable walls.
        /// </summary>
        public Guid WallApplicationCategoriesID => _wallApplicationCategoriesID;

        /// <summary>
        /// Gets the application category id for an importable WallStripBracingApplicationCategories.
        /// </summary>
        public Guid WallStripBracingApplicationCategoriesID => _wallStripBracingApplicationCategoriesID;

        /// <summary>
        /// Gets the id for AdjustableColumnApplicationCategories.
        /// </summary>
        public Guid AdjustableColumnApplicationCategoriesID => _adjustableColumnApplicationCategoriesID;

        /// <summary>
        /// Determines if it is a component model item.
        /// </summary>
        /// <param name="modelItem">The item.</param>
        /// <returns>True if it is floor truss false if not</returns>
        public bool IsFloorTruss(IModelEntityItem modelItem)
        {
            if (modelItem == null)
            {
                return false;
            }

            // An item is a floor truss only when its entity type id is in the loaded list.
            return _floorTrussEntityTypeIds.Any(e => e == modelItem.EntityTypeId);
        }
        
        /// <summary>
        /// Determines if the items app cat is in any of the app cats (recursive).
        /// </summary>
        /// <param name="modelItem">The item.</param>
        /// <param name="selectedAppCatNodes">The app cat nodes.</param>
        /// <returns>True if the app cat is in selected app cats.</returns>
        public bool IsItemInCategories(IModelEntityItem modelItem, IEnumerable<ApplicationCategoryNode> selectedAppCatNodes)
        {
            if (modelItem == null || selectedAppCatNodes == null || !selectedAppCatNodes.Any())
            {
                return false;
            }

            return selectedAppCatNodes.Any(cat => IsItemInCategory(modelItem, cat));
        }

        /// <summary>
        /// Determines if the app cat is in the application cat.
        /// </summary>
        /// <param name="modelItem">.</param>
        /// <param name="selectedAppCatNode">The app cat node.</param>
        /// <returns>True if the app cat was imported for the selected app cat.</returns>
        public bool IsItemInCategory(IModelEntityItem modelItem, ApplicationCategoryNode selectedAppCatNode)
        {
            // Items without a category or without member pieces never match a category.
            if (modelItem == null || selectedAppCatNode == null || modelItem.ApplicationCategoryId == Guid.Empty ||
                modelItem.MemberPieces == null)
            {
                return false;
            }

            EntityPiece piece = modelItem.MemberPieces.FirstOrDefault() as EntityPiece;

            Guid importCategory = GetImportApplicationCategoryId(modelItem);
            Guid? newImportCategory;

            // The manager may return a replacement category; it is written back only on a match
            // and only for ModelEntityItem instances.
            var result = ItemManagerBC.IsItemInCategory(importCategory, modelItem.EntityTypeId, modelItem.FabricatedType, piece, selectedAppCatNode, out newImportCategory);
            
            if (result && newImportCategory != null)
            {
                // closes out the DDT-O fastener member piece issue. 
                if (modelItem is ModelEntityItem entityItem)
                {
                    entityItem.ApplicationCategoryId = newImportCategory.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines if the items app cat is in any of the entity types taken from application cats (recursive).
        /// </summary>
        /// <param name="modelItem">The item.</param>
        /// <param name="selectedAppCatNodes">The app cat nodes.</param>
        /// <returns>True if the app cat is in selected entity types.</returns>
        public bool IsItemInSelectedEntityTypes(IModelEntityItem modelItem, IEnumerable<ApplicationCategoryNode> selectedAppCatNodes)
        {
            if (modelItem == null || selectedAppCatNodes == null || !selectedAppCatNodes.Any())
            {
                return false;
            }

            Guid importCategory = GetImportApplicationCategoryId(modelItem);

            return ItemManagerBC.IsItemInSelectedEntityTypes(importCategory, modelItem.EntityTypeId, selectedAppCatNodes);
        }

        /// <summary>
        /// Determines if any item piece matches any of the app cats (recursive).
        /// </summary>
        /// <param name="modelItem">Model item.</param>
        /// <param name="selectedAppCatNodes">The app cat nodes.</param>
        /// <returns>True if any piece is in any of the app cats.</returns>
        public bool IsAnyItemPieceInCategories(IModelEntityItem modelItem, IEnumerable<ApplicationCategoryNode> selectedAppCatNodes)
        {
            if (modelItem == null || selectedAppCatNodes == null || !selectedAppCatNodes.Any())
            {
                return false;
            }

            return selectedAppCatNodes.Any(cat => IsAnyItemPieceInCategory(modelItem, cat));
        }

        /// <summary>
        /// Determines if any item piece matches the app cat.
        /// </summary>
        /// <param name="modelItem">Model item.</param>
        /// <param name="selectedAppCatNode">The app cat node.</param>
        /// <returns>True if any piece matches the app cat.</returns>
        public bool IsAnyItemPieceInCategory(IModelEntityItem modelItem, ApplicationCategoryNode selectedAppCatNode)
        {
            if (modelItem == null || selectedAppCatNode == null || modelItem.MemberPieces == null)
            {
                return false;
            }

            // Only purlin nodes are checked by piece type; every other node returns false.
            if (selectedAppCatNode.NodeTypeId == _purlinApplicationCategoriesID)
            {
                return modelItem.MemberPieces.Any(m => m.EntityMemberType == EntityMemberType.Purlin);
            }

            return false;
        }

        /// <summary>
        /// Gets the app cat id that should be used for the import.
        /// </summary>
        /// <param name="modelItem"></param>
        /// <returns>App cat id pertinent to import.</returns>
        public Guid GetImportApplicationCategoryId(IModelEntityItem modelItem)
        {
            // The item's own category is returned unchanged unless a rule below replaces it.
            Guid importCategory = modelItem.ApplicationCategoryId;

            // trusses
            if (modelItem.ApplicationCategoryId == _trussApplicationCategoriesID)
            {
                if (IsFloorTruss(modelItem))
                {
                    importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_FloorTrusses;
                }
            }
            else if (modelItem.ApplicationCategoryId == _wallApplicationCategoriesID)
            {
                // Panelized wood walls keep the wall category; only non-panelized ones become
                // field frame walls.
                if (modelItem is IWoodWall wall)
                {
                    if (!wall.IsPanelized)
                    {
                        importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_FieldFrameWall;
                    }
                }
                else if (modelItem is ISolidWall)
                {
                    importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_SolidWall;
                }
                else if (modelItem.MemberPieces != null)
                {
                    // Other wall items are classified by their first member piece only; unmatched
                    // types become unspecified wall components.
                    var memberPiece = modelItem.MemberPieces.FirstOrDefault();
                    if (memberPiece != null)
                    {
                        // very top plate
                        if (memberPiece.EntityMemberType == EntityMemberType.VeryTopPlate)
                        {
                            importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_VeryTopPlates;
                        }

                        // very bot plate
                        else if (memberPiece.EntityMemberType == EntityMemberType.VeryBottomPlate)
                        {
                            importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_VeryBottomPlates;
                        }

                        // capping plate
                        else if (memberPiece.EntityMemberType == EntityMemberType.CappingPlate)
                        {
                            importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_WallCappingPlates;
                        }

                        // also wall tie baton
                        else if (memberPiece.EntityMemberType == EntityMemberType.WallTie)
                        {
                            importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_WallStrappings;
                        }

                        // wall strip brace (web)
                        else if (memberPiece.EntityMemberType == EntityMemberType.WallWeb)
                        {
                            importCategory = _wallStripBracingApplicationCategoriesID;
                        }
                        
                        // wall header
                        else if (memberPiece.EntityMemberType == EntityMemberType.WallHeader)
                        {
                            importCategory = _wallHeaderApplicationCategoriesID;
                        }

                        // metal strapping
                        else if (memberPiece.EntityMemberType == EntityMemberType.MetalStrapping)
                        {
                            importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_MetalStrapping;
                        }

                        // Not Specified
                        else
                        {
                            importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_UnspecifiedWallComponent;
                        }
                    }
                }
            }
            // beam capping plate
            else if (modelItem.MemberPieces != null && modelItem.MemberPieces.Any(member => member.EntityMemberType == EntityMemberType.EntityConstruction))
            {
                importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_BeamCappingPlate;
            }

            // stripbracing
            else if (modelItem.ApplicationCategoryId == _wallStripBracingApplicationCategoriesID)
            {
                // Strip bracing items keep their category unless the first piece is a web or metal
                // strapping.
                if (modelItem.MemberPieces != null)
                {
                    var memberPiece = modelItem.MemberPieces.FirstOrDefault();
                    if (memberPiece != null)
                    {
                        if (memberPiece.EntityMemberType == EntityMemberType.WallWeb)
                        {
                            importCategory = _wallStripBracingApplicationCategoriesID;
                        }
                        else if (memberPiece.EntityMemberType == EntityMemberType.MetalStrapping)
                        {
                            importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_MetalStrapping;
                        }
                    }
                }

            }

            // HardyFrame
            else if (modelItem.MemberPieces != null && modelItem.MemberPieces.Any(member => member.EntityMemberType == EntityMemberType.HardyFramePunchedMetalPlate))
            {
                importCategory = MgmtSchemeManagerBC.ApplicationCategoryId_HardyFrameProducts;
            }

            return importCategory;
        }
    }
}
