/*
 * Collects model entity items that consist of a single hanger piece and exports one line item for
 * each distinct material, with the item count as the quantity. TryAdd filters and stores items in
 * a set, and CreateModelLineItems reads that set, so the TryAdd calls for an export must all come
 * first. Unlike the fastener path, the aggregator here receives only the first item's piece, once,
 * with the whole group's count as its quantity. Line cost is the sum of the aggregator's adapter
 * costs, and price is always zero.
 */
namespace LormeNix.Integration.Nimbus.Export.Items
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.FabricatedItems;
    using LormeNix.Integration.FramingModel;
    using LormeNix.Integration.Nimbus.Export.Materials;
    using LormeNix.Integration.Nimbus.PamirModels;
    using LormeNix.Integration.Nimbus.Services;
    using LormeNix.Integration.Nimbus.Utilities;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.ModelAccess.Interface;
    using BelvoDex.Gateways.Designer.Client;
    using BelvoDex.Gateways.Designer.Client.Export;
    using BelvoDex.Gateways.Designer.Client.Interfaces;

    internal class HangerCreator : IModelLineItemCreator
    {
        private readonly HashSet<IModelEntityItem> _hangerItems = new HashSet<IModelEntityItem>();
        private readonly ICostingService _costingService;
        private readonly IExportLengthConverter _lengthConverter = new ExportLengthConverter();

        public HangerCreator(ICostingService costingService)
        {
            this._costingService = costingService;
        }

        /// <summary>
        /// Accepts an item only when it has exactly one member piece and that piece's material
        /// product is non-null with the hanger type; otherwise nothing is stored and false is
        /// returned.
        /// </summary>
        public bool TryAdd(IModelEntityItem modelEntityItem)
        {
            int totalPieces = modelEntityItem.MemberPieces.Count();
            if (totalPieces.Equals(1))
            {
                IMaterialProduct material = modelEntityItem.MemberPieces.First().MaterialProduct;
                if (material != null && material.MaterialType == MaterialType.Hanger)
                {
                    this._hangerItems.Add(modelEntityItem);
                    return true;
                }
            }

            return false;
        }

        public IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            List<IModelLineItemSyncAdapter> items = new List<IModelLineItemSyncAdapter>();

            // Find the unique material used for each item (there really should only be one)...
            IEnumerable<IGrouping<Guid, IModelEntityItem>> items2 = this._hangerItems
                .ToLookup(x => x.ID)
                .Select(x => x.First())
                .GroupBy(x => x.MemberPieces.First().Material.Id);

            // Every group shares one material ID, so the items in it are treated as
            // interchangeable.
            foreach (IGrouping<Guid, IModelEntityItem> item in items2)
            {
                IModelEntityItem modelItem = item.First();
                // Five distinct items with the same hanger material give a quantity of 5; counts
                // above 32767 wrap in this unchecked short cast.
                short quantity = (short)item.Count();

                MaterialAggregator materialAggregator = new MaterialAggregator(modelItem, this._lengthConverter, this._costingService);

                // The group is represented by its first piece alone, passed once with the group's
                // count, rather than by one call per item.
                materialAggregator.TryAddMaterial(modelItem.MemberPieces.First(), quantity, 0M, 0M);
                List<IMaterialAdapter> materialAdapters = materialAggregator.GetMaterialAdapters().ToList();
                var materialAdapter = new ModelLineItemSyncAdapter()
                {
                    Grouping = grouping,
                    ItemProductType = default(ProductType),
                    LineItemAdapter = new HangerLineItemAdapter()
                    {
                        Cost = materialAdapters.Sum(m => m.TotalCost),
                        Description = modelItem.Name,
                        Label = modelItem.Name,
                        Price = 0.0M,
                        Quantity = quantity
                    },
                    MaterialAdapters = materialAdapters
                };

                items.Add(materialAdapter);
            }

            return items;
        }
    }
}
