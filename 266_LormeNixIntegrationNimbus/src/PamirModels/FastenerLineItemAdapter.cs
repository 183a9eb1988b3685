/*
 * Adds nothing to LineItemAdapter; it only lets a line item be handled as an
 * IConnectorLineItemAdapter.
 */
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
  internal class FastenerLineItemAdapter : LineItemAdapter, IConnectorLineItemAdapter
  {
  }
}
