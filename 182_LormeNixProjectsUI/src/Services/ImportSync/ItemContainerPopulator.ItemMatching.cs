using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Common;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Enums;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Importers.ModelObjects;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration;
using LormeNix.Integration.FramingModel;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Interfaces;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI;
using LormeNix.Projects.UI.Services.Interfaces;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Resolution;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Foundation.Utilities;
using LormeNix.Projects.UI.ViewModels;
using EntityMemberType = LormeNix.EntityTypes.EntityTypeMember;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Populates an item container with incoming model items.
    /// </summary>
    public sealed partial class ItemContainerPopulator : IItemContainerPopulator
    {
        #region IItemContainerPopulator

        /// <summary>
        /// Determines if item has similar ancillaries.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="modelItem">Incoming item with ancillaries.</param>
        /// <returns>Whether item has similar ancillaries.</returns>
        private bool HaveSimilarAncillaries(ProjectManagement.BusinessEntities.ProductItemStructures.Item item, IModelEntityItem modelItem)
        {
            if (item == null || modelItem == null)
            {
                return false;
            }

            List<ProjectManagement.BusinessEntities.ProductItemStructures.Piece> ancillaryPieces;
            if (item is ProjectManagement.BusinessEntities.ProductItemStructures.CompositeItem compositeItem)
            {
                // The ancillary list is a copy, so the removals below never change the item's own
                // pieces.
                ancillaryPieces = compositeItem.CompositePiece.Pieces.Where(p => p.PieceType == ItemAndPieceType.Ancillary).ToList();
            }
            else
            {
                ancillaryPieces = item.Pieces.Where(p => p.PieceType == ItemAndPieceType.Ancillary).ToList();
            }

            // Get incoming available ancillaries
            var incomingAncillaries = modelItem
                .AttachedObjects
                .Where(a => a.IsFactoryFitted)
                .SelectMany(a => a
                    .GetAllPieces()
                    .OfType<IMemberPiece>()
                    .Where(m => m.Material != null))
                .ToList();

            // Get fasteners
            var incomingFasteners = incomingAncillaries
                .OfType<IFastenerMemberPiece>()
                .Where(m => m.IsAttachingSupportedMember)
                .ToList();

            // Get product tuples
            var fastenerProducts = incomingFasteners
                .Select(piece => new Tuple<IMaterialProduct, int>((IMaterialProduct)piece.Material, piece.Quantity))
                .ToList();

            // Get the other ancillary products
            var otherAncillaryProducts = incomingAncillaries
                .Except(incomingFasteners)
                .Select(piece => new Tuple<IMaterialProduct, int>((IMaterialProduct)piece.Material, piece is IFastenerMemberPiece ? ((IFastenerMemberPiece)piece).Quantity : 1));

            // Composite items group the products and sum their quantities.
            if (item is ProjectManagement.BusinessEntities.ProductItemStructures.CompositeItem)
            {
                // Example: two fastener pieces of the same product with quantities 4 and 6 become
                // one tuple with quantity 10, to compare with a single summed piece on the
                // composite item.
                fastenerProducts = fastenerProducts
                    .GroupBy(piece => piece.Item1, piece => piece.Item2)
                    .Select(grouping => new Tuple<IMaterialProduct, int>(grouping.Key, grouping.Sum()))
                    .ToList();

                // Grouping is keyed on product identity, so equal products held as separate
                // instances stay in separate groups.
                otherAncillaryProducts = otherAncillaryProducts
                    .GroupBy(piece => piece.Item1, piece => piece.Item2)
                    .Select(grouping => new Tuple<IMaterialProduct, int>(grouping.Key, grouping.Sum()));
            }

            // Consume ancillary products (and respective quantities) from the local item's piece collection
            foreach (var piece in otherAncillaryProducts)
            {
                // Each incoming product must match a distinct local ancillary piece on both
                // material and exact quantity; matched pieces are removed so one local piece
                // cannot satisfy two incoming products.
                var matching = ancillaryPieces.FirstOrDefault(p => p.Material == piece.Item1 && p.Quantity == piece.Item2);
                if (matching == null)
                {
                    return false;
                }
                ancillaryPieces.Remove(matching);
            }

            // Pieces left after the other ancillaries are consumed must be matched one for one by
            // the fasteners that attach the supported member. If none are left, those fasteners
            // are not compared and the item still counts as similar.
            if (ancillaryPieces.Count > 0)
            {
                // A count mismatch fails straight away, so every remaining piece needs exactly one
                // fastener product.
                if (ancillaryPieces.Count != fastenerProducts.Count())
                {
                    return false;
                }
                foreach (var piece in fastenerProducts)
                {
                    var matching = ancillaryPieces.FirstOrDefault(p => p.Material == piece.Item1 && p.Quantity == piece.Item2);
                    if (matching == null)
                    {
                        return false;
                    }
                    ancillaryPieces.Remove(matching);
                }
            }

            return ancillaryPieces.Count == 0;
        }

        /// <summary>
        /// Determines if a structure item is similar to an incoming model item.
        /// </summary>
        /// <param name="compositeItem">Structure item.</param>
        /// <param name="modelItem">Incoming model item.</param>
        /// <returns>Whether composite item is similar structure item.</returns>
        private bool AreSimilarCompositeAndModelItems(ProjectManagement.BusinessEntities.ProductItemStructures.CompositeItem compositeItem, IModelEntityItem modelItem)
        {
            // modelItem itself is dereferenced here without a null check, so callers must pass a
            // non-null model item.
            if (compositeItem == null || compositeItem.CompositePiece == null || compositeItem.CompositePiece.Pieces == null || modelItem.MemberPieces == null)
            {
                return false;
            }

            foreach (var piece in compositeItem.CompositePiece.Pieces.Where(p => p.PieceType == ItemAndPieceType.Supply))
            {
                // Each supply piece's quantity must equal the number of incoming member pieces
                // similar to it. Incoming member pieces that match no supply piece are not checked
                // here.
                if (piece.Quantity != modelItem.MemberPieces.Count(m => _itemCreatorUpdater.AreSimilarPieces(piece, ItemAndPieceType.Supply, m)))
                {
                    return false;
                }
            }

            // Ancillaries are compared only when the stored composite has some; otherwise incoming
            // fitted ancillaries do not affect the result.
            if (compositeItem.CompositePiece.Pieces.Any(p => p.PieceType == ItemAndPieceType.Ancillary))
            {
                return HaveSimilarAncillaries(compositeItem, modelItem);
            }

            return true;
        }

        /// <summary>
        /// Determines if a structure item is similar to an incoming model item.
        /// </summary>
        /// <param name="item">Structure item.</param>
        /// <param name="modelItem">Incoming model item.</param>
        /// <returns>Whether individual item is similar structure item.</returns>
        private bool AreSimilarIndividualAndModelItems(ProjectManagement.BusinessEntities.ProductItemStructures.IndividualItem item, IModelEntityItem modelItem)
        {
            // An incoming item with factory-fitted objects can match an individual item only when
            // one of those objects carries a fastener attaching the supported member.
            if (HasFactoryFittedObjects(modelItem) && !HasAttachingSupportedMember(modelItem))
            {
                return false;
            }

            // Only the first member piece with a material is compared. If there is none, null is
            // passed on to the piece comparison.
            var memberPiece = modelItem.MemberPieces.FirstOrDefault(mp => mp.Material != null);
            // The individual item is expected to hold at least one piece; an empty piece list
            // throws here.
            return _itemCreatorUpdater.AreSimilarPieces(item.Pieces[0], ItemAndPieceType.Supply, memberPiece);
        }

        /// <summary>
        /// Determines if structure item is similar to consolidated incoming item.
        /// </summary>
        /// <param name="item">Structure item.</param>
        /// <param name="pieceType">Piece type.</param>
        /// <param name="consolidationGroupItem">Consolidated incoming item.</param>
        /// <returns>Whether individual item is similar to consolidated incoming item.</returns>
        private bool AreSimilarIndividualAndBOMItems(ProjectManagement.BusinessEntities.ProductItemStructures.IndividualItem item, ItemAndPieceType pieceType, IConsolidationGroup consolidationGroupItem)
        {

            // Only the item's first piece is compared; it must exist.
            return _itemCreatorUpdater.AreSimilarPieces(item.Pieces[0], pieceType, consolidationGroupItem);
        }

        /// <summary>
        /// Returns the ancillary item settings.
        /// </summary>
        /// <param name = "appCatNode">Application category node.</param>
        /// <returns>Ancillary item settings.</returns>
        private AncillaryItemSettings GetAncillaryItemSettings(ApplicationCategoryNode appCatNode)
        {
            AncillaryItemSettings ancillaryItemSettings;
            // Only connector, holddown and fastener nodes carry settings; any other node, or null,
            // gives default settings.
            if (appCatNode is ConnectorSettingsNode connectorSettingsNode)
            {
                ancillaryItemSettings = new AncillaryItemSettings(connectorSettingsNode);
            }
            else if (appCatNode is HolddownSettingsNode holddownSettingsNode)
            {
                ancillaryItemSettings = new AncillaryItemSettings(holddownSettingsNode);
            }
            else if (appCatNode is FastenerSettingsNode fastenerSettingsNode)
            {
                ancillaryItemSettings = new AncillaryItemSettings(fastenerSettingsNode);
            }
            else
            {
                ancillaryItemSettings = new AncillaryItemSettings();
            }

            return ancillaryItemSettings;
        }

        /// <summary>
        /// Determines if the specified model entity item has factory fitted objects.
        /// </summary>
        /// <param name = "modelItem">The model item.</param>
        /// <returns>A bool indicating whether the specified model entity item has factory fitted objects.</returns>
        private bool HasFactoryFittedObjects(IModelEntityItem modelItem)
        {
            // A fitted object counts only when at least one of its member pieces has a material,
            // the same filter used when ancillaries are collected.
            return modelItem?.AttachedObjects != null && modelItem.AttachedObjects.Any(x => x.IsFactoryFitted && x.MemberPieces.Any(m => m.Material != null));
        }

        /// <summary>
        /// Get the sum of the quantity of all the framing model references of an item.
        /// </summary>
        /// <param name = "item">The item.</param>
        /// <returns>The sum of the quantity of all the framing model references of the item.</returns>
        private int GetItemQuantity(ProjectManagement.BusinessEntities.ProductItemStructures.Item item)
        {
            // An item with no framing model references gives a quantity of zero.
            return item.FramingModelReferences.Sum(reference => reference.Quantity);
        }

        /// <summary>
        /// Returns an enumerable of IModelEntityItem
        /// combining entity items with consolidation groups.
        /// </summary>
        /// <param name = "entityItems">The model entity items.</param>
        /// <param name = "framingModel">The framing model.</param>
        /// <returns>A list of lists entity items (with consolidation groups)</returns>
        private IEnumerable<IList<IModelEntityItem>> GetModelEntityItems(IEnumerable<IModelEntityItem> entityItems, IFramingModel framingModel)
        {
            IList<IList<IModelEntityItem>> modelEntityItems = new List<IList<IModelEntityItem>>();
            IList<IModelEntityItem> entityItemsList = new List<IModelEntityItem>(entityItems);

            // Lists are built by index because matching names are removed from the list while it
            // is being walked, so later outer passes never see an item already placed in a group.
            for (int itemIndex = 0; itemIndex < entityItemsList.Count; itemIndex++)
            {
                IList<IModelEntityItem> itemConsolidationGroup = new List<IModelEntityItem>();
                itemConsolidationGroup.Add(entityItemsList[itemIndex]);

                if (framingModel.CombineTrusses)
                {
                    var itemName = entityItemsList[itemIndex].Name;
                    bool hasDiverted = false;
                    // Example: names A, A, B, A with CombineTrusses on give groups [A, A, A] and
                    // [B]. With RetainSelectedOrder also on, the scan stops taking names once a
                    // different one is met, giving [A, A], [B], [A].
                    for (int consIndex = itemIndex + 1; consIndex < entityItemsList.Count; consIndex++)
                    {
                        if (itemName.Equals(entityItemsList[consIndex].Name) &&
                           (!framingModel.RetainSelectedOrder || !hasDiverted))
                        {
                            itemConsolidationGroup.Add(entityItemsList[consIndex]);
                            entityItemsList.RemoveAt(consIndex);
                            // The removal shifts the next item into the current index, so the
                            // index steps back to avoid skipping it.
                            consIndex--;
                        }
                        else
                        {
                            // Once set, this stays true for the rest of the scan; it only blocks
                            // grouping when RetainSelectedOrder is on.
                            hasDiverted = true;
                        }
                    }
                }
                modelEntityItems.Add(itemConsolidationGroup);
            }
            return modelEntityItems;
        }

        /// <summary>
        /// Gets the existing item.
        /// </summary>
        /// <param name = "containerItems">The container items.</param>
        /// <param name = "modelItem">The model item.</param>
        /// <param name = "structureModel">The structure model.</param>
        /// <returns>The existing container item.</returns>
        private ProjectManagement.BusinessEntities.ProductItemStructures.Item GetExistingItem(EntityCollection<ProjectManagement.BusinessEntities.ProductItemStructures.Item> containerItems, IModelEntityItem modelItem, StructureModel structureModel)
        {

            // The first similar item with a reference that corresponds to the model item wins, and
            // later candidates are not examined.
            foreach (var item in containerItems.Where(i => SimilarItems(i, modelItem, structureModel)))
            {
                foreach (var reference in item.FramingModelReferences)
                {
                    if (ReferenceCorrespondToModelItem(reference, modelItem, item, structureModel))
                    {
                        // This cuts the matched item's references down to the single matching one.
                        // It changes the stored item, so later quantity sums for it use only this
                        // reference.
                        item.FramingModelReferences.Clear();
                        item.FramingModelReferences.Add(reference);

                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Applies settings to the wall kit.
        /// </summary>
        /// <param name = "structure">The structure.</param>
        /// <param name = "itemContainer">The item container.</param>
        /// <param name = "wallComponent">The wall component.</param>
        /// <param name = "idToItem">The id to item dictionary.</param>
        /// <param name = "structureModel">The structure model.</param>
        /// <param name = "pricingEngine">The pricing engine.</param>
        /// <param name = "containerItems">The container items.</param>
        /// <param name = "allModelItems">All model items.</param>
        /// <param name = "wall">The wall.</param>
        /// <param name = "wallSettings">The wall settings (set total wall item as lots).</param>
        /// <param name = "isUpdating">If the model is being updated as opposed to being imported.</param>
        /// <param name = "appCatNode">Application category node.</param>
        /// <returns>A tuple indicating whether the wall had errors and another indicating whether a new item was created.</returns>
        private (bool HadErrors, bool IsNewItem) ApplyWallSettings(ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, ProjectManagement.BusinessEntities.ProductItemStructures.IItemContainer itemContainer, LormeNix.FabricatedItems.IEntityItem wallComponent, IDictionary<Guid, ProjectManagement.BusinessEntities.ProductItemStructures.Item> idToItem, StructureModel structureModel, IPricingEngine pricingEngine, EntityCollection<ProjectManagement.BusinessEntities.ProductItemStructures.Item> containerItems, IEnumerable<IModelEntityItem> allModelItems, IWall wall, (bool setWallItemsAsLot, bool setAllWallItemsAsLot, List<Guid> setLotIDs) wallSettings, bool isUpdating, ApplicationCategoryNode appCatNode)
        {
            var wallSettingsResult = (HadErrors: false, IsNewItem: false);
            foreach (var part in wallComponent.Parts)
            {
                foreach (var piece in part.GetAllPieces().OfType<IMemberPiece>())
                {
                    // Member types from the two enums are compared through their integer values,
                    // so the Supply members of both enums must keep the same number.
                    if ((int)piece.EntityMemberType == (int)EntityMemberType.Supply && wallSettings.setWallItemsAsLot)
                    {
                        // Each supply piece overwrites the error flag, so the result reflects only
                        // the last piece processed. IsNewItem is never set and always returns
                        // false. Pieces are ignored unless setWallItemsAsLot is on.
                        wallSettingsResult.HadErrors = CreateItemsByWallSetting(piece, part, wallSettings.setWallItemsAsLot, isUpdating, structure, itemContainer, wall, idToItem, containerItems, new AncillaryItemSettings(), structureModel, allModelItems, pricingEngine, wall.ID, wallSettings.setLotIDs, appCatNode);
                    }
                }
            }
            return wallSettingsResult;
        }

        /// <summary>
        /// Converts a member piece into an Entity Item
        /// </summary>
        /// <param name="piece">The piece.</param>
        /// <param name="piecePart">The wall part.</param>
        /// <returns>The Entity item.</returns>
        private IModelEntityItem ConvertMemberPieceIntoEntityItem(IMemberPiece piece, IEntityItem piecePart)
        {
            var supplyItem = new ModelEntityItem();
            // The wall part must be a ModelEntityItem; any other type leaves this null and the
            // next line throws.
            var entityItem = piecePart as ModelEntityItem;
            var id = entityItem.ApplicationCategoryId;
            supplyItem.MemberPieceList.Add(piece);
            supplyItem.Name = entityItem.Name;
            // The new item takes the piece's ID rather than the part's, so each supply piece from
            // one wall part becomes a separate item.
            supplyItem.ID = piece.ID;
            // Parts with no application category fall back to the wall application category.
            supplyItem.ApplicationCategoryId = id == Guid.Empty ? _modelCategories.WallApplicationCategoriesID : id;
            return supplyItem;
        }

        #endregion IItemContainerPopulator
    }
}
