/*
 * MaterialAdapter with one extra settable Manufacturer, exposed to the export client as an
 * IHangerAdapter.
 */
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
  internal class HangerAdapter : MaterialAdapter, IHangerAdapter
  {
    public string Manufacturer { get; set; }
  }
}
