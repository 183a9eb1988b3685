using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// What part 204's wood wall and its components ask of the common wall beside its other
    /// files: the states a break, a merge or an option puts it in, its lock, its heights (local
    /// ones in its settings, global ones on its level), the ends of its top rake, its elevation
    /// transformer, its end profiles, the contact surfaces of its openings and subassemblies,
    /// and the placing of labels along it.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>The tolerance of the segments the wall builds its outlines from.</summary>
        public const float LINE_SEG_TOL = Tolerances.Tol3D;

        /// <summary>
        /// True while the wall is broken in two or merged with others: its components are then
        /// moved by the distributors, not by the changes of its ends.
        /// </summary>
        public bool IsBreakingOrMerging { get; set; }

        /// <summary>
        /// True while an option's modifications are applied to the wall: the components that
        /// the option moves itself (IOptionModify) are then left where they are.
        /// </summary>
        public bool ApplyingOptionModifications { get; set; }

        /// <summary>True when the user has locked the wall: its framing is kept as it is and it is not broken or extended.</summary>
        public virtual bool IsLocked { get; set; }

        /// <summary>Whether the wall is seen from its secondary face (its settings keep it).</summary>
        public bool ViewFromSecondarySide
        {
            get { return WallProperties.ViewFromSecondarySide; }
        }

        /// <summary>The height of the wall's top above the building's datum (its top on its level).</summary>
        public float TopHeight
        {
            get { return TopHeightLocal() + LevelHeight; }
        }

        /// <summary>The height of the wall's bottom above the building's datum.</summary>
        public float BottomHeight
        {
            get { return BottomHeightLocal() + LevelHeight; }
        }

        /// <summary>The top height of the wall's settings, on its level.</summary>
        public float TopHeightFromPropsGlobal
        {
            get { return WallProperties.TopHeight + LevelHeight; }
        }

        /// <summary>The bottom height of the wall's settings, on its level.</summary>
        public float BottomHeightFromPropsGlobal
        {
            get { return WallProperties.BottomHeight + LevelHeight; }
        }

        /// <summary>The wall's height from its bottom to its top.</summary>
        public float VerticalLength
        {
            get { return TopHeightLocal() - BottomHeightLocal(); }
        }

        /// <summary>Where the wall's top rake starts: the start of its first top rake segment (the top at the wall's start when it has none).</summary>
        public FPoint TopRakingStartPt
        {
            get
            {
                if (TopRakeSegments != null && TopRakeSegments.Count > 0)
                    return ((LineSeg)TopRakeSegments[0]).StartPoint;
                return new FPoint(LocalStartX, TopHeightLocal());
            }
        }

        /// <summary>Where the wall's top rake ends: the end of its last top rake segment.</summary>
        public FPoint TopRakingEndPt
        {
            get
            {
                if (TopRakeSegments != null && TopRakeSegments.Count > 0)
                    return ((LineSeg)TopRakeSegments[TopRakeSegments.Count - 1]).EndPoint;
                return new FPoint(LocalEndX, TopHeightLocal());
            }
        }

        /// <summary>The line of the wall's start (from its left face to its right one), and of its end.</summary>
        public LineEq StartLine
        {
            get { return new LineEq(StartSegment); }
        }

        public LineEq EndLine
        {
            get { return new LineEq(EndSegment); }
        }

        /// <summary>The line of the given end of the wall.</summary>
        public LineEq WallEndLine(WallInputEnd end)
        {
            return end == WallInputEnd.Left ? StartLine : EndLine;
        }

        /// <summary>The transformer from the wall's engineering view to its elevation, which runs from its right end when the wall starts there.</summary>
        public ElevViewTransformer GetWallElevViewTransformer()
        {
            return new ElevViewTransformer(RefSegment, LeftSegment, RightSegment, StartsAtRightEnd);
        }

        /// <summary>
        /// Sets up a wall whose settings were just given: its heights and contact surfaces are
        /// taken from them anew.
        /// </summary>
        protected virtual void InitializeWall()
        {
            bool error;
            UpdateTopHeight(out error);
            UpdateBottomHeight(out error);
            knownContactSurfaces = null;
        }

        /// <summary>Has the open elevation view drawn anew from the wall as it now is.</summary>
        public virtual void RefreshElevationView()
        {
            LastDrawnBuffer = null;
        }

        /// <summary>
        /// Takes the label as the wall's: it shows the wall's name (unless it has a text of its
        /// own) and stands at the wall's default label place.
        /// </summary>
        protected void SetLabelCommon(ILabel newLabel, ILabelSettings labelSettings, IJobPortalEx jobPortal)
        {
            label = newLabel;
            if (newLabel == null)
                return;
            if (string.IsNullOrEmpty(newLabel.Text))
                newLabel.Text = EntityName;
            LocationLabel location = GetDefaultLabelLocation(newLabel);
            if (location != null)
            {
                newLabel.SetLocation(location.Location);
                newLabel.TextAngle = location.Angle;
                newLabel.UpdateOrientation(location.HorizontalJustification, location.VerticalJustification);
            }
        }

        /// <summary>
        /// A label of one of the wall's parts placed at loc, laid along the wall (never upside
        /// down): on the given face's line with its text towards the other face, or midway
        /// between the faces for the centre.
        /// </summary>
        public LocationLabel SetLabelParallelPositionProperties(CommonWallProperties.WallSide side, PointF loc, ILabel labelArg)
        {
            LineEq primLine, secLine;
            GetLabelPositionLines(side, loc, out primLine, out secLine);
            LineSeg reference = RefSegment;
            float angle = (float)Math.Atan2(reference.EndPoint.Y - reference.StartPoint.Y, reference.EndPoint.X - reference.StartPoint.X);
            if (angle > Math.PI / 2 + 1e-4)
                angle -= (float)Math.PI;
            else if (angle <= -Math.PI / 2 + 1e-4)
                angle += (float)Math.PI;

            FPoint point = new FPoint(loc.X, loc.Y);
            FPoint onFace = primLine.Project(point);
            FPoint onOther = secLine.Project(point);
            if (side == CommonWallProperties.WallSide.Centre)
            {
                FPoint middle = new FPoint(0.5f * (onFace.X + onOther.X), 0.5f * (onFace.Y + onOther.Y));
                return new LocationLabel(middle, angle, LabelProperties.HJustification.Center, LabelProperties.VJustification.Center);
            }
            // The text's up direction, turned a quarter from its baseline.
            double upX = -Math.Sin(angle), upY = Math.Cos(angle);
            bool otherFaceAbove = upX * (onOther.X - onFace.X) + upY * (onOther.Y - onFace.Y) > 0;
            return new LocationLabel(onFace, angle, LabelProperties.HJustification.Center,
                otherFaceAbove ? LabelProperties.VJustification.Bottom : LabelProperties.VJustification.Top);
        }

        /// <summary>
        /// An end face of the wall, in its local frame (x along it, y across it, z up): along the
        /// given side segment at the bottom rake's heights, and back at the top rake's, the
        /// heights raised by the level's.
        /// </summary>
        public static Point3DArray GetLocalSidePoints(LineSeg localSide, ArrayList topRakes, ArrayList bottomRakes, float levelHeight)
        {
            float x0 = Math.Min(localSide.StartPoint.X, localSide.EndPoint.X);
            float x1 = Math.Max(localSide.StartPoint.X, localSide.EndPoint.X);
            List<float> xs = new List<float> { x0, x1 };
            AddBreaks(xs, topRakes, x0, x1);
            AddBreaks(xs, bottomRakes, x0, x1);
            xs.Sort();

            Point3DArray points = new Point3DArray();
            float last = float.NaN;
            foreach (float x in xs)
            {
                if (!float.IsNaN(last) && Math.Abs(x - last) <= LINE_SEG_TOL)
                    continue;
                points.Add(new Point3D(x, SideY(localSide, x), RakeHeightAt(bottomRakes, x, false) + levelHeight));
                last = x;
            }
            last = float.NaN;
            for (int i = xs.Count - 1; i >= 0; i--)
            {
                float x = xs[i];
                if (!float.IsNaN(last) && Math.Abs(x - last) <= LINE_SEG_TOL)
                    continue;
                points.Add(new Point3D(x, SideY(localSide, x), RakeHeightAt(topRakes, x, true) + levelHeight));
                last = x;
            }
            return points;
        }

        private static void AddBreaks(List<float> xs, ArrayList rakes, float x0, float x1)
        {
            if (rakes == null)
                return;
            foreach (LineSeg seg in rakes)
            {
                foreach (FPoint p in new[] { seg.StartPoint, seg.EndPoint })
                {
                    if (p.X > x0 + LINE_SEG_TOL && p.X < x1 - LINE_SEG_TOL)
                        xs.Add(p.X);
                }
            }
        }

        private static float SideY(LineSeg side, float x)
        {
            float dx = side.EndPoint.X - side.StartPoint.X;
            if (Math.Abs(dx) <= LINE_SEG_TOL)
                return side.StartPoint.Y;
            return side.StartPoint.Y + (x - side.StartPoint.X) / dx * (side.EndPoint.Y - side.StartPoint.Y);
        }

        /// <summary>The rake's height at x (at a step, the higher for the top, the lower for the bottom; beyond the rake, its nearest end's).</summary>
        private static float RakeHeightAt(ArrayList rakes, float x, bool top)
        {
            float? found = null;
            float nearestDistance = float.MaxValue, nearestHeight = 0f;
            if (rakes != null)
            {
                foreach (LineSeg seg in rakes)
                {
                    FPoint a = seg.StartPoint, b = seg.EndPoint;
                    float lo = Math.Min(a.X, b.X), hi = Math.Max(a.X, b.X);
                    if (x >= lo - LINE_SEG_TOL && x <= hi + LINE_SEG_TOL)
                    {
                        float y = hi - lo <= LINE_SEG_TOL ? (top ? Math.Max(a.Y, b.Y) : Math.Min(a.Y, b.Y))
                            : a.Y + (x - a.X) / (b.X - a.X) * (b.Y - a.Y);
                        found = found == null ? y : (top ? Math.Max(found.Value, y) : Math.Min(found.Value, y));
                    }
                    foreach (FPoint p in new[] { a, b })
                    {
                        float distance = Math.Abs(p.X - x);
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            nearestHeight = p.Y;
                        }
                    }
                }
            }
            return found ?? nearestHeight;
        }

        /// <summary>
        /// The surface an opening bears on the wall with: the top of its span from start to end
        /// (along the wall) across the wall's thickness, at its top height (on the wall, raised
        /// by the level's).
        /// </summary>
        public ContactSurfaceCollection CalcOpeningContactSurfaces(float start, float end, float topHeight)
        {
            float height = topHeight + LevelHeight;
            return CalcSpanTopSurfaces(start, end, height, height);
        }

        /// <summary>
        /// The surface a subassembly (a header) bears on the wall with: the top of its span from
        /// start to end across the wall's thickness, from the start height to the end height
        /// (both on the building's datum).
        /// </summary>
        public ContactSurfaceCollection CalcSubassemblyContactSurfaces(float start, float end, float startHeight, float endHeight)
        {
            return CalcSpanTopSurfaces(start, end, startHeight, endHeight);
        }

        private ContactSurfaceCollection CalcSpanTopSurfaces(float start, float end, float startHeight, float endHeight)
        {
            PlanViewTransformer transformer = PlanViewTransformer;
            float leftY = transformer.Reverse(LeftSegment[0]).Y;
            float rightY = transformer.Reverse(RightSegment[0]).Y;
            Point3D[] corners =
            {
                Raise(transformer.Move(new FPoint(start, leftY)), startHeight),
                Raise(transformer.Move(new FPoint(end, leftY)), endHeight),
                Raise(transformer.Move(new FPoint(end, rightY)), endHeight),
                Raise(transformer.Move(new FPoint(start, rightY)), startHeight),
            };
            ContactSurfaceCollection surfaces = new ContactSurfaceCollection();
            surfaces.Add(new ContactSurface(ContactFaceType.Top, corners));
            return surfaces;
        }

        private static Point3D Raise(FPoint point, float height)
        {
            return new Point3D(point.X, point.Y, height);
        }
    }
}
