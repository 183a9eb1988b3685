using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussHelper;

using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using Line = Daldaren.Shared.DrawingPrimitives.Line; // LormeNix.Geometry has a Line too

// The elevation drawing of part 204's truss header: the webbing zones (moved unchanged from
// TrussDesignDrawingUtility.cs, which holds the rest of the class).
namespace Daldaren.Engineering
{
    public partial class TrussDesignDrawingUtility
    {
        public static void DrawZonesInElevation(GroupPrimitive gp, IEnumerable<IFloorZone> floorZones, FPoint offset, float yOffset)
        {
            foreach (IFloorZone fz in floorZones)
            {
                if (fz != null)
                {
                    Mask mask = FamilyType.Elevation.MaskDetail(TrussElevationLineIdExt.WebbingZone);
                    float size = Units.TolTwoInchToInternal;

                    float strHt = Units.TolSixInchToInternal;

                    // Both ends of the zone are moved into structure coordinates by the caller's
                    // offset.
                    FPoint st = fz.FloorZoneSegment.Start.ToStructurePoint(FPoint.NewInstance, offset);
                    FPoint ed = fz.FloorZoneSegment.End.ToStructurePoint(FPoint.NewInstance, offset);
                    float distance = st.Distance(ed);

                    FPoint txtPt = new FPoint((0.5f * (st.X + ed.X)), (0.5f * (st.Y + ed.Y)) - strHt + yOffset);

                    //dont draw arrows if it's really small
                    if (distance >= Units.TolTwelveInchToInternal)
                    {
                        switch (fz.WebbingProperties.WebbingDirection)
                        {
                            case WebbingDirectionEnum.Undefined:
                            case WebbingDirectionEnum.Both:
                            case WebbingDirectionEnum.Neither:
                                // For two-way or unset direction, the arrow near the start points
                                // toward +X and the arrow near the end points toward −X. A Left or
                                // Right zone gets one arrow at the midpoint.
                                DrawArrow(new FPoint(st.X + strHt / 3, txtPt.Y - (1.25f * strHt)), gp, mask, true, size);
                                DrawArrow(new FPoint(ed.X - strHt / 3, txtPt.Y - (1.25f * strHt)), gp, mask, false, size);
                                break;
                            case WebbingDirectionEnum.WebFromLeft:
                                DrawArrow(new FPoint(txtPt.X, txtPt.Y - (1.25f * strHt)), gp, mask, true, size);
                                break;
                            case WebbingDirectionEnum.WebFromRight:
                                DrawArrow(new FPoint(txtPt.X, txtPt.Y - (1.25f * strHt)), gp, mask, false, size);
                                break;
                        }
                    }

                    DrawZoneLine(st, mask, 1.5f * strHt, yOffset, gp);
                    DrawZoneLine(ed, mask, 1.5f * strHt, yOffset, gp);

                    // The mask and draw order are set on the whole group for each zone, so the
                    // group keeps the last zone's values.
                    gp.SetMaskFromPrimitives();
                    gp.DrawOrderHint = Primitive.DrawingOrderHint.FloorZones;
                }
            }
        }

        private static void DrawArrow(FPoint point, GroupPrimitive gp, Mask mask, bool left, float size)
        {
            PolygonN poly = new PolygonN();
            // The arrow is a closed outline 2 × size long. Its shaft is 2 × tol tall and its head
            // is 4 × tol tall. For example, with size = 2 in, the shaft runs 2 in and the tip sits
            // 4 in from the point, on the side given by direction.
            int direction = left ? 1 : -1;

            float tol = 2.0f * Units.TolHalfInchToInternal;
            poly.AddPoint(new FPoint(point.X, point.Y - tol));
            poly.AddPoint(new FPoint(point.X + direction * size, point.Y - tol));
            poly.AddPoint(new FPoint(point.X + direction * size, point.Y - 2.0f * tol));
            poly.AddPoint(new FPoint(point.X + 2 * direction * size, point.Y));
            poly.AddPoint(new FPoint(point.X + direction * size, point.Y + 2.0f * tol));
            poly.AddPoint(new FPoint(point.X + direction * size, point.Y + tol));
            poly.AddPoint(new FPoint(point.X, point.Y + tol));
            PolyLine pline = new PolyLine(mask, poly);
            gp.Primitives.Add(pline);
        }

        private static void DrawZoneLine(FPoint point, Mask mask, float dist, float yOffset, GroupPrimitive gp)
        {
            // The tick runs vertically from dist to 2 × dist below the point, then shifted by
            // yOffset.
            Line line = new Line(mask, new FPoint(point.X, point.Y - dist + yOffset), new FPoint(point.X, point.Y - 2 * dist + yOffset));
            gp.Primitives.Add(line);
        }
    }
}
