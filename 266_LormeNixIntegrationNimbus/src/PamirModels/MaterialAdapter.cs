/*
 * Base material record extended by the plate, timber, board and EWP adapters; nothing here keeps
 * TotalCost equal to UnitCost times Quantity.
 */
using System;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class MaterialAdapter : IMaterialAdapter
    {
        public Guid MaterialId { get; set; }
        public string Name { get; set; }
        public int Quantity { get; set; }
        public decimal UnitCost { get; set; }
        public decimal TotalCost { get; set; }
        public decimal TotalCutLength { get; set; }
        public decimal StockLength { get; set; }
    }
}
