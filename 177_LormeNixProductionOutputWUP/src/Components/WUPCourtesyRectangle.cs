/*
 * Defines a rectangular courtesy routing around an opening and builds sets of them. The factories
 * take the opening's bounds, inset them by the cut offset and create axis-aligned rectangles
 * through CreateRectangleRouting. The constructor then shifts each outline by spacing along X and
 * orders it counter-clockwise, so the factory coordinates stay unshifted. Write hands the stored
 * polygon and the base Type to WriteRectangularPolygon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using Polygon = LormeNix.ProductionShared.DriverControlInterfaces.Common.Polygon;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPCourtesyRectangle : WUPRouting
    {
        private PolygonN _routingPolygon;        
                
        public WUPCourtesyRectangle(PolygonN openingRoutingPolygon, double sheathingDepth, WUPScheme scheme, double spacing)
            :base(scheme.SelectedOpeningTrimming, sheathingDepth)
        {
            PolygonN openingHolePolygon = openingRoutingPolygon.Translation ((float)spacing, 0);
            openingHolePolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(openingHolePolygon);
            _routingPolygon = openingHolePolygon;
        }

        public PolygonN RoutingPolygon
        {
            get
            {
                return _routingPolygon;
            }
            set
            {
                _routingPolygon = value;
            }
        }

        /// <summary>
        /// Builds an L of two rectangles in each corner of the inset bounds. One is a vertical leg
        /// courtesyCutWidth wide and courtesyCutLength tall, and the other is a horizontal arm
        /// courtesyCutWidth tall that starts where the leg ends, so the two do not overlap. With
        /// length 100 and width 20, the top-left leg covers X from minX to minX+20 and the arm from
        /// minX+20 to minX+100. Doorways skip the two bottom arms, giving six rectangles instead of
        /// eight.
        /// </summary>
        public static List<WUPCourtesyRectangle> CreateCourtesySlots(IOutputOpeningHole openingHole, float courtesyCutOffset, float courtesyCutLength, float courtesyCutWidth,
            double sheathingDepth, WUPScheme scheme, double spacing)
        {
            var slots = new List<WUPCourtesyRectangle>();

            float minX, maxY, maxX, minY;

            WUPGeometryHelper
                .GetOpeningHolePolygon(openingHole)
                .CalcBounds(out minX, out maxX, out minY, out maxY);

            minX += courtesyCutOffset;
            minY += courtesyCutOffset;

            maxX -= courtesyCutOffset;
            maxY -= courtesyCutOffset;

            slots.Add(CreateRectangleRouting(minX, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, spacing));
            slots.Add(CreateRectangleRouting(minX, maxY - courtesyCutLength, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, spacing));
            slots.Add(CreateRectangleRouting(minX + courtesyCutWidth, maxY - courtesyCutWidth, (courtesyCutLength - courtesyCutWidth), courtesyCutWidth, sheathingDepth, scheme, spacing));
            slots.Add(CreateRectangleRouting(maxX - courtesyCutWidth, maxY - courtesyCutLength, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, spacing));
            slots.Add(CreateRectangleRouting(maxX - courtesyCutLength, maxY - courtesyCutWidth, (courtesyCutLength - courtesyCutWidth), courtesyCutWidth, sheathingDepth, scheme, spacing));
            slots.Add(CreateRectangleRouting(maxX - courtesyCutWidth, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, spacing));
            if (!WUPCommonHelper.IsDoorWay(openingHole))
            {
                slots.Add(CreateRectangleRouting(minX + courtesyCutWidth, minY, (courtesyCutLength - courtesyCutWidth), courtesyCutWidth, sheathingDepth, scheme, spacing));
                slots.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, (courtesyCutLength - courtesyCutWidth), courtesyCutWidth, sheathingDepth, scheme, spacing));
            }

            return slots;
        }

        /// <summary>
        /// Builds one wide cut from safetyCutBottomHeight up to the inset top across the inset
        /// width. Unless the selected trimming contains PSG_TYPE, it also adds cuts at both bottom
        /// corners.
        /// </summary>
        public static List<WUPCourtesyRectangle> CreateCourtesySafetyCuts(IOutputOpeningHole openingHole, float courtesyCutOffset, float courtesyCutLength, float courtesyCutWidth,
            float safetyCutBottomHeight, double sheathingDepth, WUPScheme scheme, double spacing)
        {
            var safetyCuts = new List<WUPCourtesyRectangle>();

			float minX, maxY, maxX, minY;

            WUPGeometryHelper
                .GetOpeningHolePolygon(openingHole)
                .CalcBounds(out minX, out maxX, out minY, out maxY);

            //minX, maxY <=> for top left
            minX += courtesyCutOffset;
            maxY -= courtesyCutOffset;

            //maxX, minY <=> for bottom right
            maxX -= courtesyCutOffset;
            minY += courtesyCutOffset;

            // safetyCutBottomHeight is used as an absolute Y without the offset, while the top is
            // inset.
            float height = (maxY - safetyCutBottomHeight);

            safetyCuts.Add(CreateRectangleRouting(minX, safetyCutBottomHeight, (maxX - minX), height, sheathingDepth, scheme, spacing));

            if (!scheme.SelectedOpeningTrimming.Contains(PSG_TYPE))
            {
	            // When the space below the wide cut is more than the cut length, each bottom
	            // corner gets a vertical leg and, for openings that are not doorways, a bottom
	            // arm: bottom height 300, inset minY 100 and length 100 leave a gap of 200. A gap
	            // equal to or less than the length gives only a flat rectangle, courtesyCutLength
	            // wide and courtesyCutWidth tall, in each corner.
	            if (safetyCutBottomHeight - minY > courtesyCutLength)
	            {
		            safetyCuts.Add(CreateRectangleRouting(minX, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, spacing));
		            safetyCuts.Add(CreateRectangleRouting(maxX - courtesyCutWidth, minY, courtesyCutWidth, courtesyCutLength, sheathingDepth, scheme, spacing));
		            if (!WUPCommonHelper.IsDoorWay(openingHole))
		            {
			            safetyCuts.Add(CreateRectangleRouting(minX + courtesyCutWidth, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, spacing));
			            safetyCuts.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, sheathingDepth, scheme, spacing));
		            }
	            }
	            else
	            {
		            safetyCuts.Add(CreateRectangleRouting(minX, minY, courtesyCutLength, courtesyCutWidth, sheathingDepth, scheme, spacing));
		            safetyCuts.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength, courtesyCutWidth, sheathingDepth, scheme, spacing));
	            }
            }

            return safetyCuts;
        }

        /// <summary>
        /// Width runs along X and height along Y from (minX, minY); the points are listed
        /// clockwise, and the constructor adds spacing and then reorders them counter-clockwise.
        /// </summary>
        private static WUPCourtesyRectangle CreateRectangleRouting(float minX, float minY, float width, float height, double sheathingDepth, WUPScheme scheme, double spacing)
        {
            return new WUPCourtesyRectangle(new PolygonN(new FPoint[]
            { 
                new FPoint(minX, minY), 
                new FPoint(minX, minY + height),
                new FPoint(minX + width, minY + height),
                new FPoint(minX + width, minY)
            }.ToArray()), sheathingDepth, scheme, spacing);
        }

        public override void Write(StreamWriter writer, WUPScheme scheme)
        {
            WriteRectangularPolygon(writer, _routingPolygon, Type, scheme.IsIncludeDecimals);
            writer.Flush();
        }
    }
}
