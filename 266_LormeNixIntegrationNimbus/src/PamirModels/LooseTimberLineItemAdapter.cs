/*
 * An empty LineItemAdapter subclass that lets a line item be handled as an
 * ILooseTimberLineItemAdapter.
 */
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
  internal class LooseTimberLineItemAdapter : LineItemAdapter, ILooseTimberLineItemAdapter
  {
  }
}
