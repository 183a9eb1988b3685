using System.IO;
using System.Linq;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Components
{
    /// <summary>
    /// WUP Member Drill Hole Component that manages the handling of the member drill holes
    /// </summary>
    public class WUPMemberDrillHole
    {
        #region Constants

        /// <summary>
        /// Constant for Z member drill hole
        /// </summary>
        private const string BOZ = "BOZ";

        /// <summary>
        /// Constant for Y member drill hole
        /// </summary>
        private const string BOY = "BOY";

        /// <summary>
        /// Constant for X member drill hole
        /// </summary>
        private const string BOX = "BOX";

        #endregion

        #region Class Variables

        /// <summary>
        /// The direction of the drill hole
        /// </summary>
        private WUPDrillDirection _direction;

        /// <summary>
        /// The X position
        /// </summary>
        private double _x;

        /// <summary>
        /// The Y position
        /// </summary>
        private double _y;

        /// <summary>
        /// The Z Position
        /// </summary>
        private double _z;

        /// <summary>
        /// The hole diameter
        /// </summary>
        private double _diameter;

        /// <summary>
        /// The hole depth
        /// This can be negative
        /// </summary>
        private double _signedDepth;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="WUPMemberDrillHole"/> class.
        /// </summary>
        /// <param name="obstructionRecord">Hole obstruction data</param>
        /// <param name="memberRecord">Intersecting member data</param>
        /// <param name="panelMaxZ">Maximum panel z value for shifting</param>
        /// <param name="memberIntersectSeg">Intersecting member line segment</param>
        public WUPMemberDrillHole(IOutputAssemblyObstructionRecord obstructionRecord, IOutputMemberRecord memberRecord, double panelMaxZ,
            LineSeg memberIntersectSeg)
        {
            // Both constructors set direction Y, so Write emits BOY with X and Z. Y is left at 0
            // unless set through the property.
            _direction = WUPDrillDirection.Y;

            var memberPolygon = WUPGeometryHelper.GetMemberPolygon(memberRecord, true);
            // X is measured along the member polygon at the midpoint of the segment where the hole
            // crosses the member.
            _x = WUPGeometryHelper.GetRelativeXValue(memberPolygon, memberIntersectSeg.MidPoint);
            // Z is measured down from the panel top: panelMaxZ 200 and point Y 150 give 50. The
            // obstruction polygon needs at least two points, or ElementAt(1) throws.
            _z = panelMaxZ - obstructionRecord.Polygon.ElementAt(1).Y;
            // Circular holes take ShapeWidth as diameter; any other shape takes ShapeHeight.
            if (obstructionRecord.ObstructionType == ObstructionType.Circular)
            {
                _diameter = obstructionRecord.ShapeWidth;
            }
            else
            {
                _diameter = obstructionRecord.ShapeHeight;
            }
            // Depth is the length of the segment where the hole crosses the member.
            _signedDepth = memberIntersectSeg.Length();
        }

        /// <summary>
        /// Initializes an instance of the <see cref="WUPMemberDrillHole"/> class.
        /// </summary>
        /// <param name="obstructionRecord">Hole obstruction data</param>
        /// <param name="memberPolygon">Intersecting member polygon generated from the member line segment</param>
        /// <param name="panelMaxZ">Maximum panel z value for shifting</param>
        /// <param name="memberIntersectSeg">Intersecting member line segment</param>
        public WUPMemberDrillHole(IOutputAssemblyObstructionRecord obstructionRecord, PolygonN memberPolygon, double panelMaxZ,
            LineSeg memberIntersectSeg)
        {
            _direction = WUPDrillDirection.Y;

            // Unlike the member-record constructor, X comes from the first obstruction point
            // rather than the segment midpoint. Its coordinates are narrowed to float.
            var ptObstruction = new FPoint((float)obstructionRecord.Polygon.ElementAt(0).X, (float)obstructionRecord.Polygon.ElementAt(0).Y);
            _x = WUPGeometryHelper.GetRelativeXValue(memberPolygon, ptObstruction);
            _z = panelMaxZ - obstructionRecord.Polygon.ElementAt(1).Y;
            // ShapeWidth is used whatever the obstruction type.
            _diameter = obstructionRecord.ShapeWidth;
            _signedDepth = memberIntersectSeg.Length();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the direction.
        /// </summary>
        /// <value>The direction.</value>
        public WUPDrillDirection Direction => _direction;

        /// <summary>
        /// Gets or sets the x.
        /// </summary>
        /// <value>The x.</value>
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// Gets or sets the y.
        /// </summary>
        /// <value>The y.</value>
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// Gets or sets the z.
        /// </summary>
        /// <value>The z.</value>
        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        /// <summary>
        /// Gets the diameter.
        /// </summary>
        /// <value>The diameter.</value>
        public double Diameter => _diameter;

        /// <summary>
        /// Gets the depth.
        /// </summary>
        /// <value>The depth.</value>
        public double SignedDepth => _signedDepth;

        #endregion

        #region Methods

        /// <summary>
        /// Output the BOXYZ message
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(StreamWriter writer, bool isIncludeDecimals)
        {

            // Tag padded to 10 columns, then the two coordinates across the drill axis, the
            // diameter and the depth, each with width 9. The coordinate along the drill axis is
            // not written.
            if (_direction == WUPDrillDirection.X)
            {
                writer.Write(BOX.PadRight(10));
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_y, isIncludeDecimals, 9) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_z, isIncludeDecimals, 9) + ",");
            }
            else if (_direction == WUPDrillDirection.Y)
            {
                writer.Write(BOY.PadRight(10));
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_x, isIncludeDecimals, 9) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_z, isIncludeDecimals, 9) + ",");
            }
            else
            {
                writer.Write(BOZ.PadRight(10));
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_x, isIncludeDecimals, 9) + ",");
                writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_y, isIncludeDecimals, 9) + ",");
            }

            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_diameter, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_signedDepth, isIncludeDecimals, 9) + ";");
            writer.WriteLine();
        }

        #endregion
    }
}
