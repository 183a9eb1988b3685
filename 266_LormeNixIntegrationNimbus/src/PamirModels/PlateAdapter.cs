/*
 * Plate material that adds type, kind, manufacturer, width and length to the MaterialAdapter
 * fields, all freely settable.
 */
using System;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class PlateAdapter : MaterialAdapter, IPlateAdapter
    {
        public string Type { get; set; }

        public string Kind { get; set; }

        public string Manufacturer { get; set; }

        public decimal Width { get; set; }

        public decimal Length { get; set; }
    }
}
