using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    /// <summary>
    /// What an opening assembly draws and labels of its rough opening (part 204): its outline in
    /// plan and elevation, the finished (true) opening inside the hole, where its labels stand
    /// and slide, and the opening's part in a transformation of its wall.
    /// </summary>
    public partial class RoughOpening
    {
        /// <summary>
        /// Adds the opening's outline for the view to the group, drawn and switched by the mask:
        /// its hole in the wall's elevation, its span across the wall in the bottom plate view
        /// (moved up by the offset), else its footprint in plan.
        /// </summary>
        public void AddDrawingPrimitives(ViewType viewType, GroupPrimitive gp, float yOffset, Mask mask, CommonWall parentWall)
        {
            if (gp == null || parentWall == null)
            {
                return;
            }
            Polygon4 outline;
            if (viewType == ViewType.Elevation)
            {
                outline = CalcAbsoluteOpeningHoleExtents(parentWall);
            }
            else if (viewType == ViewType.TOP)
            {
                outline = CalcBottomPlateExtents(parentWall, yOffset);
            }
            else
            {
                outline = CalcOpeningPlanPolygon(parentWall);
            }
            PolyLine polyLine = new PolyLine(mask, new PolygonN(outline));
            polyLine.ColorMask = mask;
            polyLine.VisibleWhenTiny = true;
            gp.Primitives.Add(polyLine);
        }

        /// <summary>
        /// The finished opening in the wall's elevation: its true width either side of the rough
        /// opening's centre, its top at the wall's bottom plus its true top height, its true height
        /// below (the rough opening's hole while the true sizes are not set).
        /// </summary>
        public IEnumerable<PolygonN> CalcTrueOpeningElevationPolygons(IWall parentWall)
        {
            float left = CenterReferenceLocation - Properties.TrueOpeningWidth / 2f;
            float right = CenterReferenceLocation + Properties.TrueOpeningWidth / 2f;
            float top = WallBottom(parentWall) + Properties.TrueOpeningTopHeight;
            float bottom = top - Properties.TrueOpeningHeight;
            return new List<PolygonN> { new PolygonN(new Polygon4(left, top, right, top, right, bottom, left, bottom)) };
        }

        /// <summary>
        /// Adds the finished opening's outline in the wall's elevation to the group, on the
        /// opening's line (a door's or a window's); shown however small when asked.
        /// </summary>
        public void AddElevationTrueOpeningPrimitives(GroupPrimitive gp, CommonWall parentWall, bool visibleWhenTiny)
        {
            if (gp == null)
            {
                return;
            }
            Mask mask = Types.MaskDetail(LineID);
            foreach (PolygonN polygon in CalcTrueOpeningElevationPolygons(parentWall))
            {
                PolyLine polyLine = new PolyLine(mask, polygon);
                polyLine.ColorMask = mask;
                polyLine.VisibleWhenTiny = visibleWhenTiny;
                gp.Primitives.Add(polyLine);
            }
        }

        /// <summary>
        /// Where the opening's label stands by default: the elevation label at the middle of the
        /// hole, the plan label at the middle of the opening's footprint; level.
        /// </summary>
        public LocationLabel GetDefaultLabelLocation(CommonWall parentWall, ILabel labelArg)
        {
            if (parentWall == null)
            {
                return new LocationLabel();
            }
            Polygon4 outline = labelArg != null && labelArg == ElevationLabel
                ? CalcAbsoluteOpeningHoleExtents(parentWall)
                : CalcOpeningPlanPolygon(parentWall);
            return new LocationLabel(Middle(outline));
        }

        /// <summary>
        /// The segment the opening's plan label may slide along: the opening's span along the
        /// middle of the wall's thickness, in plan.
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ViewType viewType, CommonWall parentWall)
        {
            if (parentWall == null)
            {
                return null;
            }
            float left = CenterReferenceLocation - Properties.RoughOpeningWidth / 2f;
            float right = CenterReferenceLocation + Properties.RoughOpeningWidth / 2f;
            float middle = parentWall.Thickness / 2f;
            LineSeg local = new LineSeg(new FPoint(left, middle), new FPoint(right, middle));
            return parentWall.PlanViewTransformer == null ? local : parentWall.PlanViewTransformer.Move(local);
        }

        /// <summary>
        /// The opening's part in a transformation of its wall: it stands where it stood along the
        /// wall, but a mirroring turns its door to open to the other side.
        /// </summary>
        public bool GeometricTransform(ITransform transform)
        {
            if (transform is IMatrix matrix && matrix.IsMirrored())
            {
                FlipDoorSwingDirection();
            }
            return true;
        }

        private static FPoint Middle(Polygon4 outline)
        {
            float x = 0f;
            float y = 0f;
            for (int i = 0; i < 4; i++)
            {
                x += outline[i].X;
                y += outline[i].Y;
            }
            return new FPoint(x / 4f, y / 4f);
        }
    }
}
