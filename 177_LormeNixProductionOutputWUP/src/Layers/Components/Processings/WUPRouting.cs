/*
 * Base for routing processings. It holds the routing header type, a negated sheathing depth, a Z
 * position and a tool index, and offers writers for rectangle paths, circles, obrounds and free
 * point lists. Subclasses store the geometry, pick one writer in their Write override, and
 * override TranslateX to move it, since the base TranslateX does nothing. Every writer first emits
 * the header type and a semicolon on its own line.
 */
using LormeNix.Production.Output.WUP.Utilities;
using System;
using LormeNix.ProductionShared.Geometry;
using System.Collections.Generic;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    public abstract class WUPRouting
    {
        #region const

        /// <summary>
        /// Header names chosen by GetRoutingType; PSF is the fallback when no other one applies.
        /// </summary>
        public const string PAF_TYPE = "PAF";
        public const string PSG_TYPE = "PSG";
        public const string PSF_TYPE = "PSF";
        public const string BOZ_TYPE = "BOZ";

        #endregion

        #region data

        private String _type;
        private Double _sheathingDepth;
        private Double _zPosition;

        private int _toolIndex;

        #endregion

        #region abstract

        public abstract void Write(WUPWriter writer);

        #endregion

        #region constructor

        /// <summary>
        /// The sheathing depth is stored negated, so a depth of 12 is written as -12; the tool
        /// index defaults to 121.
        /// </summary>
        public WUPRouting(String trimmingType, Double sheathingDepth, Double zPosition, int toolIndex = 121)
        {
            this._type =             GetRoutingType(trimmingType);
            this._sheathingDepth =   -sheathingDepth;
            this._zPosition =        zPosition;
            this._toolIndex =        toolIndex;
        }

        /// <summary>
        /// Overload for the enum trim type; here the header comes from the enum value rather than
        /// from substring matching.
        /// </summary>
        public WUPRouting(WUPTrimType trimmingType, Double sheathingDepth, Double zPosition, int toolIndex = 121)
        {
            this._type =             GetRoutingType(trimmingType);
            this._sheathingDepth =   -sheathingDepth;
            this._zPosition =        zPosition;
            this._toolIndex =        toolIndex;
        }

        #endregion

        #region Properties

        public String Type
        {
            get { return _type; }
        }

        public Double SheathingDepth
        {
            get { return _sheathingDepth; }
        }

        public Double ZPosition
        {
            get { return _zPosition; }
            set { _zPosition = value; }
        }

        public int ToolIndex
        {
            get { return _toolIndex; }
            set { this._toolIndex = value; }
        }

        #endregion

        #region Write methods

        protected void WriteRectangularPolygon(WUPWriter writer, PolygonN polygon, String routingType)
        {
            // Each point goes to WritePP with the shared depth, tool and Z, and the first point is
            // repeated at the end to close the loop, so a four-corner rectangle yields five
            // points.
            writer.WriteLine(routingType + ";");
            foreach (FPoint point in polygon.Points)
            {
                writer.WritePP(point, _sheathingDepth, _toolIndex, _zPosition);
            }
            writer.WritePP(polygon.Points.First(), SheathingDepth, ToolIndex, ZPosition);
        }

        /// <summary>
        /// Expects a two-point polygon: the first point is the position and the last point's X is
        /// the size, written as a negative absolute value so the input's sign does not matter; a
        /// trailing zero fills the last field.
        /// </summary>
        protected void WriteCircularPolygon(WUPWriter writer, PolygonN polygon, String routingType)
        {
            FPoint topLeft = polygon.Points.First();
            Double diameter = polygon.Points.Last().X;
            writer.WriteLine(routingType + ";");
            writer.Write("MP " + writer.GetOutputRoundedValue(topLeft.X, 16) + ",");
            writer.Write(writer.GetOutputRoundedValue(topLeft.Y, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(-Math.Abs(diameter), 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_sheathingDepth, 9) + ",");
            writer.Write(string.Format("{0,9},", _toolIndex));
            writer.Write(string.Format("{0,9};", 0));
            writer.WriteLine("");
        }

        /// <summary>
        /// Same MP record as WriteCircularPolygon, but it takes the center and radius directly; the
        /// radius is written as -|radius|, so 25 and -25 both give -25.
        /// </summary>
        protected void WritePAFCircularPolygon(WUPWriter writer, FPoint centerPoint, Double radius, String routingType)
        {
            writer.WriteLine(routingType + ";");
            writer.Write("MP " + writer.GetOutputRoundedValue(centerPoint.X, 16) + ",");
            writer.Write(writer.GetOutputRoundedValue(centerPoint.Y, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(-Math.Abs(radius), 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_sheathingDepth, 9) + ",");
            writer.Write(string.Format("{0,9},", _toolIndex));
            writer.Write(string.Format("{0,9};", 0));
            writer.WriteLine("");
        }

        /// <summary>
        /// Writes a TA record with height, width, center X, Y and Z, depth, corner radius and shear
        /// angle, then a zero and the tool index, each of these last two ended by a semicolon.
        /// </summary>
        protected void WritePAFObroundPolygon(WUPWriter writer, Point3 centerPoint, Double height, Double width, Double cornerRadius, Double shearAngle, String routingType)
        {
            writer.WriteLine(routingType + ";");
            writer.Write("TA " + writer.GetOutputRoundedValue(height, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(width, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(centerPoint.X, 16) + ",");
            writer.Write(writer.GetOutputRoundedValue(centerPoint.Y, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(centerPoint.Z, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_sheathingDepth, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(cornerRadius, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(shearAngle, 9) + ",");
            writer.Write(string.Format("{0,9};", 0));
            writer.Write(string.Format("{0,9};", _toolIndex));
            writer.WriteLine("");
        }

        /// <summary>
        /// Unlike WriteRectangularPolygon, the points are written as given with no closing point,
        /// so an open path stays open.
        /// </summary>
        protected void WriteContinuousPoints(WUPWriter writer, IEnumerable<FPoint> continuousPointList, String routingType)
        {
            writer.WriteLine(routingType + ";");
            foreach (FPoint point in continuousPointList)
            {
                writer.WritePP(point, _sheathingDepth, _toolIndex, _zPosition);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Checks substrings in the order PAF, PSG, BOZ, so "Use Saw Lines (PSG)" yields PSG, and
        /// text containing none of them yields PSF; a null string throws.
        /// </summary>
        private String GetRoutingType(String trimmingType)
        {
            if (trimmingType.Contains(PAF_TYPE))
            {
                return PAF_TYPE;
            }
            else if (trimmingType.Contains(PSG_TYPE))
            {
                return PSG_TYPE;
            }
            else if(trimmingType.Contains(BOZ_TYPE))
            {
                return BOZ_TYPE;
            }
            else
            {
                return PSF_TYPE;
            }
        }

        /// <summary>
        /// BOZ cannot come from the enum. The aliases Pamir_UseRoutLines and Pamir_UseSawLines
        /// share values with the compared members and map the same way, while None gives PSF.
        /// </summary>
        private String GetRoutingType(WUPTrimType trimmingType)
        {
            if(trimmingType == WUPTrimType.UseRoutLines)
            {
                return PAF_TYPE;
            }
            if(trimmingType == WUPTrimType.UseSawLines)
            {
                return PSG_TYPE;
            }

            return PSF_TYPE;
        }

        #endregion

        public virtual void TranslateX(double xAmount) { }
    }
}
