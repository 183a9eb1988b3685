/*
 * Places four round courtesy cuts just inside the corners of an opening hole and writes each as a
 * "BOZ" record of X, Y, diameter and sheathing depth. CreateCourtesyCircles takes the hole's
 * bounding box and insets every circle centre by the offset plus the radius, so each circle's edge
 * sits exactly the offset away from the two box edges at its corner. Every circle uses the
 * scheme's opening trimming as its routing type, and TranslateX moves the centre along X only.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.Production.Output.WUP.Utilities;
    using LormeNix.ProductionShared.Geometry;
    using ProductionShared.CommonUtilities;
    using System.Collections.Generic;

    public class WUPCourtesyCircle : WUPRouting
    {
        private double _xPosition;
        private double _yPosition;
        private double _diameter;

        public WUPCourtesyCircle(double xPosition, double yPosition, double zPosition, double diameter, double sheathingDepth, WUPScheme scheme)
            : base(scheme.OpeningTrimming, sheathingDepth, zPosition)
        {
            this._xPosition = xPosition;
            this._yPosition = yPosition;
            this._diameter = diameter;
        }

        public double XPosition
        {
            get
            {
                return this._xPosition;
            }

            set
            {
                this._xPosition = value;
            }
        }

        public double YPosition
        {
            get
            {
                return this._yPosition;
            }

            set
            {
                this._yPosition = value;
            }
        }

        public double Diameter
        {
            get
            {
                return this._diameter;
            }

            set
            {
                this._diameter = value;
            }
        }

        public static List<WUPCourtesyCircle> CreateCourtesyCircles(IOutputOpeningHole openingHole, double sheathingDepth, float courtesyCutOffset, float courtesyCutDiameter, WUPScheme scheme, double zPosition)
        {
            var result = new List<WUPCourtesyCircle>();

            PolygonN hole = CommonUtils.GetOpeningHolePolygon(openingHole).OrderPolygonCounterClockwise();
            hole.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);

            var courtesyCutRadio = courtesyCutDiameter / 2;

            // Example: bounds X 0..1000 and Y 0..2000 with offset 10 and diameter 20 give radius
            // 10, so firstX is 20, secondX 980, firstY 1980 and secondY 20.
            var firstX = minX + courtesyCutOffset + courtesyCutRadio;
            var secondX = maxX - courtesyCutOffset - courtesyCutRadio;
            var firstY = maxY - courtesyCutOffset - courtesyCutRadio;
            var secondY = minY + courtesyCutOffset + courtesyCutRadio;

            // Circles are added as (firstX, secondY), (firstX, firstY), (secondX, firstY),
            // (secondX, secondY): the minimum-Y left corner, the maximum-Y left corner, the
            // maximum-Y right corner, then the minimum-Y right corner.
            result.Add(new WUPCourtesyCircle(firstX, secondY, zPosition, courtesyCutDiameter, sheathingDepth, scheme));
            result.Add(new WUPCourtesyCircle(firstX, firstY, zPosition, courtesyCutDiameter, sheathingDepth, scheme));
            result.Add(new WUPCourtesyCircle(secondX, firstY, zPosition, courtesyCutDiameter, sheathingDepth, scheme));
            result.Add(new WUPCourtesyCircle(secondX, secondY, zPosition, courtesyCutDiameter, sheathingDepth, scheme));

            return result;
        }

        public override void Write(WUPWriter writer)
        {
            // X is requested with 15 and the other fields with 9 as GetOutputRoundedValue's second
            // argument; each field ends in a comma, the record ends in a semicolon and then a line
            // break.
            writer.Write("BOZ " + writer.GetOutputRoundedValue(this.XPosition, 15) + ",");
            writer.Write(writer.GetOutputRoundedValue(this.YPosition, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(this.Diameter, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(this.SheathingDepth, 9) + ";");
            writer.WriteLine("");
        }

        public override void TranslateX(double xAmount)
        {
            base.TranslateX(xAmount);
            this._xPosition = this._xPosition + xAmount;
        }
    }
}
