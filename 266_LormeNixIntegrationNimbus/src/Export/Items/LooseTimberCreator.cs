/*
 * Exports items made of one lumber piece as loose timber line items, grouping pieces by item name,
 * material and stock length. TryAdd accepts a piece only if it is an EntityPiece with lumber
 * material. It asks the facility's StockLengthProvider for the stock length that covers the
 * piece's overall length and wraps the result in a LooseLumber record. CreateModelLineItems keeps
 * one record per item ID, groups records by their LumberKey and aggregates each group's pieces.
 * Each group becomes a line item that carries the stock length and the summed quantity. The record
 * set is filled by TryAdd and read by CreateModelLineItems, so every TryAdd call must come first.
 */
namespace LormeNix.Integration.Nimbus.Export.Items
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Integration.FramingModel;
    using LormeNix.Integration.Nimbus.Export.Materials;
    using LormeNix.Integration.Nimbus.Export.Utilities;
    using LormeNix.Integration.Nimbus.PamirModels;
    using LormeNix.Integration.Nimbus.Services;
    using LormeNix.Integration.Nimbus.Utilities;
    using BelvoDex.Gateways.Designer.Client;
    using BelvoDex.Gateways.Designer.Client.Export;
    using BelvoDex.Gateways.Designer.Client.Interfaces;
    using LormeNix.Materials.Common;
    using LormeNix.MaterialManagement.BusinessInterfaces;

    internal class LooseTimberCreator : IModelLineItemCreator
    {
        /// <summary>
        /// LooseLumber does not override equality, and TryAdd builds a new instance on every call,
        /// so this set never merges entries; the duplicate removal by ID happens later.
        /// </summary>
        private readonly HashSet<LooseLumber> _looseTimber = new HashSet<LooseLumber>();
        private readonly IExportLengthConverter _lengthConverter = new ExportLengthConverter();
        private readonly StockLengthProvider _stockLengthProvider;
        private ICostingService _costingService;

        public LooseTimberCreator(Guid facilityId, ICostingService costingService)
        {
            // Stock lengths are looked up for the facility given at construction, so one creator
            // serves one facility.
            this._stockLengthProvider = new StockLengthProvider(facilityId);
            this._costingService = costingService;
        }

        public bool TryAdd(IModelEntityItem modelEntityItem)
        {
            int totalPieces = modelEntityItem.MemberPieces.Count();
            if (totalPieces.Equals(1))
            {
                // The cast yields null for a piece that is not an EntityPiece, and such a piece is
                // rejected without being stored.
                EntityPiece piece = modelEntityItem.MemberPieces.First() as EntityPiece;
                if (piece != null && piece.Material is ILumber)
                {
                    decimal overallLength = Convert.ToDecimal(piece.Length);
                    // The stock length is fixed here, when the item is added, and it later decides
                    // which group the piece joins.
                    decimal stockLength = this._stockLengthProvider.GetStockLengthForPiece(piece.Material, overallLength);

                    this._looseTimber.Add(new LooseLumber(modelEntityItem, piece, overallLength, stockLength));
                    return true;
                }
            }

            return false;
        }

        public IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            List<IModelLineItemSyncAdapter> items = new List<IModelLineItemSyncAdapter>();

            // Sort the lumber by material and length.
            IEnumerable<IGrouping<LumberKey, LooseLumber>> items3 = this._looseTimber
                .ToLookup(x => x.EntityItem.ID)
                .Select(x => x.First())
                .GroupBy(x => x.LumberKey);

            foreach (IGrouping<LumberKey, LooseLumber> lumberGroup in items3)
            {
                LooseLumber modelItem = lumberGroup.First();
                MaterialAggregator materialAggregator = new MaterialAggregator(modelItem.EntityItem, this._lengthConverter, this._costingService);
                foreach (LooseLumber lumber in lumberGroup)
                {
                    // Each piece passes its ply count as the quantity, together with the group's
                    // stock length and its own overall length.
                    materialAggregator.TryAddMaterial(lumber.EntityPiece, lumber.EntityPiece.Plies, lumber.LumberKey.StockLength, lumber.OverallLength);
                }

                List<IMaterialAdapter> materialAdapters = materialAggregator.GetMaterialAdapters().ToList();
                var materialAdapter = new ModelLineItemSyncAdapter()
                {
                    Grouping = grouping,
                    ItemProductType = default(ProductType),
                    LineItemAdapter = new LooseTimberLineItemAdapter()
                    {
                        Cost = materialAdapters.Sum(m => m.TotalCost),
                        Description = modelItem.EntityPiece.Material.Name,
                        Label = modelItem.EntityItem.Name,
                        Price = 0.0M,
                        Quantity = (short)materialAdapters.Sum(m => m.Quantity),
                        Length = lumberGroup.Key.StockLength
                    },
                    MaterialAdapters = materialAdapters
                };

                items.Add(materialAdapter);
            }

            return items;
        }

        /// <summary>
        /// A value-type grouping key whose default field-wise equality defines a loose timber line
        /// item.
        /// </summary>
        private struct LumberKey
        {
            public string Name { get; set; }

            public Guid MaterialId { get; set; }

            public decimal StockLength { get; set; }
        }

        /// <summary>
        /// Holds an accepted item, its single lumber piece, the piece's overall length and the key
        /// computed at add time.
        /// </summary>
        private class LooseLumber
        {
            public LooseLumber(IModelEntityItem modelEntityItem, EntityPiece entityPiece, decimal overallLength, decimal stockLength)
            {
                this.EntityItem = modelEntityItem;
                this.EntityPiece = entityPiece;
                this.OverallLength = overallLength;

                this.LumberKey = new LumberKey()
                {
                    MaterialId = entityPiece.Material.Id,
                    Name = modelEntityItem.Name,
                    StockLength = stockLength,
                };
            }

            public IModelEntityItem EntityItem { get; set; }

            public EntityPiece EntityPiece { get; set; }

            public decimal OverallLength { get; set; }

            public LumberKey LumberKey { get; set; }
        }
    }
}
