using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.API;
using MaterialListType = LormeNix.Materials.Model.MaterialListType;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using Piece = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The add materials dialogs' copies of a prototype item and their composite pieces.
    /// </summary>
    public partial class ItemCreatorUpdater
    {
        /// <summary>
        /// A new item made from the existing one (the add materials dialog's prototype): a deep copy
        /// of the item, its pieces, pricing, tracking points and the rest. With
        /// <paramref name="createNewIds"/> the copy and all it holds get new ids (an added item);
        /// without, the ids stay (an edit replacing the item it was made from). Without
        /// <paramref name="copyPricing"/> the copy has no pricing. With
        /// <paramref name="clearParentIds"/> the copy belongs to no set, structure or transaction
        /// (it is placed later, under another structure). Each of its top pieces takes the stock
        /// length and its rounding and alternate length costing flags. An application category
        /// given makes the item's application category; a facility gives the item the facility's
        /// tracking points it does not hold.
        /// </summary>
        public Item CreateNewItemFromExistingItem(Item existingItem, bool copyPricing, bool isRoundedToStockLength, float stockLength,
            bool isAlternateLengthCosting, bool createNewIds, bool clearParentIds, MaterialListType? categoryType = null, Guid? categoryId = null,
            Facility facility = null)
        {
            if (existingItem == null)
            {
                return null;
            }

            Item newItem;
            if (createNewIds)
            {
                // The copy's parents are mapped onto themselves, so only the item and its
                // children get new ids.
                var idDictionary = new Dictionary<Guid, Guid>();
                idDictionary[existingItem.StructureId] = existingItem.StructureId;
                idDictionary[existingItem.OrderTransactionId] = existingItem.OrderTransactionId;
                if (existingItem.SetId.HasValue)
                {
                    idDictionary[existingItem.SetId.Value] = existingItem.SetId.Value;
                }

                newItem = (Item)existingItem.GetCopy(idDictionary);
                newItem.SetDbId = existingItem.SetDbId;
                newItem.StructureDbId = existingItem.StructureDbId;
                newItem.OrderTransactionDbId = existingItem.OrderTransactionDbId;
            }
            else
            {
                newItem = (Item)existingItem.Clone();
            }

            if (!copyPricing)
            {
                newItem.GetPricings().Clear();
            }

            if (clearParentIds)
            {
                newItem.SetId = null;
                newItem.SetDbId = null;
                newItem.StructureId = Guid.Empty;
                newItem.StructureDbId = 0;
                newItem.OrderTransactionId = Guid.Empty;
                newItem.OrderTransactionDbId = 0;
            }

            foreach (Piece piece in newItem.Pieces)
            {
                piece.IsRoundedToStockLength = isRoundedToStockLength;
                piece.IsAlternateLengthCosting = isAlternateLengthCosting;
                piece.StockLength = stockLength;
            }

            if (categoryId.HasValue && categoryId.Value != Guid.Empty &&
                (categoryType == MaterialListType.Application || categoryType == MaterialListType.ApplicationCategory))
            {
                newItem.ApplicationCategoryId = categoryId;
            }

            if (facility != null)
            {
                ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().SetTrackingPointsForItem(newItem, facility);
            }

            return newItem;
        }

        /// <summary>
        /// Rebuilds the composite piece's member pieces from its composite material: one supply
        /// piece for each member of the material whose id is among
        /// <paramref name="selectedMemberItemIds"/> (those in the chosen configuration), with the
        /// member's quantity and length where the material gives them. A member without a length
        /// takes <paramref name="actualLength"/>, or the composite piece's length where that is 0;
        /// <paramref name="stockLength"/> (0: the member's length) is each piece's stock length. The
        /// item keeps its pricing; with a pricing engine an item without one gets it.
        /// </summary>
        public void UpdatePiecesOfCompositeItem(CompositeItem compositeItem, float stockLength, float actualLength,
            IEnumerable<Guid> selectedMemberItemIds, IPricingEngine pricingEngine)
        {
            CompositePiece compositePiece = compositeItem?.CompositePiece;
            if (compositePiece == null)
            {
                return;
            }

            var compositeMaterial = compositePiece.MaterialKey == null ? null : MaterialApi.Definitions.FindMaterial(compositePiece.MaterialKey) as CompositeMaterialHandle;
            if (compositeMaterial == null)
            {
                return;
            }

            var selectedIds = new HashSet<Guid>(selectedMemberItemIds ?? Enumerable.Empty<Guid>());
            var memberPieces = new List<Piece>();

            foreach (CompositeMemberHandle member in compositeMaterial.CompositeMemberCollection)
            {
                if (!selectedIds.Contains(member.Id))
                {
                    continue;
                }

                var material = MaterialApi.Definitions.FindProduct(member.MaterialKey);
                var piece = CreatePiece<Piece>(compositeItem, ItemAndPieceType.Supply, material, null);
                float length = member.IsLengthValid && member.LengthValue > 0f
                    ? member.LengthValue
                    : (actualLength > 0f ? actualLength : compositePiece.ActualMeasurement);

                piece.ParentPiecesID = compositePiece.Id;
                piece.ParentPiecesDbID = compositePiece.DatabaseId;
                piece.Quantity = member.IsQuantityValid ? member.QuantityValue : 1f;
                piece.ActualMeasurement = length;
                piece.StockLength = stockLength > 0f ? stockLength : length;
                piece.IsRoundedToStockLength = compositePiece.IsRoundedToStockLength;
                piece.IsAlternateLengthCosting = compositePiece.IsAlternateLengthCosting;
                PieceManagerBC.CalculateVolumesAndWeight(piece);
                memberPieces.Add(piece);
            }

            compositePiece.Pieces.Clear();
            foreach (var piece in memberPieces)
            {
                compositePiece.Pieces.Add(piece);
            }

            if (pricingEngine != null && compositeItem.Pricing == null)
            {
                compositeItem.GetPricings().Add(pricingEngine.CreatePricing(compositeItem.Id, PricingOwnerType.Item));
            }
        }
    }
}
