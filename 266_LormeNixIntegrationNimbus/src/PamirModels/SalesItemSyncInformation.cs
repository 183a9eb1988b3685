/*
 * Per-sales-item sync values: the ids, total price and preview truss mark, all publicly settable.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    public class SalesItemSyncInformation : ISalesItemSyncInformation
    {
        public long SalesItemId { get; set; }
        public long ClientId { get; set; }
        public decimal TotalPrice { get; set; }
        public string PreviewTrussMark { get; set; }
    }
}
