/*
 * Produces rectangular courtesy cuts around an opening hole and writes each as one
 * rectangular-polygon record using the scheme's opening trimming. Both factories shrink the hole's
 * bounding box by the offset and then lay out axis-aligned rectangles through
 * CreateRectangleRouting, which turns a corner, a width along X and a height along Y into a
 * four-point polygon. The constructor then puts those points in counterclockwise order.
 * CreateCourtesySlots cuts L-shaped corners, while CreateCourtesySafetyCuts cuts one wide band
 * plus optional bottom corners.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.Production.Output.WUP.Enums;
    using LormeNix.Production.Output.WUP.Utilities;
    using LormeNix.ProductionShared.Geometry;
    using ProductionShared.CommonUtilities;
    using System;
    using System.Collections.Generic;

    public class WUPCourtesyRectangle : WUPRouting
    {
        private PolygonN _routingPolygon;

        public WUPCourtesyRectangle(PolygonN openingRoutingPolygon, double sheathingDepth, WUPScheme scheme, double zPosition)
            : base(scheme.OpeningTrimming, sheathingDepth, zPosition)
        {
            var auxPolygon = openingRoutingPolygon;
            auxPolygon = auxPolygon.OrderPolygonCounterClockwise();

            this._routingPolygon = auxPolygon;
        }

        public PolygonN RoutingPolygon
        {
            get
            {
                return this._routingPolygon;
            }

            set
            {
                this._routingPolygon = value;
            }
        }

        /// <summary>
        /// Each top corner gets an L: a vertical leg (width by length) and a horizontal leg (length
        /// minus width, by width) that starts where the vertical leg ends, so the legs meet without
        /// overlapping. Bottom corners get the vertical leg, and the horizontal leg only when
        /// isDoorway is false, giving 6 rectangles for a doorway and 8 otherwise.
        /// </summary>
        public static List<WUPCourtesyRectangle> CreateCourtesySlots(IOutputOpeningHole openingHole, bool isDoorway, float courtesyCutOffset, float courtesyCutLength, float courtesyCutWidth, double sheathingDepth, WUPScheme scheme, double zPosition)
        {
            List<WUPCourtesyRectangle> result = new List<WUPCourtesyRectangle>();
            PolygonN hole = CommonUtils.GetOpeningHolePolygon(openingHole);
            hole.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);

            // Example: bounds X 0..1000, Y 0..2000 and offset 10 give minX 10, maxX 990, minY 10,
            // maxY 1990; with length 100 and width 20, the top-left vertical leg spans X 10..30, Y
            // 1890..1990 and its horizontal leg spans X 30..110, Y 1970..1990.
            minX = minX + courtesyCutOffset;
            maxX = maxX - courtesyCutOffset;
            minY = minY + courtesyCutOffset;
            maxY = maxY - courtesyCutOffset;

            result.Add(CreateRectangleRouting(minX, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, zPosition));
            result.Add(CreateRectangleRouting(minX, maxY - courtesyCutLength, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, zPosition));

            result.Add(CreateRectangleRouting(minX + courtesyCutWidth, maxY - courtesyCutWidth, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, zPosition));
            result.Add(CreateRectangleRouting(maxX - courtesyCutWidth, maxY - courtesyCutLength, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, zPosition));

            result.Add(CreateRectangleRouting(maxX - courtesyCutLength, maxY - courtesyCutWidth, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, zPosition));
            result.Add(CreateRectangleRouting(maxX - courtesyCutWidth, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, zPosition));

            if (!isDoorway)
            {
                result.Add(CreateRectangleRouting(minX + courtesyCutWidth, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, zPosition));
                result.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, zPosition));
            }

            return result;
        }

        /// <summary>
        /// safetyCutBottomHeight is used as an absolute Y coordinate, not as a distance from the
        /// hole's bottom: the first rectangle spans the full inset width from that Y up to maxY.
        /// </summary>
        public static List<WUPCourtesyRectangle> CreateCourtesySafetyCuts(IOutputOpeningHole openingHole, bool isDoorway, float courtesyCutOffset, float courtesyCutLength, float courtesyCutWidth, float safetyCutBottomHeight, double sheathingDepth, WUPScheme scheme, double zPosition)
        {
            var result = new List<WUPCourtesyRectangle>();
            PolygonN hole = CommonUtils.GetOpeningHolePolygon(openingHole);
            hole.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);

            minX = minX + courtesyCutOffset;
            maxX = maxX - courtesyCutOffset;
            maxY = maxY - courtesyCutOffset;
            minY = minY + courtesyCutOffset;

            var bottomCutHeight = maxY - safetyCutBottomHeight;

            result.Add(CreateRectangleRouting(minX, safetyCutBottomHeight, maxX - minX, bottomCutHeight, sheathingDepth, scheme, zPosition));

            // With saw-line trimming only the band is produced; with any other trimming the bottom
            // corners are cut too.
            if (scheme.OpeningTrimming != WUPTrimType.UseSawLines)
            {
                // If the room below the band exceeds the cut length, the bottom corners get L
                // shapes as in CreateCourtesySlots; otherwise each gets one flat bar that is
                // length long and width high. Example: minY 10 and bottom height 500 leave 490,
                // more than a length of 100, so L shapes are cut; a bottom height of 80 leaves 70,
                // so the two bars are cut.
                if ((safetyCutBottomHeight - minY) > courtesyCutLength)
                {
                    result.Add(CreateRectangleRouting(minX, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, zPosition));
                    result.Add(CreateRectangleRouting(maxX - courtesyCutWidth, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, zPosition));

                    if (!isDoorway)
                    {
                        result.Add(CreateRectangleRouting(minX + courtesyCutWidth, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, zPosition));
                        result.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, zPosition));
                    }
                }
                else
                {
                    result.Add(CreateRectangleRouting(minX, minY, courtesyCutLength, courtesyCutWidth, sheathingDepth, scheme, zPosition));
                    result.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength, courtesyCutWidth, sheathingDepth, scheme, zPosition));
                }
            }

            return result;
        }

        private static WUPCourtesyRectangle CreateRectangleRouting(float minX, float minY, float width, float height, double sheathingDepth, WUPScheme scheme, double zPosition)
        {
            var routingPolygon = new PolygonN(new List<FPoint>
            {
                new FPoint(minX, minY),
                new FPoint(minX, minY + height),
                new FPoint(minX + width, minY + height),
                new FPoint(minX + width, minY),
            }.ToArray());

            return new WUPCourtesyRectangle(routingPolygon, sheathingDepth, scheme, zPosition);
        }

        public override void Write(WUPWriter writer)
        {
            WriteRectangularPolygon(writer, this._routingPolygon, this.Type);
        }

        public override void TranslateX(double xAmount)
        {
            base.TranslateX(xAmount);
            this._routingPolygon = this._routingPolygon.Translation((float)xAmount, 0);
        }
    }
}
