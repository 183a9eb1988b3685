/*
 * Turns an obstruction record into a routing that writes either a polygon outline or a single
 * circular BOZ line. The constructor picks the shape and copies the record's polygon as float
 * points. Write then branches on that stored shape, using the base class for the outline and the
 * polygon's centre for the circle.
 */
using System.IO;
using System.Linq;
using LormeNix.Production.Output.WUP;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPObstructionRouting : WUPRouting
    {
        #region Private Member data

        private RoutingShape _shape;
        private PolygonN _obstructionPolygon;
        private double _diameter;

        #endregion Private Member data

        #region Constructor

        /// <summary>
        /// Every shape other than Circular falls into the rectangular branch, and the diameter is
        /// set only for circles.
        /// </summary>
        public WUPObstructionRouting(IOutputAssemblyObstructionRecord obstructionRecord)
            :base("PAF", obstructionRecord.ShapeThickness)
        {
            if (obstructionRecord.Shape == ObstructionShape.Circular)
            {
                _shape = RoutingShape.Circular;
                _diameter = obstructionRecord.ShapeWidth;
            }
            else
            {
                _shape = RoutingShape.Rectangular;
            }

            _obstructionPolygon = new PolygonN(obstructionRecord.Polygon.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
        }

        #endregion Constructor

        #region Public methods

        public override void Write(StreamWriter writer, WUPScheme scheme)
        {
            if (_shape == RoutingShape.Rectangular)
            {
                WriteRectangularPolygon(writer, _obstructionPolygon, Type, scheme.IsIncludeDecimals);
            }
            else if (_shape == RoutingShape.Circular)
            {
                // The circle's position comes from the centre of the stored polygon rather than
                // from the record, while its size comes from ShapeWidth.
                FPoint centre = _obstructionPolygon.Centre();
                writer.Write("BOZ " + WUPCommonHelper.ConvertRoundNumberToString(centre.X, scheme.IsIncludeDecimals, 15) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(centre.Y, scheme.IsIncludeDecimals, 9) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_diameter, scheme.IsIncludeDecimals, 9) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(SheathingDepth, scheme.IsIncludeDecimals, 9) + ";");
                writer.WriteLine();
            }
        }

        #endregion Public methods
    }
}
