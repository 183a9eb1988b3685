/*
 * Base class for routing outputs. It fixes a routing keyword and a negated sheathing depth at
 * construction and provides writers that subclasses call from their Write override. Each writer
 * prints the keyword on its own line, then point records carrying the stored depth. The
 * rectangular writer repeats the first point to close the outline, the continuous writer does not,
 * and the circular writer emits a single MP record.
 */
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Components
{
    public abstract class WUPRouting
    {
        /// <summary>
        /// These are the routing keywords; PSF is the result when the trimming text contains none
        /// of the other three.
        /// </summary>
        public const string PAF_TYPE = "PAF";
        public const string PSG_TYPE = "PSG";
        public const string PSF_TYPE = "PSF";
        public const string BOZ_TYPE = "BOZ";

        private string _type;
        private double _sheathingDepth;

        public abstract void Write(StreamWriter writer, WUPScheme scheme);

        public WUPRouting(string selectedTrimmingType, double sheathingDepth)
        {
            _type = GetRoutingType(selectedTrimmingType);
            // the plane surface is on the other side of the coordinate
            _sheathingDepth = -sheathingDepth;
        }

        #region Public Properties
        public string Type => _type;
        public double SheathingDepth => _sheathingDepth;
        #endregion

        #region Protected Methods
        protected void WriteRectangularPolygon(StreamWriter writer, PolygonN polygon, string routingType, bool isIncludeDecimals)
        {
            writer.WriteLine(routingType + ";");
            foreach (FPoint point in polygon.Points)
            {
                WritePP(writer, point, isIncludeDecimals);
            }

            // Repeating the first point closes the outline; a polygon with no points makes First
            // throw.
            WritePP(writer, polygon.Points.First(), isIncludeDecimals);
        }

        protected void WriteCircularPolygon(StreamWriter writer, PolygonN polygon, string routingType, bool isIncludeDecimals)
        {
            FPoint pointL = polygon.Points.First();
            // The last point's X is taken as the diameter and written as a negative absolute
            // value, so 25 and -25 both print as -25.
            double smallerDiameter = polygon.Points.Last().X;
            writer.WriteLine(routingType + ";");
            writer.Write("MP " + WUPCommonHelper.ConvertRoundNumberToString(pointL.X, isIncludeDecimals, 16) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(pointL.Y, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(-Math.Abs(smallerDiameter), isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_sheathingDepth, isIncludeDecimals, 9) + ",");
            // The two trailing fields are always zero, right-aligned in width 9.
            writer.Write(string.Format("{0,9},", 0));
            writer.Write(string.Format("{0,9};", 0));
            writer.WriteLine();
        }

        protected void WriteContinuousPoints(StreamWriter writer, IEnumerable<FPoint> continuousPointList, string routingType, bool isIncludeDecimals)
        {
            writer.WriteLine(routingType + ";");
            foreach (FPoint point in continuousPointList)
            {
                WritePP(writer, point, isIncludeDecimals);
            }
        }

        protected void WritePP(StreamWriter writer, FPoint point, bool isIncludeDecimals)
        {
            // X gets width argument 16 after the "PP " prefix, Y and depth get 9, and the last
            // three fields are fixed text.
            writer.Write("PP " + WUPCommonHelper.ConvertRoundNumberToString(point.X, isIncludeDecimals, 16) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(point.Y, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_sheathingDepth, isIncludeDecimals, 9) + ",");
            writer.Write("      121,        0,        0;");
            writer.WriteLine();
        }
        #endregion

        #region Private Methods
        private string GetRoutingType(string selectedTrimmingType)
        {
            // The checks run in this order with case-sensitive Contains, so "PSG-PAF" yields PAF.
            // A null trimming string throws here.
            if (selectedTrimmingType.Contains(PAF_TYPE))
                return PAF_TYPE;

            if (selectedTrimmingType.Contains(PSG_TYPE))
                return PSG_TYPE;

            if (selectedTrimmingType.Contains(BOZ_TYPE))
                return BOZ_TYPE;

            return PSF_TYPE;
        }
        #endregion
    }
}
