/*
 * Collects model entity items that consist of a single fastener piece and turns them into export
 * line items, one for each distinct material. TryAdd filters and stores candidate items in a
 * shared set, so every TryAdd call must come before CreateModelLineItems for those items to be
 * included. CreateModelLineItems keeps one item per ID and groups items by the material of their
 * only piece. It then feeds each group through a MaterialAggregator and sums the resulting
 * quantities and costs into a FastenerLineItemAdapter. Nothing in this class empties the set, so a
 * second CreateModelLineItems call exports the same items again.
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
    using LormeNix.Materials.ModelAccess.Interface;
    using BelvoDex.Gateways.Designer.Client;
    using BelvoDex.Gateways.Designer.Client.Export;
    using BelvoDex.Gateways.Designer.Client.Interfaces;

    internal class FastenerCreator : IModelLineItemCreator
    {
        /// <summary>
        /// The set drops repeated instances, but different instances can still share an ID, which
        /// is why CreateModelLineItems removes duplicates again by ID.
        /// </summary>
        private readonly HashSet<IModelEntityItem> _fastenerItems = new HashSet<IModelEntityItem>();
        private readonly IExportLengthConverter _lengthConverter = new ExportLengthConverter();
        private ICostingService _costingService;

        public FastenerCreator(ICostingService costingService)
        {
            this._costingService = costingService;
        }

        /// <summary>
        /// Returns true and stores the item only when it has exactly one member piece whose
        /// material product is non-null and of fastener type; adding the same instance twice
        /// returns true both times but stores it once.
        /// </summary>
        public bool TryAdd(IModelEntityItem modelEntityItem)
        {
            // An item with zero pieces fails this count check, so the First() calls below never
            // run on an empty sequence.
            int totalPieces = modelEntityItem.MemberPieces.Count();
            if (totalPieces.Equals(1))
            {
                IMaterialProduct material = modelEntityItem.MemberPieces.First().MaterialProduct;
                if (material != null && material.MaterialType == LormeNix.Materials.Common.MaterialType.Fastener)
                {
                    this._fastenerItems.Add(modelEntityItem);
                    return true;
                }
            }

            return false;
        }

        public IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            List<IModelLineItemSyncAdapter> items = new List<IModelLineItemSyncAdapter>();

            // Find the unique material used for each item (there really should only be one)...
            IEnumerable<IGrouping<Guid, IModelEntityItem>> items2 = this._fastenerItems
                .ToLookup(x => x.ID)
                .Select(x => x.First())
                .GroupBy(x => x.MemberPieces.First().Material.Id);

            // Each group holds every distinct item whose only piece uses one material ID, and its
            // first item supplies the name for the line item.
            foreach (IGrouping<Guid, IModelEntityItem> item in items2)
            {
                IModelEntityItem modelItem = item.First();
                MaterialAggregator materialAggregator = new MaterialAggregator(modelItem, this._lengthConverter, this._costingService);
                foreach (IModelEntityItem subItem in item)
                {
                    // Each item contributes one unit with zero stock and overall lengths; the
                    // aggregator decides how these units are combined into adapters.
                    materialAggregator.TryAddMaterial(subItem.MemberPieces.First(), 1, 0M, 0M);
                }

                List<IMaterialAdapter> materialAdapters = materialAggregator.GetMaterialAdapters().ToList();
                // Three items of one fastener material give a line quantity equal to the summed
                // adapter quantities; the later short cast wraps values above 32767 in an
                // unchecked context.
                int totalLumberQuantity = materialAdapters.Sum(m => m.Quantity);
                var materialAdapter = new ModelLineItemSyncAdapter()
                {
                    Grouping = grouping,
                    ItemProductType = default(ProductType),
                    LineItemAdapter = new FastenerLineItemAdapter()
                    {
                        Cost = materialAdapters.Sum(m => m.TotalCost),
                        Description = modelItem.Name,
                        Label = modelItem.Name,
                        Price = 0.0M,
                        Quantity = (short)totalLumberQuantity
                    },
                    MaterialAdapters = materialAdapters
                };

                items.Add(materialAdapter);
            }

            return items;
        }
    }
}
