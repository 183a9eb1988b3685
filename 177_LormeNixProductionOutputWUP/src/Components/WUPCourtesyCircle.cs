/*
 * Defines a circular courtesy cut placed at a corner of an opening and writes it as a BOZ line.
 * CreateCourtesyCircles shifts the opening outline by spacing along X, takes its bounds and places
 * four circles inset from the corners. Each circle stores its final position and diameter, and
 * WUPRouting holds the sheathing depth.
 */
using System.Collections.Generic;
using System.IO;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPCourtesyCircle : WUPRouting
    {        
        private double _xPosition;
        private double _yPosition;
        private double _diameter;
         
        /// <summary>
        /// The base receives the scheme's selected opening trimming along with the depth; the
        /// position is stored as given, and CreateCourtesyCircles passes it with spacing already
        /// applied.
        /// </summary>
        public WUPCourtesyCircle(double xPosition, double yPosition, double diameter, double sheathingDepth, WUPScheme scheme)
            :base(scheme.SelectedOpeningTrimming, sheathingDepth)
        {
            _xPosition = xPosition;
            _yPosition = yPosition;

            _diameter = diameter;
        }

        public double XPosition
        {
            get
            {
                return _xPosition;
            }
            set
            {
                _xPosition = value;
            }
        }

        public double YPosition
        {
            get
            {
                return _yPosition;
            }
            set
            {
                _yPosition = value;
            }
        }

        public double Diameter
        {
            get
            {
                return _diameter;
            }
            set
            {
                _diameter = value;
            }
        }

        public static List<WUPCourtesyCircle> CreateCourtesyCircles(IOutputOpeningHole openingHole, double sheathingDepth,
			float courtesyCutOffset, float courtesyCutDiameter, 
			WUPScheme scheme, double spacing)
        {
            var circles = new List<WUPCourtesyCircle>();
			float minX, maxY, maxX, minY;

			PolygonN openingHolePolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(WUPGeometryHelper.GetOpeningHolePolygon(openingHole).Translation((float)spacing, 0));

			openingHolePolygon.CalcBounds(out minX, out maxX, out minY, out maxY);              
			// Each centre is inset from an edge by the offset plus the radius, so the circle's
			// edge sits exactly the offset inside the bounds: minX 0, maxX 1000, offset 10 and
			// diameter 20 put the centres at X 20 and 980.
			float cutCenterOffset = (courtesyCutDiameter / 2);
			float topLeftX = minX + courtesyCutOffset + cutCenterOffset;
			float topRightX = maxX - courtesyCutOffset - cutCenterOffset;
			float topLeftY = maxY - courtesyCutOffset - cutCenterOffset;
			float bottomLeftY = minY + courtesyCutOffset + cutCenterOffset;

			// Circles are added bottom-left, top-left, top-right, bottom-right; topLeftY holds the
			// upper Y and bottomLeftY the lower Y for both sides.
			circles.Add(new WUPCourtesyCircle(topLeftX, bottomLeftY, courtesyCutDiameter, sheathingDepth, scheme));
			circles.Add(new WUPCourtesyCircle(topLeftX, topLeftY, courtesyCutDiameter, sheathingDepth, scheme));
			circles.Add(new WUPCourtesyCircle(topRightX, topLeftY, courtesyCutDiameter, sheathingDepth, scheme));
			circles.Add(new WUPCourtesyCircle(topRightX, bottomLeftY, courtesyCutDiameter, sheathingDepth, scheme));

            return circles;
        }

        /// <summary>
        /// Writes X in a 15-wide field after the "BOZ " prefix, then Y, diameter and sheathing
        /// depth in 9-wide fields, ending the line with a semicolon.
        /// </summary>
        public override void Write(StreamWriter writer, WUPScheme scheme)
        {
            writer.Write("BOZ " + WUPCommonHelper.ConvertRoundNumberToString(XPosition, scheme.IsIncludeDecimals, 15) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(YPosition, scheme.IsIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(Diameter, scheme.IsIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(SheathingDepth, scheme.IsIncludeDecimals, 9) + ";");
            writer.WriteLine();

            writer.Flush();
        }
    }
}
