/*
 * A property bag that extends MaterialAdapter with fastener sizes, type, maker and package
 * quantity so it can serve as an IConnectorAdapter.
 */
using System;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
  internal class FastenerAdapter : MaterialAdapter, IConnectorAdapter
  {
    public string Manufacturer { get; set; }

    public string Type { get; set; }
    
    public decimal HeadDiameter { get; set; }
    
    public decimal Diameter { get; set; }

    public decimal Length { get; set; }
    
    public int PackageQuantity { get; set; }
  }
}
