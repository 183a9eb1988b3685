/*
 * Abstract base for frame and sheathing line items, holding label, description, length, a short
 * quantity, cost and price.
 */
namespace LormeNix.Integration.Nimbus.PamirModels
{
    using BelvoDex.Gateways.Designer.Client.Export;

    internal abstract class LineItemAdapter : ILineItemAdapter
    {
        public string Label { get; set; }
        public string Description { get; set; }
        public decimal Length { get; set; }
        public short Quantity { get; set; }
        public decimal Cost { get; set; }
        public decimal Price { get; set; }
    }
}
