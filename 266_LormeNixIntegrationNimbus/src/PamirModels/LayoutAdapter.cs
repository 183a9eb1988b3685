/*
 * A named layout with its drawing held as SVG markup text.
 */
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class LayoutAdapter : ILayoutAdapter
    {
        public string Name { get; set; }
        public string ImageSvg { get; set; }
    }
}
