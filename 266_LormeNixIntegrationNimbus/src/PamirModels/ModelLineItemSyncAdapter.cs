/*
 * Pairs one line item with its materials, product type and grouping for a model sync.
 * MaterialAdapters starts as an empty list, so callers can add to it without a null check.
 */
using System.Collections.Generic;
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    public class ModelLineItemSyncAdapter : IModelLineItemSyncAdapter
    {
        public ILineItemAdapter LineItemAdapter { get; set; }
        public IList<IMaterialAdapter> MaterialAdapters { get; set; } = new List<IMaterialAdapter>();

        public ProductType ItemProductType { get; set; }

        public string Grouping { get; set; }
    }
}
