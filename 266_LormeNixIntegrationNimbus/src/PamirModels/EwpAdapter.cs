/*
 * Engineered wood product material that adds type, manufacturer, description, thickness and depth
 * to the MaterialAdapter fields.
 */
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class EwpAdapter : MaterialAdapter, IEngineeredWoodProductAdapter
    {
        public string EwpType { get; set; }

        public string Manufacturer { get; set; }

        public string Description { get; set; }

        public decimal Thickness { get; set; }

        public decimal Depth { get; set; }
    }
}
