using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using Orientation = Daldaren.ServiceInterfaces.Accessory.Orientation;

    /// <summary>
    /// The outlooker set's members that part 088's fabricator and manager read (written from them):
    /// its fascias (rake and eave, by kind, and their faces), its infill members' material and size, the
    /// verge overhang, the raked walls under it, its bounds after the backspan support is found anew, and
    /// its check after a job is loaded.
    /// </summary>
    public partial class OutlookerFraming
    {
        /// <summary>
        /// The set's rake fascia (along the overhang) of the kind, or null.
        /// </summary>
        public IRoofFascia RakeFascia(OutlookerFasciaType type)
        {
            if (type == OutlookerFasciaType.None)
                return null;
            FasciaType kind = ToFasciaType(type);
            LineEq overhang = OverhangLine;
            return Fascias.FirstOrDefault(f => f.Properties.FasciaType == kind && overhang.IsParallel(new LineEq(f.RefSeg), Units.ToleranceAngle));
        }

        /// <summary>
        /// The set's eave fascia (along its start line) of the kind, or null.
        /// </summary>
        public IRoofFascia EaveFascia(OutlookerFasciaType type)
        {
            if (type == OutlookerFasciaType.None)
                return null;
            FasciaType kind = ToFasciaType(type);
            IRoofFascia fascia = EaveFasciaAt(startSeg, endSeg);
            return fascia != null && fascia.Properties.FasciaType == kind ? fascia : null;
        }

        /// <summary>
        /// A fascia of the kind along the eave segment that is not one of the set's own (one another set
        /// or the user put on the same eave), or null.
        /// </summary>
        public IRoofFascia ExternalFascia(LineSeg eaveSeg, OutlookerFasciaType type)
        {
            IPlane plane = Plane;
            if (type == OutlookerFasciaType.None || eaveSeg == null || plane == null || plane.ContainingLevel == null)
                return null;
            FasciaType kind = ToFasciaType(type);
            LineEq eave = new LineEq(eaveSeg);
            foreach (IEntity entity in EntityEnumerableUtilities.GetAllEntitiesOfType(plane.ContainingLevel, typeof(IRoofFascia), true))
            {
                IRoofFascia fascia = (IRoofFascia)entity;
                if (entities.Contains(entity) || fascia.Properties.FasciaType != kind)
                    continue;
                if (eave.IsParallel(new LineEq(fascia.RefSeg), Units.ToleranceAngle)
                    && eave.Distance(fascia.RefSeg[0]) <= fascia.Properties.TotalWidth + Units.ToleranceDistance
                    && eaveSeg.Overlap(fascia.RefSeg, Units.ToleranceDistance))
                    return fascia;
            }
            return null;
        }

        /// <summary>
        /// The inner (towards the set) and outer faces of the eave fascia at the start line, and the
        /// inner face of the one at the end line (the high eave); the line itself where there is none.
        /// </summary>
        public LineEq InnerEaveFasciaLine
        {
            get { return EaveFasciaFace(startSeg, endSeg, true); }
        }

        public LineEq OuterEaveFasciaLine
        {
            get { return EaveFasciaFace(startSeg, endSeg, false); }
        }

        public LineEq InnerHighEaveFasciaLine
        {
            get { return EaveFasciaFace(endSeg, startSeg, true); }
        }

        private LineEq EaveFasciaFace(LineSeg atSeg, LineSeg otherSeg, bool inner)
        {
            IRoofFascia fascia = EaveFasciaAt(atSeg, otherSeg);
            if (fascia == null)
                return new LineEq(atSeg);
            LineEq left = new LineEq(fascia.LeftSide);
            LineEq right = new LineEq(fascia.RightSide);
            FPoint inside = FabricationPoly.Centre();
            bool leftIsInner = left.Distance(inside) <= right.Distance(inside);
            return (leftIsInner == inner) ? left : right;
        }

        /// <summary>
        /// The set's fascia along the segment's line: parallel to it and nearer to it than to the other
        /// line of the set.
        /// </summary>
        private IRoofFascia EaveFasciaAt(LineSeg atSeg, LineSeg otherSeg)
        {
            LineEq at = new LineEq(atSeg);
            LineEq other = new LineEq(otherSeg);
            IRoofFascia best = null;
            float bestDistance = float.MaxValue;
            foreach (IRoofFascia fascia in Fascias)
            {
                if (!at.IsParallel(new LineEq(fascia.RefSeg), Units.ToleranceAngle))
                    continue;
                FPoint mid = fascia.RefSeg.MidPoint;
                float d = at.Distance(mid);
                if (d > other.Distance(mid) || d >= bestDistance)
                    continue;
                best = fascia;
                bestDistance = d;
            }
            return best;
        }

        private IEnumerable<IRoofFascia> Fascias
        {
            get { return entities.OfType<IRoofFascia>(); }
        }

        /// <summary>
        /// The fascia kind an outlooker fascia kind is made as (a lean fascia, else a structural one).
        /// </summary>
        private static FasciaType ToFasciaType(OutlookerFasciaType type)
        {
            return type == OutlookerFasciaType.Lean ? FasciaType.Lean : FasciaType.Structural;
        }

        /// <summary>
        /// The material and analysis data of the set's infill members: the verge overhang material for a
        /// verge set, else the outrigger material; designed to lie flat when the infill lies flat.
        /// </summary>
        public DesignMaterialSelection InfillMemberMaterial
        {
            get
            {
                switch (properties.Type)
                {
                    case OutlookerSetType.Verge:
                    case OutlookerSetType.VergeSprocket:
                    case OutlookerSetType.Vergeside:
                        return properties.VergeOverhangMaterial;
                    default:
                        return properties.OutriggerMaterial;
                }
            }
        }

        public MaterialAnalysisInfo InfillMaterialAnalysisInfo
        {
            get { return MaterialAnalysisInfo.New_IsFlat(MaterialAnalysisInfo.New(), properties.InfillOrientation == Orientation.Flat); }
        }

        /// <summary>
        /// One infill member's width across it in plan and its depth: on edge, the material's thickness
        /// and depth; lying down or flat, the other way about (0 without a material).
        /// </summary>
        public float InfillMaterialWidth
        {
            get { return InfillSize(true); }
        }

        public float InfillMemberDepth
        {
            get { return InfillSize(false); }
        }

        private float InfillSize(bool width)
        {
            IMaterial material = InfillMemberMaterial?.SelectedInstanceMaterial;
            if (material == null)
                return 0f;
            bool onEdge = properties.InfillOrientation == Orientation.Vertical;
            return (width == onEdge) ? material.ActualWidth : material.ActualDepth;
        }

        /// <summary>
        /// The notch the infill members take for the rake fascia: as wide as the fascia is thick across
        /// them, and as deep as a lean fascia (which is let into their ends); none for a structural
        /// fascia (which carries their cut ends) or without a rake fascia.
        /// </summary>
        public void GetInfillNotchInfo(out float notchDepth, out float notchWidth)
        {
            notchDepth = 0f;
            notchWidth = 0f;
            IRoofFascia fascia = RakeFascia(OutlookerFasciaType.Lean);
            if (fascia == null)
                return;
            notchWidth = InnerRakeFasciaLine.ParallelDist(OuterRakeFasciaLine);
            notchDepth = Math.Min(fascia.Properties.Depth, InfillMemberDepth);
        }

        /// <summary>
        /// Orders outlookers by how far their reference lines lie from the set's start line.
        /// </summary>
        public int CompareOutlookersAscending(OutlookerInfillBase first, OutlookerInfillBase second)
        {
            LineEq start = FabricationStartLine;
            float a = start.Distance(first.RefSegment.MidPoint);
            float b = start.Distance(second.RefSegment.MidPoint);
            return a.CompareTo(b);
        }

        /// <summary>
        /// The verge overhang: how far the outer face of the rake fascia (the overhang where there is
        /// none) lies from the nearest face of the support the infill ends on, in plan; 0 without one.
        /// </summary>
        public float CalculateVergeOverhangDistance(IBackspanSupport endSupport)
        {
            PolygonN planPoly = endSupport?.PlanPolygon;
            if (planPoly == null || planPoly.Points.Length == 0)
                return 0f;
            LineEq outer = OuterRakeFasciaLine;
            return planPoly.Points.Min(p => outer.Distance(p));
        }

        /// <summary>
        /// Tells the user that the verge overhang is longer than the most allowed (its verge members are
        /// then not made).
        /// </summary>
        public void DisplayInvalidVergeOverhangLengthWarningMessage()
        {
            MessageBox.Show(Strings.Text(Strings.ID.Outlooker_InvalidVergeOverhangLength), EntityTypeName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The common walls on the set's level under it whose tops follow the rake: running along the
        /// overhang in plan and crossing the set's outline.
        /// </summary>
        public List<ICommonWallStructural> FindIntersectingRakedWalls()
        {
            List<ICommonWallStructural> walls = new List<ICommonWallStructural>();
            IPlane plane = Plane;
            BribeLio level = plane != null ? plane.ContainingLevel : ContainingLevel;
            if (level == null)
                return walls;
            PolygonN outline = FabricationPoly;
            LineEq overhang = OverhangLine;
            foreach (IEntity entity in level.GetAllEntitiesOfType(typeof(ICommonWallStructural), true))
            {
                ICommonWallStructural wall = (ICommonWallStructural)entity;
                PolygonN planPoly = wall.PlanPolygon;
                if (planPoly == null || wall.CenterSegment == null || !outline.Overlaps(planPoly))
                    continue;
                if (overhang.IsParallel(new LineEq(wall.CenterSegment), Units.ToleranceAngle))
                    walls.Add(wall);
            }
            return walls;
        }

        /// <summary>
        /// Brings the set's start and end lines to the outer face of its backspan support (found anew),
        /// and lets go of what it last drew.
        /// </summary>
        public void ResetBounds()
        {
            if (backspanSupport?.PlanPolygon != null && backspanSupport.PlanPolygon.Points.Length > 0)
            {
                LineEq outer = OuterBackspanLine;
                startSeg = ReachTo(startSeg, outer);
                endSeg = ReachTo(endSeg, outer);
            }
            LastDrawnBuffer = null;
            if (HandleLocation != null)
                CalculateHandlePoint();
        }

        private LineSeg ReachTo(LineSeg seg, LineEq line)
        {
            FPoint outerPt, innerPt, meet;
            SplitAtOverhang(seg, OverhangLine, out outerPt, out innerPt);
            if (!new LineEq(seg).Intersect(line, out meet))
                return seg;
            return new LineSeg(outerPt, meet);
        }

        /// <summary>
        /// After a job is loaded: a set whose backspan support is gone finds it anew when it is next
        /// fabricated; fabricate comes back true when the set must be made again (no members, or no
        /// backspan support).
        /// </summary>
        public void CleanUpAfterJobLoad(out bool fabricate)
        {
            IEntity support = backspanSupport as IEntity;
            if (backspanSupport == null || (support != null && support.Parent == null))
            {
                backspanSupport = null;
                needsBackspanReCalc = true;
            }
            foreach (IEntity entity in entities)
            {
                if (entity is EntityBase member && member.Parent == null)
                    member.Parent = this;
            }
            fabricate = needsBackspanReCalc || entities.Count == 0;
        }
    }
}
