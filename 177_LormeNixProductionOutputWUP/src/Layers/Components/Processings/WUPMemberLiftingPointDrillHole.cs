/*
 * Extends a member drill hole with a reference point fixed at construction; the inherited Write
 * and WritePAFCircular never read it, so it only carries data for callers.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.Foundation.Units;
    using LormeNix.ProductionShared.OutputSecurity;
    using LormeNix.Production.Output.WUP.Enums;
    using LormeNix.Production.Output.WUP.Utilities;
    using LormeNix.ProductionShared.Geometry;

    public class WUPMemberLiftingPointDrillHole : WUPMemberDrillHole
    {
        FPoint _referencePoint;

        public WUPMemberLiftingPointDrillHole(FPoint referencePoint, WUPDrillDirection direction, double diameter, double signedDepth,
            double x = 0, double y = 0, double z = 0) :
            base(direction, diameter, signedDepth, x, y, z)
        {
            _referencePoint = referencePoint;
        }

        public FPoint ReferencePoint { get => _referencePoint; }
    }
}
