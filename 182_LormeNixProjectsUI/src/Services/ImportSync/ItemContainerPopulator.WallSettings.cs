/*
 * Part of the import populator that turns wall settings from the selected import template into
 * item decisions. GetWallSettings reads the template tree and returns three things for a wall:
 * whether headers are included, whether a fastener category is selected, and which header material
 * categories are allowed. CreateItemsByWallSetting uses those allowed categories to create header
 * items or merge them into existing ones, or to drop an item from its set when updating. The
 * remaining helpers detect attached fasteners, add wall nailing to empty component sub-items, and
 * reconcile old and new component item lists in place.
 */
using Piece = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.Material;
using LormeNix.Common.SecurityLogic;
using LormeNix.Fabrication.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI;
using LormeNix.Integration.FramingModel;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Materials.Common;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Pieces;
using LormeNix.Pieces.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Util;
using LormeNix.Utilities.Extensions;
using LormeNix.ProjectManagement.BusinessEntities.Comparer;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using MemberType = LormeNix.EntityTypes.EntityTypeMember;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Projects.UI.Services.Interfaces;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Common.Resources;
using LormeNix.Fabrication.BusinessInterfaces.Types;
using LormeNix.Materials.Common.Types;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ItemContainerPopulator : IItemContainerPopulator
    {
        /// <summary>
        /// Returns (include headers, fastener selected, allowed header categories). The defaults
        /// are (true, false, empty list) and stand when the wall matches no selected template node.
        /// Each node lookup walks the whole template tree depth-first and keeps the first selected
        /// node of that category. If that first node is not a WallMemberSettingsNode, the cast
        /// yields null and the defaults are used.
        /// </summary>
        private (bool ShouldRollFramingMembers, bool, List<Guid>) GetWallSettings(StructureModel structureModel, IWall wall)
        {
            var returnList = (true, false, new List<Guid>());

            var applicationCategoryNodeSolidWall = structureModel.ListOfNodes
                .TraverseDepthFirst(x => x.ChildImportTemplateNodes)
                .FirstOrDefault(x =>
                    x.NodeTypeId == MgmtSchemeManagerBC.ApplicationCategoryId_SolidWall && x.IsSelected) as
                WallMemberSettingsNode;

            var applicationCategoryNodeFieldFrameWall = structureModel.ListOfNodes
                .TraverseDepthFirst(x => x.ChildImportTemplateNodes)
                .FirstOrDefault(x =>
                    x.NodeTypeId == MgmtSchemeManagerBC.ApplicationCategoryId_FieldFrameWall && x.IsSelected) as
                WallMemberSettingsNode;

            var applicationCategoryNodePanelizedWoodWall = structureModel.ListOfNodes
                .TraverseDepthFirst(x => x.ChildImportTemplateNodes)
                .FirstOrDefault(x =>
                    x.NodeTypeId == MgmtSchemeManagerBC.ApplicationCategoryId_PanelizedWoodWall && x.IsSelected) as
                WallMemberSettingsNode;

            var fastenerCat = MgmtSchemeManagerBC.GetAppCatIdFromType(ApplicationCategoryType.Fastener);
            var fastenerAppCatSelected = structureModel.ListOfNodes
                .TraverseDepthFirst(x => x.ChildImportTemplateNodes)
                .FirstOrDefault(x =>
                    x.NodeTypeId == fastenerCat && x.IsSelected);

            // A solid wall whose node is missing is still tested against IWoodWall below.
            if (wall is ISolidWall && applicationCategoryNodeSolidWall != null)
            {
                returnList.Item1 = applicationCategoryNodeSolidWall.IncludeHeaders;
                returnList.Item3 = GetAllowedHeaderMaterialCategories(applicationCategoryNodeSolidWall);
            }
            else if (wall is IWoodWall woodWall)
            {
                // A panelized wood wall with no panelized node falls back to the field-frame node.
                // A non-panelized wall only ever uses the field-frame node.
                if (woodWall.IsPanelized && applicationCategoryNodePanelizedWoodWall != null)
                {
                    returnList.Item1 = applicationCategoryNodePanelizedWoodWall.IncludeHeaders;
                    returnList.Item3 = GetAllowedHeaderMaterialCategories(applicationCategoryNodePanelizedWoodWall);
                }
                else if (applicationCategoryNodeFieldFrameWall != null)
                {
                    returnList.Item1 = applicationCategoryNodeFieldFrameWall.IncludeHeaders;
                    returnList.Item3 = GetAllowedHeaderMaterialCategories(applicationCategoryNodeFieldFrameWall);
                }

                // The fastener flag is set only for wood walls, even when neither wood node was
                // found. Solid walls always return false here.
                returnList.Item2 = fastenerAppCatSelected != null;
            }

            return returnList;
        }

        /// <summary>
        /// Returns the HeaderMaterialID of each checked header category in collection order. It
        /// returns an empty list when nothing is checked, so no piece category will match in
        /// CreateItemsByWallSetting.
        /// </summary>
        private List<Guid> GetAllowedHeaderMaterialCategories(WallMemberSettingsNode node)
        {
            return node.HeaderCategoryCollection.Where(c => c.IsChecked).Select(cat => cat.HeaderMaterialID).ToList();
        }

        /// <summary>
        /// Returns true only when the piece was handled as an allowed header. When headers-only is
        /// off or the category is not allowed, and the method is not updating, it does nothing and
        /// returns false.
        /// </summary>
        private bool CreateItemsByWallSetting(IMemberPiece piece, IEntityItem part, bool isHeadersOnly,
            bool isUpdating,
            Structure structure, IItemContainer itemContainer, IModelEntityItem modelItem,
            IDictionary<Guid, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item> idToItem,
            EntityCollection<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item> containerItems,
            AncillaryItemSettings ancillaryItemSettings,
            StructureModel structureModel, IEnumerable<IModelEntityItem> allModelItems, IPricingEngine pricingEngine,
            Guid? wallId, List<Guid> allowedCategories, ApplicationCategoryNode appCatNode)
        {
            bool headerExists = false;
            var individualItems = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>()
                .GetItems(structure).OfType<IndividualItem>();
            // Matches the item that holds a wall framing reference to this exact member piece.
            IndividualItem? itemInStructure = individualItems
                .FirstOrDefault(x => x.FramingModelReferences.Any(y =>
                    y.ParentWallModelId.HasValue && y.ModelEntitiesId == piece.ID));

            // Matches an equivalent item made earlier in the structure: same part name, plus a
            // piece with the same material name and id and a length within a hundredth inch. The
            // cast throws InvalidCastException if the member piece is not an EntityPiece.
            IndividualItem? alreadyCreatedWithinStructure =
                individualItems.FirstOrDefault(x =>
                    x.Name == part.Name && x.Pieces.Any(y =>
                        y.Name == piece.Material.Name &&
                        Math.Abs(((EntityPiece) piece).Length - y.ActualMeasurement) <
                        Tolerance.HundredthInch &&
                        y.MaterialId == piece.Material.Id));

            bool itemCreatedForMemberPiece = itemInStructure is not null;
            bool alreadyCreatedWithinTheStructure = alreadyCreatedWithinStructure is not null;

            if (isHeadersOnly && allowedCategories.Contains(piece.Material.MaterialCategoriesId))
            {
                // No equivalent item exists, so a new ancillary item is created from the piece
                // converted to a model entity.
                if (!alreadyCreatedWithinTheStructure)
                {
                    var newModelEntity = ConvertMemberPieceIntoEntityItem(piece, part);
                    CreateAncillaryItem(structure, itemContainer, newModelEntity, idToItem,
                        containerItems, ancillaryItemSettings, structureModel, allModelItems, pricingEngine,
                        wallId, null, appCatNode, null, null, false);
                }
                else
                {
                    var newWallEntity = ConvertMemberPieceIntoEntityItem(piece, part);

                    // The existing item is updated and registered in idToItem only on its first
                    // reuse. Later pieces that match it skip both steps and only accumulate.
                    if (!idToItem.ContainsKey(alreadyCreatedWithinStructure.Id))
                    {
                        UpdateAncillaryItem(modelItem, alreadyCreatedWithinStructure, appCatNode);
                        idToItem.Add(alreadyCreatedWithinStructure.Id, alreadyCreatedWithinStructure);
                    }

                    var matchesCatsToAdd =
                        _modelCategories.IsItemInCategories(modelItem,
                            structureModel.ImportPatternSelectedApplicationCategories);

                    // Adds this piece's model entity to the existing item instead of creating a
                    // duplicate, so identical headers are combined.
                    AccumulateModelItemInToExistingItem(new[] {newWallEntity}, alreadyCreatedWithinStructure,
                        allModelItems, structureModel, matchesCatsToAdd, wallId);
                }

                headerExists = true;
            }
            else if (isUpdating && itemCreatedForMemberPiece)
            {
                // When updating a non-header piece, the item that already exists for it is removed
                // from where it lives. It is searched for through sets and nested subsets when it
                // belongs to one. If no set has that id, nothing is removed.
                if (itemInStructure.SetId.HasValue)
                {
                    var set = structure.Sets
                        .TraverseDepthFirst(x => x.SubSets)
                        .FirstOrDefault(x => x.Id == itemInStructure.SetId.Value);

                    set?.GetItems().Remove(itemInStructure);
                }
                else
                {
                    structure.GetItems().Remove(itemInStructure);
                }
            }

            return headerExists;
        }

        /// <summary>
        /// Returns true when a factory-fitted attached object that has at least one piece with a
        /// material carries a fastener piece flagged as attaching a supported member. Once an
        /// object qualifies, all of its pieces are checked, including those without a material.
        /// </summary>
        private bool HasAttachingSupportedMember(IModelEntityItem modelItem)
        {
            return modelItem.AttachedObjects
                .Where(x => x.IsFactoryFitted &&
                            x.MemberPieces.Any(m => m.Material is not null))
                .SelectMany(x => x.MemberPieces).Any(x => x is IFastenerMemberPiece {IsAttachingSupportedMember: true});
        }

        /// <summary>
        /// Only the first model member piece's type is checked, so a model whose first piece is
        /// wall nailing qualifies regardless of the rest. These are the preconditions
        /// AddWallNailing relies on.
        /// </summary>
        private bool ShouldAddWallNailing(ComponentItem wallSubItem, IModelEntityItem modelEntityItem)
        {
            //If the wall item has no components in it and it has components in the model , make wallNailing
            return wallSubItem is not null &&
                   !wallSubItem.Component.ComponentMembers.Any() &&
                   modelEntityItem is not null &&
                   modelEntityItem.MemberPieces.Any() &&
                   modelEntityItem.MemberPieces.First().EntityMemberType == MemberType.WallNailing;
        }

        /// <summary>
        /// Mutates both lists in place. Old items that are similar to a new item are replaced by
        /// their matching new items, and the matched items are removed from newList. For example,
        /// with old [A] and new [A2, B] where A matches A2, old becomes [A2] and new becomes [B].
        /// When oldList is empty, neither list changes.
        /// </summary>
        private void compareOldAndNewComponentItemLists(List<ComponentItem> oldList, List<ComponentItem> newList)
        {
            List<ComponentItem> itemsMatchedFromNewList = new List<ComponentItem>();
            if (oldList.Any())
            {
                List<ComponentItem> itemsMatchedFromOldList = new List<ComponentItem>();

                foreach (ComponentItem oldItem in oldList)
                {
                    foreach (ComponentItem newItem in newList)
                    {
                        if (isSimilarComponentItem(oldItem, newItem))
                        {
                            // Every matching pair is recorded; the scan does not stop at the first
                            // match.
                            itemsMatchedFromOldList.Add(oldItem);
                            itemsMatchedFromNewList.Add(newItem);
                        }
                    }
                }

                if (itemsMatchedFromOldList.Any())
                {
                    // The new matches are appended before the old matches are removed, so the
                    // replacements end up at the end of oldList.
                    oldList.AddRange(itemsMatchedFromNewList);
                    removeComponentItemsFromList(oldList, itemsMatchedFromOldList);
                }
            }

            if (itemsMatchedFromNewList.Any())
            {
                removeComponentItemsFromList(newList, itemsMatchedFromNewList);
            }
        }


        /// <summary>
        /// Removes one occurrence for each entry in itemsToRemove. The Contains check makes entries
        /// missing from target harmless.
        /// </summary>
        private void removeComponentItemsFromList(List<ComponentItem> target, List<ComponentItem> itemsToRemove)
        {
            foreach (var itemToRemove in itemsToRemove)
            {
                if (target.Contains(itemToRemove))
                {
                    target.Remove(itemToRemove);
                }
            }
        }

        /// <summary>
        /// Only the first member of each component is compared, together with the total quantities.
        /// First throws InvalidOperationException when either component has no members.
        /// </summary>
        private bool isSimilarComponentItem(ComponentItem item1, ComponentItem item2)
        {
            bool isSimilar = false;
            var comp1 = item1.Component.ComponentMembers.First();
            var comp2 = item2.Component.ComponentMembers.First();

            if (comp1.IsSimilar(comp2) && item1.TotalQuantity == item2.TotalQuantity)
            {
                isSimilar = true;
            }

            return isSimilar;
        }

        /// <summary>
        /// Builds one component member from the model's wall nailing pieces. Its material comes
        /// from the first piece and its quantity is the piece count, so 12 nailing pieces give a
        /// single member with quantity 12. The model item must have at least one member piece.
        /// </summary>
        private void AddWallNailing(ComponentItem wallSubItem, IModelEntityItem wallModelItem, IWall wall)
        {
            var component = new ComponentMember(Guid.NewGuid(), wallSubItem.Name, wallSubItem.ComponentDbID,
                ComponentPieceType.MaterialsPlate, PosiStyle.DoublePole, new(), 0)
            {
                Material = wallModelItem.MemberPieces
                    .First().Material,
                Quantity = wallModelItem.MemberPieces.Count()
            };
            wallSubItem.Component.ComponentMembers.Add(component);

            // The piece is tied to the sub-item and the wall, and takes its quantity from the
            // component member.
            var piece = new Piece(Guid.NewGuid(), wallSubItem.Id, component, wall.ID)
            {
                Description = wallModelItem.MemberPieces.First().Material.Description,
                Name = wallModelItem.MemberPieces.First().Material.Name,
                PieceType = ItemAndPieceType.MaterialItem,
                Quantity = component.Quantity,
                Usage = Usage.None.ToString()
            };
            // Volumes and weight are calculated before the piece joins the sub-item's pieces.
            PieceManagerBC.CalculateVolumesAndWeight(piece);
            wallSubItem.Pieces.Add(piece);
        }
    }
}
