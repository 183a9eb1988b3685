/*
 * Collects framing entities made only of engineered wood pieces and turns them into priced frame
 * line items. TryAdd is called for each entity and keeps those that qualify. CreateModelLineItems
 * later drops repeated entities by ID, expands each entity into its pieces, and groups pieces that
 * share material, label, stock length and ply count. Each group becomes one frame line item whose
 * quantity is the group size and whose cost is the sum of the materials its MaterialAggregator
 * reports.
 */
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Items;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Export.Materials;
using LormeNix.Integration.Nimbus.Export.Utilities;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Utilities.Logger.Interfaces;


namespace LormeNix.Integration.Nimbus.Export.Items
{
    internal class EWPCreator : IModelLineItemCreator
    {
        /// <summary>
        /// Filled by TryAdd and read only by CreateModelLineItems; nothing clears it, so a second
        /// CreateModelLineItems call reports the same items again.
        /// </summary>
        private readonly HashSet<IModelEntityItem> _ewpModelItems = new HashSet<IModelEntityItem>();
        private readonly IExportLengthConverter _lengthConverter = new ExportLengthConverter();

        /// <summary>
        /// Maps a piece's material and overall length to the stock length it is cut from; that
        /// stock length is part of the grouping key.
        /// </summary>
        private readonly StockLengthProvider _stockLengthProvider;
        private readonly ICostingService _costingService;
        public EWPCreator(Guid facilityId, ICostingService costingService)
        {
            _stockLengthProvider = new StockLengthProvider(facilityId);
            _costingService = costingService;
        }

        /// <summary>
        /// Accepts an entity only when it has at least one member piece and every piece is an
        /// IEntityPiece whose material is an I-shape or rectangular EWP. An entity with no pieces,
        /// or with any other kind of piece, is refused and left for another creator.
        /// </summary>
        public bool TryAdd(IModelEntityItem modelEntityItem)
        {
            if (modelEntityItem.MemberPieces.Any() == false)
            {
                return false;
            }
            if (!modelEntityItem.MemberPieces.All(m => m is IEntityPiece && (m.Material is IIShapeEWP || m.Material is IRectangularEWP)))
            {
                return false;
            }
            _ewpModelItems.Add(modelEntityItem);
            return true;
        }

        public IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            var modelLineItemSyncAdapters = new List<IModelLineItemSyncAdapter>();
            // Grouping is by EWPKey, a struct, so pieces fall in one group only when all four key
            // fields are equal. For example, three 'J1' pieces of one material, 2 plies, all
            // mapped to the same stock length make one item with Quantity 3.
            var groupedPieces = _ewpModelItems
                .ToLookup(x => x.ID, x => x) // There is a bug in SubSystem that can export the root of a model multiple times
                .Select(x => x.First())
                .SelectMany(x => x.MemberPieces.OfType<IEntityPiece>().Select(y => GetPiece(x, y)))
                .GroupBy(x => x.EWPKey);
            
            foreach (var group in groupedPieces)
            {
                // The first piece's entity stands for the whole group, although pieces in a group
                // may come from different entities.
                var frame = group.First().ModelEntityItem;
                var materialAggregator = new MaterialAggregator(frame, _lengthConverter, _costingService);
                foreach (var ewpPiece in group)
                {
                    // Each piece is added with its own ply count and overall length, but with the
                    // stock length shared by the group.
                    materialAggregator.TryAddMaterial(ewpPiece.EntityPiece, ewpPiece.EntityPiece.Plies, ewpPiece.EWPKey.StockLength, ewpPiece.OverallLength);
                }
                var materialAdapters = materialAggregator.GetMaterialAdapters().ToList();
                var frameId = group.First().ModelEntityItem.ID.ToString();
                // Cost is the sum of the aggregated material costs, while Price is left at zero.
                modelLineItemSyncAdapters.Add(new ModelLineItemSyncAdapter
                {
                    Grouping = grouping,
                    ItemProductType = ProductType.Frame,
                    LineItemAdapter = new FrameLineItemAdapter()
                    {
                        Cost = materialAdapters.Sum(m => m.TotalCost),
                        Description = group.First().EntityPiece.Material.Name,
                        Type = group.First().EntityPiece.Material.Name,
                        Label = group.Key.Label,
                        Length = group.Key.StockLength,
                        Price = decimal.Zero,
                        PlyCount = group.Key.Plies,
                        FrameId = frameId,
                        Quantity = (short)group.Count()
                    },
                    MaterialAdapters = materialAdapters
                });
            }
            return modelLineItemSyncAdapters;
        }

        private EWPPiece GetPiece(IModelEntityItem modelEntityItem, IEntityPiece entityPiece)
        {
            var overallLength = Convert.ToDecimal(entityPiece.Length);
            var stockLength = _stockLengthProvider.GetStockLengthForPiece(entityPiece.Material, overallLength);
            // Falls back to the entity's name when the piece has no label, so unlabelled pieces
            // from differently named entities land in separate groups.
            var ewpKey = new EWPKey
            {
                MaterialId = entityPiece.Material.Id,
                Label = !string.IsNullOrEmpty(entityPiece.Label) ? entityPiece.Label : modelEntityItem.Name,
                StockLength = stockLength,
                Plies = (short)entityPiece.Plies
            };
            return new EWPPiece
            {
                EWPKey = ewpKey,
                EntityPiece = entityPiece,
                OverallLength = overallLength,
                ModelEntityItem = modelEntityItem
            };
        }

        /// <summary>
        /// Keeps a piece together with its key, its parsed overall length and its owning entity, so
        /// the grouped pieces still carry what aggregation needs.
        /// </summary>
        private class EWPPiece
        {
            public EWPKey EWPKey { get; set; }
            public decimal OverallLength { get; set; }
            public IModelEntityItem ModelEntityItem { get; set; }
            public IEntityPiece EntityPiece { get; set; }
        }
        private struct EWPKey
        {
            public Guid MaterialId { get; set; }
            public string Label { get; set; }
            public decimal StockLength { get; set; }
            public short Plies { get; set; }
        }
    }
}
