/*
 * Line item for a sheathing entity: label and description both take the entity's name, cost and
 * quantity come from the caller, and price starts at zero.
 */
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class SheathingLineItemAdapter : LineItemAdapter, ISheetingLineItemAdapter
    {
        public SheathingLineItemAdapter(IModelEntityItem modelEntityItem, decimal cost, short quantity)
        {
            Cost = cost;
            Description = modelEntityItem.Name;
            Label = modelEntityItem.Name;
            Price = decimal.Zero;
            Quantity = quantity;
        }
    }
}
