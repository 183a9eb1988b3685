/*
 * Collects items that consist of a single sheet-material piece and exports one sheathing line item
 * for each distinct item name. TryAdd filters and stores items in a set that CreateModelLineItems
 * later reads, so the TryAdd calls must come first. CreateModelLineItems keeps one item per ID,
 * groups the remaining items by name and adds each item's piece to a MaterialAggregator as one
 * unit. The summed cost and quantity, together with the group's first item, go to the
 * SheathingLineItemAdapter constructor.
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
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using BelvoDex.Gateways.Designer.Client;
    using BelvoDex.Gateways.Designer.Client.Export;
    using BelvoDex.Gateways.Designer.Client.Interfaces;

    internal class SheathingCreator : IModelLineItemCreator
    {
        private readonly HashSet<IModelEntityItem> _sheathingItems = new HashSet<IModelEntityItem>();
        private readonly IExportLengthConverter _lengthConverter = new ExportLengthConverter();
        private ICostingService _costingService;

        public SheathingCreator(ICostingService costingService)
        {
            this._costingService = costingService;
        }

        /// <summary>
        /// An `is` test is false for a null material, so no separate null check is needed; an item
        /// with zero pieces fails the count check before First() is reached.
        /// </summary>
        public bool TryAdd(IModelEntityItem modelEntityItem)
        {
            int totalPieces = modelEntityItem.MemberPieces.Count();
            if (totalPieces.Equals(1) && modelEntityItem.MemberPieces.First().Material is ISheet)
            {
                this._sheathingItems.Add(modelEntityItem);
                return true;
            }

            return false;
        }

        public IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            List<IModelLineItemSyncAdapter> items = new List<IModelLineItemSyncAdapter>();

            // Group the unique items by name.
            IEnumerable<IGrouping<string, IModelEntityItem>> items2 = this._sheathingItems
                .ToLookup(x => x.ID)
                .Select(x => x.First())
                .GroupBy(x => x.Name);

            foreach (IGrouping<string, IModelEntityItem> item in items2)
            {
                // The first item of the group is the one handed to the line item adapter, so any
                // detail it reads from the item comes from that item alone.
                IModelEntityItem modelItem = item.First();

                MaterialAggregator materialAggregator = new MaterialAggregator(modelItem, this._lengthConverter, this._costingService);
                foreach (IModelEntityItem subItem in item)
                {
                    // Each item adds one unit with zero lengths, so four same-named sheets
                    // contribute four units to the aggregator.
                    materialAggregator.TryAddMaterial(subItem.MemberPieces.First(), 1, 0M, 0M);
                }

                List<IMaterialAdapter> materialAdapters = materialAggregator.GetMaterialAdapters().ToList();
                // The summed quantity is cast to short when it is passed to the adapter, and
                // values above 32767 wrap in an unchecked context.
                int totalLumberQuantity = materialAdapters.Sum(m => m.Quantity);
                var materialAdapter = new ModelLineItemSyncAdapter()
                {
                    Grouping = grouping,
                    ItemProductType = default(ProductType),
                    LineItemAdapter = new SheathingLineItemAdapter(modelItem, materialAdapters.Sum(m => m.TotalCost), (short)totalLumberQuantity),
                    MaterialAdapters = materialAdapters
                };

                items.Add(materialAdapter);
            }

            return items;
        }
    }
}
