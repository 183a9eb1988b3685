using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    /// <summary>
    /// The outlooker set, which no part declares (written from part 088's input command and
    /// fabricator, and from the outlooker members and utilities beside it): the settings, the
    /// backspan support and the raked overhang the user picked, with the start and end lines that
    /// run from the overhang to the backspan; its members (outlookers, infill, fascias) are its
    /// child entities.
    /// </summary>
    [Serializable]
    public partial class OutlookerFraming : AutoFrameEntityBase
    {
        private OutlookerFramingProperties properties;
        private IBackspanSupport backspanSupport;
        private OutlookerPlane planeReference;
        private LineSeg startSeg;
        private LineSeg endSeg;
        private bool needsBackspanReCalc;

        /// <summary>
        /// A set on the picked overhang (the plane's segment), its backspan support and the start and
        /// end segments from the overhang to the support.
        /// </summary>
        public OutlookerFraming(OutlookerFramingProperties props, IBackspanSupport backspan, EntitySegment planeSegment, LineSeg start, LineSeg end)
        {
            properties = new OutlookerFramingProperties(props);
            backspanSupport = backspan;
            planeReference = new OutlookerPlane(planeSegment);
            startSeg = new LineSeg(start);
            endSeg = new LineSeg(end);
        }

        private OutlookerFraming(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public OutlookerFramingProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// The grid of the set's settings (a copy of them, as the manager shows them).
        /// </summary>
        public DisplayOutlookerFramingProperties GetDisplayProperties()
        {
            return new DisplayOutlookerFramingProperties(properties);
        }

        /// <summary>
        /// The support the outlookers' back spans bear on (part 088 finds it anew when asked to).
        /// </summary>
        public IBackspanSupport BackspanSupport
        {
            get { return backspanSupport; }
            set { backspanSupport = value; }
        }

        public bool NeedsBackspanReCalc
        {
            get { return needsBackspanReCalc; }
            set { needsBackspanReCalc = value; }
        }

        /// <summary>
        /// The picked overhang as a plane reference.
        /// </summary>
        public OutlookerPlane PlaneReference
        {
            get { return planeReference; }
        }

        /// <summary>
        /// The roof plane of the overhang (null once the overhang is a fixed segment).
        /// </summary>
        public IPlane Plane
        {
            get { return planeReference.ValidPlane; }
        }

        public Plane3D PlaneEq
        {
            get { return planeReference.PlaneEquation; }
        }

        /// <summary>
        /// The raked overhang in plan and in 3D, and its line.
        /// </summary>
        public LineSeg OverhangSeg
        {
            get { return planeReference.Seg2D; }
        }

        public LineSeg3D OverhangSeg3D
        {
            get { return planeReference.Seg3D; }
        }

        public LineEq OverhangLine
        {
            get { return new LineEq(OverhangSeg); }
        }

        /// <summary>
        /// The lines the set starts and ends at, from the overhang to the backspan.
        /// </summary>
        public LineEq StartLine
        {
            get { return new LineEq(startSeg); }
        }

        public LineEq EndLine
        {
            get { return new LineEq(endSeg); }
        }

        /// <summary>
        /// The sides of the outline the members are made in (<see cref="FabricationPoly"/>): its start and
        /// end lines.
        /// </summary>
        public LineEq FabricationStartLine
        {
            get { return StartLine; }
        }

        public LineEq FabricationEndLine
        {
            get { return EndLine; }
        }

        /// <summary>
        /// The spacing of the infill members (the set's setting).
        /// </summary>
        public float InfillSpacing
        {
            get { return properties.InfillSpacing; }
        }

        /// <summary>
        /// The faces of the backspan support along the overhang: the inner one on the overhang's side
        /// (where the infill members end), the outer one beyond it; the inner end of the start line
        /// while the support has no plan outline.
        /// </summary>
        public LineEq InnerBackspanLine
        {
            get { return BackspanLine(true); }
        }

        public LineEq OuterBackspanLine
        {
            get { return BackspanLine(false); }
        }

        private LineEq BackspanLine(bool inner)
        {
            LineEq overhang = OverhangLine;
            PolygonN planPoly = (backspanSupport as IStructural)?.PlanPolygon;
            if (planPoly == null || planPoly.Points.Length == 0)
                return overhang.ParallelPoint(InnerPoint);
            FPoint face = inner
                ? planPoly.Points.OrderBy(p => overhang.Distance(p)).First()
                : planPoly.Points.OrderByDescending(p => overhang.Distance(p)).First();
            return overhang.ParallelPoint(face);
        }

        /// <summary>
        /// Whether the start (or end) line runs along the eave of the plane: the set then turns the
        /// corner of the roof at that end.
        /// </summary>
        public bool HasEave
        {
            get { return IsOnEave(startSeg); }
        }

        public bool HasEaveAtEnd
        {
            get { return IsOnEave(endSeg); }
        }

        private bool IsOnEave(LineSeg seg)
        {
            IPlane plane = Plane;
            if (plane == null || plane.OverhangSeg == null)
                return false;
            LineEq eave = new LineEq(plane.OverhangSeg);
            return eave.Distance(seg[0]) <= Units.ToleranceDistance && eave.Distance(seg[1]) <= Units.ToleranceDistance;
        }

        /// <summary>
        /// The outline the members are made in: the overhang's points at the start and end lines, then
        /// the backspan's points at the end and start lines (points 0 and 3 make the start side).
        /// </summary>
        public PolygonN FabricationPoly
        {
            get
            {
                LineEq overhang = OverhangLine;
                FPoint startOut, startIn, endOut, endIn;
                SplitAtOverhang(startSeg, overhang, out startOut, out startIn);
                SplitAtOverhang(endSeg, overhang, out endOut, out endIn);
                return new PolygonN(startOut, endOut, endIn, startIn);
            }
        }

        private static void SplitAtOverhang(LineSeg seg, LineEq overhang, out FPoint outer, out FPoint inner)
        {
            // The segments are made in either direction (part 088's pick and its utilities' start
            // segment differ): the end on the overhang is the outer one.
            bool firstOuter = overhang.Distance(seg[0]) <= overhang.Distance(seg[1]);
            outer = new FPoint(firstOuter ? seg[0] : seg[1]);
            inner = new FPoint(firstOuter ? seg[1] : seg[0]);
        }

        /// <summary>
        /// A point inside the set (on the backspan side of the overhang).
        /// </summary>
        private FPoint InnerPoint
        {
            get
            {
                FPoint outer, inner;
                SplitAtOverhang(startSeg, OverhangLine, out outer, out inner);
                return inner;
            }
        }

        /// <summary>
        /// The supports other than the backspan support whose tops lie in the plane and that cross
        /// the set's outline, nearest to the overhang first.
        /// </summary>
        public List<IBackspanSupport> FindIntersectingSupports()
        {
            List<IBackspanSupport> supports = new List<IBackspanSupport>();
            IPlane plane = Plane;
            BribeLio level = plane != null ? plane.ContainingLevel : ContainingLevel;
            if (level == null)
                return supports;
            PolygonN outline = FabricationPoly;
            LineEq overhang = OverhangLine;
            foreach (IEntity entity in level.GetAllEntitiesOfType(typeof(IBackspanSupport), true))
            {
                IBackspanSupport support = entity as IBackspanSupport;
                if (support == null || support == backspanSupport)
                    continue;
                if (plane != null && !support.IsTopDefinedByPlane(plane))
                    continue;
                PolygonN planPoly = (entity as IStructural)?.PlanPolygon;
                if (planPoly == null || !outline.Overlaps(planPoly))
                    continue;
                supports.Add(support);
            }
            return supports.OrderBy(s => ((IStructural)s).PlanPolygon.Points.Min(p => overhang.Distance(p))).ToList();
        }

        /// <summary>
        /// The rake fascia of the set (the fascia member along the overhang), if it has one.
        /// </summary>
        private IRoofFascia RakeFasciaMember
        {
            get
            {
                LineEq overhang = OverhangLine;
                foreach (IEntity entity in entities)
                {
                    IRoofFascia fascia = entity as IRoofFascia;
                    if (fascia != null && overhang.IsParallel(new LineEq(fascia.RefSeg), Units.ToleranceAngle))
                        return fascia;
                }
                return null;
            }
        }

        /// <summary>
        /// The inner (backspan side) and outer faces of the rake fascia; the overhang line itself
        /// while the set has no rake fascia.
        /// </summary>
        public LineEq InnerRakeFasciaLine
        {
            get { return RakeFasciaLine(true); }
        }

        public LineEq OuterRakeFasciaLine
        {
            get { return RakeFasciaLine(false); }
        }

        private LineEq RakeFasciaLine(bool inner)
        {
            IRoofFascia fascia = RakeFasciaMember;
            if (fascia == null)
                return OverhangLine;
            LineEq left = new LineEq(fascia.LeftSide);
            LineEq right = new LineEq(fascia.RightSide);
            FPoint inside = InnerPoint;
            bool leftIsInner = left.Distance(inside) <= right.Distance(inside);
            return (leftIsInner == inner) ? left : right;
        }

        /// <summary>
        /// The heel line of the eave: parallel to the start line, through the point of the supports
        /// nearest to it (the supporting members' heels); without supports that carry a plan outline,
        /// the start line moved in by the plane's eave overhang.
        /// </summary>
        public LineEq HeelLine(List<IBackspanSupport> supports)
        {
            return HeelLineAt(StartLine, endSeg, supports);
        }

        /// <summary>
        /// The heel line at the start line (part 088's name for <see cref="HeelLine"/>).
        /// </summary>
        public LineEq HeelReferenceLine(List<IBackspanSupport> supports)
        {
            return HeelLine(supports);
        }

        /// <summary>
        /// The line the infill ends at: the heel line at the end line, parallel to it through the point of
        /// the supports nearest to it; without supports that carry a plan outline, the end line moved in by
        /// the plane's eave overhang.
        /// </summary>
        public LineEq InfillEndLine(List<IBackspanSupport> supports)
        {
            return HeelLineAt(EndLine, startSeg, supports);
        }

        private LineEq HeelLineAt(LineEq start, LineSeg otherSeg, List<IBackspanSupport> supports)
        {
            FPoint heel = null;
            float best = float.MaxValue;
            IEnumerable<IBackspanSupport> all = supports ?? new List<IBackspanSupport>();
            if (backspanSupport != null)
                all = all.Concat(new[] { backspanSupport });
            foreach (IBackspanSupport support in all)
            {
                PolygonN planPoly = (support as IStructural)?.PlanPolygon;
                if (planPoly == null)
                    continue;
                foreach (FPoint p in planPoly.Points)
                {
                    float d = start.Distance(p);
                    if (d < best)
                    {
                        best = d;
                        heel = p;
                    }
                }
            }
            if (heel != null)
                return start.ParallelPoint(heel);
            IPlane plane = Plane;
            float overhang = plane != null ? plane.Properties.Overhang : 0f;
            LineEq moved = start.ParallelDis(overhang);
            // ParallelDis moves to the normal's side: keep the side of the set's other line.
            FPoint endPt = new LineEq(otherSeg).Intersect(OverhangLine);
            if (endPt != null && moved.Distance(endPt) > start.Distance(endPt))
                moved = start.ParallelDis(-overhang);
            return moved;
        }

        public override void CalculateHandlePoint()
        {
            HandleLocation = (FPoint)PlanDepthPoint;
        }

        /// <summary>
        /// The handle stands at the middle of the set's outline.
        /// </summary>
        public override PointF PlanDepthPoint
        {
            get { return (PointF)FabricationPoly.Centre(); }
        }

        protected override LineSeg PlanPerspectiveLine
        {
            get { return OverhangSeg; }
        }

        protected override Mask HandleMask => Types.MaskDetail(FamilyType.OutlookerFraming, (Enum)OutlookerSetHandleLineID.OutlookerSetHandle);

        protected override Mask SwitchMask => Types.MaskDetail(FamilyType.OutlookerFraming, (Enum)OutlookerFramingLineID.OutlookerSet);

        protected override string IconName => "OutlookerInputManual.ico";

        public override Mask LabelMask => Types.MaskDetail(FamilyType.OutlookerFraming, (Enum)OutlookerFramingLineID.OutlookerSetLabel);

        public override Type LabelSettingsType => typeof(DisplayAutoframeLabelSettings);

        public override string EntityLabelType => Strings.Text(Strings.ID.IDS_Outlooker_Friendly_Name);

        public override string EntityTypeName => Strings.Text(Strings.ID.IDS_Outlooker_Friendly_Name);

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.OutlookerFraming, typeof(OutlookerFramingLineID));
            Types.RegisterEntityEnum(FamilyType.OutlookerFraming, typeof(OutlookerSetHandleLineID));
            return true;
        }
    }
}
