/*
 * Turns a receptacle obstruction into a routing outline shifted along X by the panel spacing, then
 * writes it through the base routing writers. A rectangle becomes a counterclockwise polygon
 * written point by point. A circle becomes a two-point polygon written as one MP record. The
 * routing keyword comes from the scheme's selected opening trimming, passed to the base
 * constructor.
 */
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System.IO;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPReceptacleRouting : WUPRouting
    {
        private PolygonN _routingPolygon;
        private Enums.RoutingShape _shape;

        public WUPReceptacleRouting(IOutputAssemblyObstructionRecord obstructionRecord, double sheathingDepth, WUPScheme scheme, double spacing)
          : base(scheme.SelectedOpeningTrimming, sheathingDepth)
        {
            // Only the rectangular branch uses this translated outline; the circular branch reads
            // the record's raw points instead.
            PolygonN plyRouting = WUPGeometryHelper.GetObstructionPolygon(obstructionRecord).Translation((float)spacing, 0);
            if (obstructionRecord.Shape == ObstructionShape.Rectangle)
            {
                _routingPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(plyRouting);
                _shape = Enums.RoutingShape.Rectangular;
            }
            else if (obstructionRecord.Shape == ObstructionShape.Circular)
            {
                Point2 point1 = obstructionRecord.Polygon.First();
                Point2 point2 = obstructionRecord.Polygon.Last();
                // Only the first point gets the spacing. WriteCircularPolygon reads the second
                // point's X as a diameter, so shifting it would change the written size.
                FPoint L = new FPoint((float)(spacing + point1.X), (float)(point1.Y));
                FPoint H = new FPoint((float)(point2.X), (float)(point2.Y));
                _routingPolygon = new PolygonN(new FPoint[] { L, H });
                _shape = Enums.RoutingShape.Circular;
            }
        }

        public override void Write(StreamWriter writer, WUPScheme scheme)
        {
            // The shape chosen in the constructor decides which base writer runs. Both pass Type
            // and the scheme's decimals flag.
            if (_shape == Enums.RoutingShape.Rectangular)
            {
                WriteRectangularPolygon(writer, _routingPolygon, Type, scheme.IsIncludeDecimals);
            }
            else if (_shape == Enums.RoutingShape.Circular) // arc
            {
                WriteCircularPolygon(writer, _routingPolygon, Type, scheme.IsIncludeDecimals);
            }
            writer.Flush();
        }
    }
}
