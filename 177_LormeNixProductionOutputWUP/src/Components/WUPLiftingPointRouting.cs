using System.IO;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.WUP.Components
{
    /// <summary>
    /// Lifting Point Routing Component that manages the handling of the WUP Routing data concerning lifting point routings
    /// </summary>
    public class WUPLiftingPointRouting : WUPRouting
    {

        #region Class Variables

        /// <summary>
        /// Center Point of the Lifting Point
        /// </summary>
        private FPoint _centerPoint;

        /// <summary>
        /// Shape Diameter
        /// </summary>
        private float _diameter;

        /// <summary>
        /// Polygon in the shape of a rectangle
        /// </summary>
        private PolygonN _rectanglePolygon;

        #endregion

        #region Constructors

        /**** ASSUMPTIONS
	   * Note all Logic is based on assumption that lifting point shape will not vary and will be circular in shape.
	   */

        /// <summary>
        /// Initializes a new instance of the <see cref="WUPLiftingPointRouting"/> class.
        /// </summary>
        /// <param name="liftingPointObstructionRecord">The lifting point obstruction record.</param>
        /// <param name="routingType">Type of the routing.</param>
        public WUPLiftingPointRouting(IOutputAssemblyObstructionRecord liftingPointObstructionRecord, string routingType) : base(routingType, liftingPointObstructionRecord.ShapeThickness)
        {

            Point3 centerPoint = liftingPointObstructionRecord.CenterPoint;
            // The centre is narrowed to float, and only X and Y are kept.
            _centerPoint = new FPoint((float)centerPoint.X, (float)centerPoint.Y);

            // BOZ routing is written as a round hole with ShapeWidth as its diameter. Every other
            // type becomes a rectangle. Only the field matching the type is set.
            if (routingType == BOZ_TYPE)
            {
                _diameter = liftingPointObstructionRecord.ShapeWidth;
            }
            else
            {
                _rectanglePolygon = new PolygonN();

                // Rectangle extent along X is ShapeHeight + Radius, along Y it is ShapeWidth.
                // Example: height 60, radius 20, width 40 give corners at centre ±40 in X and ±20
                // in Y.
                float halfLength = (liftingPointObstructionRecord.ShapeHeight + liftingPointObstructionRecord.Radius) / 2F;
                float halfWidth = liftingPointObstructionRecord.ShapeWidth / 2F;

                // Corners are added in this order: (-x,-y), (-x,+y), (+x,+y), (+x,-y).
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X - halfLength, _centerPoint.Y - halfWidth));
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X - halfLength, _centerPoint.Y + halfWidth));
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X + halfLength, _centerPoint.Y + halfWidth));
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X + halfLength, _centerPoint.Y - halfWidth));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes out the Lifting Point Routing contents with respect to the draw direction
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="scheme">The scheme.</param>
        public override void Write(StreamWriter writer, WUPScheme scheme)
        {
            if (Type == BOZ_TYPE)
            {
                // The BOZ X coordinate is formatted with width 15; the other values use 9.
                writer.Write("BOZ " + WUPCommonHelper.ConvertRoundNumberToString(_centerPoint.X, scheme.IsIncludeDecimals, 15) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_centerPoint.Y, scheme.IsIncludeDecimals, 9) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_diameter, scheme.IsIncludeDecimals, 9) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(SheathingDepth, scheme.IsIncludeDecimals, 9) + ";");
                writer.WriteLine();
            }
            else
            {
                WriteRectangularPolygon(writer, _rectanglePolygon, Type, scheme.IsIncludeDecimals);
            }
        }

        #endregion
    }
}
