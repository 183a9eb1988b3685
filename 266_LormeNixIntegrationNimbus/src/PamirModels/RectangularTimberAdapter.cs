/*
 * Rectangular timber material that adds thickness, depth, their nominal oversize values, wood
 * type, grade, species and treatment to the MaterialAdapter fields.
 */
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class RectangularTimberAdapter : MaterialAdapter, IRectangularTimberAdapter
    {
        public decimal Thickness { get; set; }

        public decimal Depth { get; set; }

        public decimal NominalOversizeThickness { get; set; }

        public decimal NominalOversizeDepth { get; set; }

        public string WoodType { get; set; }

        public string Grade { get; set; }

        public string Species { get; set; }

        public ITreatmentAdapter Treatment { get; set; }
    }
}
