using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.API;
using Piece = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Creates items and pieces from materials, manual entries and other items, and updates them
    /// (the add materials dialogs, the consolidation and import services use it).
    /// </summary>
    public partial class ItemCreatorUpdater
    {
        /// <summary>
        /// A manual entry item of the transaction's structure: an individual item of the manual
        /// type, named as given, with one manual piece of the given material category, stock length
        /// and actual length (a quantity of one). With a pricing engine the item gets its pricing.
        /// </summary>
        public Item CreateManualEntryItem(string name, Guid? materialCategoryId, float stockLength, float actualLength,
            IPricingEngine pricingEngine, Guid orderTransactionId, Guid structureId)
        {
            var item = new IndividualItem(Guid.NewGuid())
            {
                Name = name,
                ItemType = ItemAndPieceType.Manual,
                OrderTransactionId = orderTransactionId,
                StructureId = structureId,
            };

            var piece = new Piece(item.Id, name, stockLength, actualLength, ItemAndPieceType.Manual, materialCategoryId, null)
            {
                Quantity = 1,
            };
            item.Pieces.Add(piece);
            item.TotalQuantity = 1;

            if (pricingEngine != null)
            {
                item.GetPricings().Add(pricingEngine.CreatePricing(item.Id, PricingOwnerType.Item));
            }

            return item;
        }

        /// <summary>
        /// A manual entry item as above, costed under the facility: the material cost category that
        /// the facility's default material cost scheme gives its material category (none where the
        /// facility has no scheme or the item no material category).
        /// </summary>
        public Item CreateManualEntryItem(string name, Guid? materialCategoryId, float stockLength, float actualLength,
            IOrganization facility, IPricingEngine pricingEngine, Guid orderTransactionId, Guid structureId)
        {
            var item = CreateManualEntryItem(name, materialCategoryId, stockLength, actualLength, pricingEngine, orderTransactionId, structureId);

            if (facility != null && pricingEngine != null && materialCategoryId.HasValue)
            {
                var scheme = pricingEngine.GetDefaultMaterialCostSchemeInFacility(facility);
                if (scheme != null)
                {
                    item.MaterialCostCategoryId = pricingEngine.GetMaterialCostCategoryForMaterialCategory(scheme.Id, materialCategoryId.Value)?.Id;
                }
            }

            return item;
        }

        /// <summary>
        /// A piece of the item made from the model's member piece (its material, its id as the model
        /// entity piece and its length) or, with no member piece, from the consolidation group (its
        /// material, length and quantity); a quantity of one otherwise. The framing model reference,
        /// when given, supplies the length the model member piece lacks. The piece is not added to
        /// the item: the caller adds it.
        /// </summary>
        public Piece CreatePiece(ItemAndPieceType pieceType, Item item, FramingModelReference framingModelReference, IMemberPiece memberPiece,
            IConsolidationGroup consolidationGroup = null)
        {
            IMaterialProduct material = memberPiece?.Material;
            float length = (memberPiece as IEntityPiece)?.Length ?? 0f;
            float quantity = 1f;

            if (memberPiece == null && consolidationGroup != null)
            {
                material = MaterialApi.Definitions.FindIMaterial(consolidationGroup.MaterialID);
                length = consolidationGroup.ActualLength;
                quantity = consolidationGroup.Quantity;
            }

            if (length <= 0f && framingModelReference?.ModelEntitiesLength != null)
            {
                length = (float)framingModelReference.ModelEntitiesLength.Value;
            }

            var piece = CreatePiece<Piece>(item, pieceType, material, material?.Name ?? consolidationGroup?.Name);
            piece.StockLength = length;
            piece.ActualMeasurement = length;
            piece.Quantity = quantity;
            piece.ModelEntityPieceId = memberPiece?.ID;
            PieceManagerBC.CalculateVolumesAndWeight(piece);
            return piece;
        }

        /// <summary>
        /// A new piece of the given kind for the item, of the material (its key and category) and
        /// named as given (the material's name when no name is given), with a quantity of one. It is
        /// not added to the item.
        /// </summary>
        public T CreatePiece<T>(Item item, ItemAndPieceType pieceType, IMaterialProduct material, string name) where T : Piece, new()
        {
            // A new piece has its own id (Piece and CompositePiece take it in their constructors).
            var piece = (T)Activator.CreateInstance(typeof(T), Guid.NewGuid());
            piece.ItemsId = item?.Id ?? Guid.Empty;
            piece.PieceType = pieceType;
            piece.Material = material;
            piece.MaterialCategoriesID = material?.Key?.MaterialCategoryKey;
            piece.Name = string.IsNullOrEmpty(name) ? material?.Name : name;
            piece.Description = material?.Description;
            piece.Quantity = 1f;
            return piece;
        }

        /// <summary>
        /// Fills the composite item from the model item: the item gets its composite piece (one is
        /// made when it has none), the first piece joins it, then one supply piece for each other
        /// kind of member piece the model item holds. Each supply piece's quantity is the number of
        /// the model's member pieces similar to it (same material and length), as the import's
        /// similarity check expects.
        /// </summary>
        public void AddCompositePieces(IModelEntityItem modelItem, Item item, IMemberPiece firstMemberPiece, Piece firstPiece)
        {
            var compositeItem = item as CompositeItem;
            if (compositeItem == null || modelItem == null)
            {
                return;
            }

            if (compositeItem.CompositePiece == null)
            {
                var compositePiece = CreatePiece<CompositePiece>(item, ItemAndPieceType.Composite, null, item.Name);
                item.Pieces.Insert(0, compositePiece);
            }

            var memberPieces = (modelItem.MemberPieces ?? Enumerable.Empty<IMemberPiece>()).Where(m => m.Material != null).ToList();
            var supplyPieces = new List<Piece>();

            if (firstPiece != null)
            {
                firstPiece.PieceType = ItemAndPieceType.Supply;
                supplyPieces.Add(firstPiece);
            }

            foreach (var memberPiece in memberPieces)
            {
                if (memberPiece == firstMemberPiece || supplyPieces.Any(p => AreSimilarPieces(p, ItemAndPieceType.Supply, memberPiece)))
                {
                    continue;
                }
                supplyPieces.Add(CreatePiece(ItemAndPieceType.Supply, item, null, memberPiece));
            }

            foreach (var supplyPiece in supplyPieces)
            {
                int count = memberPieces.Count(m => AreSimilarPieces(supplyPiece, ItemAndPieceType.Supply, m));
                supplyPiece.Quantity = Math.Max(count, 1);
                PieceManagerBC.CalculateVolumesAndWeight(supplyPiece);
                compositeItem.CompositePiece.Pieces.Add(supplyPiece);
            }
        }

        /// <summary>
        /// Whether the piece is one the model's member piece would make: of the given kind (a
        /// supply piece is matched whatever kind the stored piece has), of the same material and,
        /// where the member piece has a length, of the same length.
        /// </summary>
        public bool AreSimilarPieces(Piece piece, ItemAndPieceType pieceType, IMemberPiece memberPiece)
        {
            if (piece == null || memberPiece == null || memberPiece.Material == null)
            {
                return false;
            }

            if (pieceType != ItemAndPieceType.Supply && piece.PieceType != pieceType)
            {
                return false;
            }

            if (!Equals(piece.MaterialKey, memberPiece.Material.Key))
            {
                return false;
            }

            var entityPiece = memberPiece as IEntityPiece;
            return entityPiece == null || PrecisionHelper.IsWithinTolerance(piece.ActualMeasurement, entityPiece.Length);
        }

        /// <summary>
        /// Whether the piece is the one the consolidation group (a bill of materials line) would
        /// make: of the given kind, of the group's material and its length.
        /// </summary>
        public bool AreSimilarPieces(Piece piece, ItemAndPieceType pieceType, IConsolidationGroup consolidationGroup)
        {
            if (piece == null || consolidationGroup == null)
            {
                return false;
            }

            return piece.PieceType == pieceType
                && piece.MaterialId == consolidationGroup.MaterialID
                && PrecisionHelper.IsWithinTolerance(piece.ActualMeasurement, consolidationGroup.ActualLength);
        }

        /// <summary>
        /// A new item of the transaction's structure from the material: a composite item (one
        /// composite piece holding one piece of each of its members' materials) for a composite
        /// material, otherwise an individual item with one piece. Its pieces get the stock and
        /// actual lengths, the item the quantity and the name (the material's when none is given);
        /// it is priced by the pricing engine and costed under the facility's material cost scheme.
        /// </summary>
        public Item ConvertMaterial2Item(IMaterialProduct material, float quantity, float stockLength, float actualLength, string name,
            IOrganization facility, IPricingEngine pricingEngine, Guid orderTransactionId, Guid structureId)
        {
            string itemName = string.IsNullOrEmpty(name) ? material?.Name : name;
            Item item;

            if (material is IComposite)
            {
                var compositeItem = new CompositeItem(Guid.NewGuid()) { ItemType = ItemAndPieceType.Composite, CalculatedQuantity = quantity };
                var compositePiece = CreatePiece<CompositePiece>(compositeItem, ItemAndPieceType.Composite, material, itemName);
                compositePiece.StockLength = stockLength;
                compositePiece.ActualMeasurement = actualLength;
                compositeItem.Pieces.Add(compositePiece);
                item = compositeItem;
            }
            else
            {
                var individualItem = new IndividualItem(Guid.NewGuid()) { ItemType = ItemAndPieceType.Individual, CalculatedQuantity = quantity };
                var piece = CreatePiece<Piece>(individualItem, ItemAndPieceType.Individual, material, itemName);
                piece.StockLength = stockLength;
                piece.ActualMeasurement = actualLength;
                PieceManagerBC.CalculateVolumesAndWeight(piece);
                individualItem.Pieces.Add(piece);
                item = individualItem;
            }

            item.Name = itemName;
            item.Description = material?.Description;
            item.OrderTransactionId = orderTransactionId;
            item.StructureId = structureId;
            item.TotalQuantity = quantity;
            PriceAndCost(item, material, facility, pricingEngine);
            return item;
        }

        /// <summary>
        /// The individual item as a composite item: a new composite item of the same name,
        /// transaction, structure and quantity, whose composite piece (of the item's material)
        /// holds the item's pieces, priced by the pricing engine.
        /// </summary>
        public CompositeItem ConvertIndividualItemToCompositeItem(IndividualItem individualItem, IPricingEngine pricingEngine)
        {
            if (individualItem == null)
            {
                return null;
            }

            var compositeItem = new CompositeItem(Guid.NewGuid())
            {
                ItemType = ItemAndPieceType.Composite,
                Name = individualItem.Name,
                Description = individualItem.Description,
                OrderTransactionId = individualItem.OrderTransactionId,
                StructureId = individualItem.StructureId,
                ApplicationCategoryId = individualItem.ApplicationCategoryId,
                MaterialCostCategoryId = individualItem.MaterialCostCategoryId,
                CalculatedQuantity = individualItem.CalculatedQuantity,
                TotalQuantity = individualItem.TotalQuantity,
            };

            var firstPiece = individualItem.Piece;
            var compositePiece = CreatePiece<CompositePiece>(compositeItem, ItemAndPieceType.Composite, firstPiece?.Material, individualItem.Name);
            compositePiece.StockLength = firstPiece?.StockLength ?? 0f;
            compositePiece.ActualMeasurement = firstPiece?.ActualMeasurement ?? 0f;
            compositeItem.Pieces.Add(compositePiece);

            foreach (var piece in individualItem.Pieces.ToList())
            {
                piece.ItemsId = compositeItem.Id;
                piece.ParentPiecesID = compositePiece.Id;
                compositePiece.Pieces.Add(piece);
            }

            if (pricingEngine != null)
            {
                compositeItem.GetPricings().Add(pricingEngine.CreatePricing(compositeItem.Id, PricingOwnerType.Item));
            }

            return compositeItem;
        }

        /// <summary>
        /// A new aggregate item of the transaction's structure from the material: one piece of the
        /// material (its lengths are set by the caller), the quantity given, priced by the pricing
        /// engine and costed under the facility's material cost scheme.
        /// </summary>
        public Item ConvertMaterial2AggregateItem(IMaterialProduct material, float quantity, IOrganization facility, IPricingEngine pricingEngine,
            Guid orderTransactionId, Guid structureId)
        {
            var item = new AggregateItem(Guid.NewGuid())
            {
                ItemType = ItemAndPieceType.Aggregate,
                Name = material?.Name,
                Description = material?.Description,
                OrderTransactionId = orderTransactionId,
                StructureId = structureId,
                CalculatedQuantity = quantity,
                TotalQuantity = quantity,
            };

            var piece = CreatePiece<Piece>(item, ItemAndPieceType.Aggregate, material, material?.Name);
            piece.Quantity = quantity;
            item.Pieces.Add(piece);
            PriceAndCost(item, material, facility, pricingEngine);
            return item;
        }

        /// <summary>
        /// Rebuilds the item with another material (the add materials dialog's edit, when the
        /// material changes): its pieces give way to one piece of the material (a composite piece for
        /// a composite item) with the stock and actual lengths given; the item keeps the total
        /// quantity and takes the name given (the material's when none is given).
        /// </summary>
        public void ReplaceItemWithMaterial(Item item, IMaterialProduct material, float totalQuantity, float stockLength, float actualLength, string name)
        {
            if (item == null)
            {
                return;
            }

            string itemName = string.IsNullOrEmpty(name) ? material?.Name : name;
            Piece piece = item is CompositeItem
                ? CreatePiece<CompositePiece>(item, ItemAndPieceType.Composite, material, itemName)
                : CreatePiece<Piece>(item, item.ItemType == ItemAndPieceType.Manual ? ItemAndPieceType.Individual : item.ItemType, material, itemName);
            piece.StockLength = stockLength;
            piece.ActualMeasurement = actualLength;
            PieceManagerBC.CalculateVolumesAndWeight(piece);

            item.Pieces.Clear();
            item.Pieces.Add(piece);
            if (item.ItemType == ItemAndPieceType.Manual)
            {
                item.ItemType = ItemAndPieceType.Individual;
            }
            item.Name = itemName;
            item.Description = material?.Description;
            item.TotalQuantity = totalQuantity;
        }

        /// <summary>
        /// Rebuilds the item as a manual entry (the add materials dialog's edit, when a manual entry
        /// replaces the material): one manual piece of the material category, named as given, with
        /// the stock and actual lengths given; the item becomes a manual item and keeps the total
        /// quantity.
        /// </summary>
        public void ReplaceItemWithManualEntryMaterial(Item item, Guid? materialCategoryId, string name, float totalQuantity, float stockLength, float actualLength)
        {
            if (item == null)
            {
                return;
            }

            var piece = new Piece(item.Id, name, stockLength, actualLength, ItemAndPieceType.Manual, materialCategoryId, null)
            {
                Quantity = 1,
            };

            item.Pieces.Clear();
            item.Pieces.Add(piece);
            item.ItemType = ItemAndPieceType.Manual;
            item.Name = name;
            item.TotalQuantity = totalQuantity;
        }

        /// <summary>
        /// Gives the new item its pricing and the material cost category the facility's default
        /// material cost scheme gives its material's category.
        /// </summary>
        private static void PriceAndCost(Item item, IMaterialProduct material, IOrganization facility, IPricingEngine pricingEngine)
        {
            if (pricingEngine == null)
            {
                return;
            }

            item.GetPricings().Add(pricingEngine.CreatePricing(item.Id, PricingOwnerType.Item));

            var materialCategoryId = material?.Key?.MaterialCategoryKey;
            if (facility != null && materialCategoryId.HasValue)
            {
                var scheme = pricingEngine.GetDefaultMaterialCostSchemeInFacility(facility);
                if (scheme != null)
                {
                    item.MaterialCostCategoryId = pricingEngine.GetMaterialCostCategoryForMaterialCategory(scheme.Id, materialCategoryId.Value)?.Id;
                }
            }
        }
    }
}
