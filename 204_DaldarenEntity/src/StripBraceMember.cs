using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// One strip of a strip bracing component (made by StripBraceFactory): a strap of the brace's
    /// material laid along a line in the wall's elevation, as wide as its material, cut at either
    /// end by the lines given (none: the line's own ends). Written from its component.
    /// </summary>
    [Serializable]
    public partial class StripBraceMember : EntityBase, IStripBraceMember
    {
        private LineSeg refSegment;
        private readonly LineEq endCut0;
        private readonly LineEq endCut1;
        private readonly StripBracingProperties properties;
        private DisplayPropertiesBase memberDisplayProperties;
        private PolygonN stripPolygon;

        public StripBraceMember(LineSeg refSeg, LineEq end0, LineEq end1, StripBracingProperties props)
        {
            refSegment = refSeg == null ? null : new LineSeg(refSeg);
            endCut0 = end0;
            endCut1 = end1;
            properties = new StripBracingProperties(props);
        }

        public StripBraceMember(StripBraceMember source)
            : this(source.refSegment, source.endCut0, source.endCut1, source.properties)
        {
            stripPolygon = source.stripPolygon;
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "StripBraceMember";

        public IEntity CreateCopy()
        {
            return new StripBraceMember(this);
        }

        /// <summary>The line the strip is laid along, in the wall's elevation.</summary>
        public LineSeg RefSegment
        {
            get { return refSegment; }
            set { refSegment = value; }
        }

        public LineEq EndCut0 => endCut0;

        public LineEq EndCut1 => endCut1;

        public StripBracingProperties Properties => properties;

        public MemberType MemberType => MemberType.StripBrace;

        public IMaterial StripMaterial => properties.StripMaterial;

        public string StripMaterialName => properties.MetalBraceMaterialSelector?.SelectedMaterialName ?? string.Empty;

        /// <summary>The strap's thickness (its material's depth).</summary>
        public float Thickness => StripMaterial?.ActualDepth ?? 0f;

        private float StripWidth => StripMaterial?.ActualWidth ?? 0f;

        /// <summary>The bracing's load the strip takes: its steel bracing's rated load (none for other straps).</summary>
        public float MemberShearResistance => (StripMaterial as ISteelBracing)?.MaxLoad ?? 0f;

        /// <summary>
        /// The strip in the wall's elevation: its line widened by half its material's width to
        /// each side, each edge cut by the end lines where there are some; or the outline its
        /// component set when it shifted the strip (its end lines stay where they were), until
        /// the strip is dragged.
        /// </summary>
        public PolygonN StripPolygon
        {
            set { stripPolygon = value; }
            get
            {
                if (stripPolygon != null)
                    return stripPolygon;
                float half = StripWidth / 2f;
                LineSeg side0 = refSegment.ParallelDis(half);
                LineSeg side1 = refSegment.ParallelDis(-half);
                return new PolygonN(EndPoint(side0, endCut0, 0), EndPoint(side0, endCut1, 1), EndPoint(side1, endCut1, 1), EndPoint(side1, endCut0, 0));
            }
        }

        // Where an edge of the strip ends: on the end line when there is one, else at its own end.
        private static FPoint EndPoint(LineSeg edge, LineEq endCut, int end)
        {
            if (endCut != null)
            {
                FPoint point;
                if (new LineEq(edge).Intersect(endCut, out point))
                    return point;
            }
            return edge[end];
        }

        /// <summary>The strip's outline as CommonWallMember names it.</summary>
        public PolygonN Poly => StripPolygon;

        public PolygonN ElevationViewPolygon => StripPolygon;

        /// <summary>
        /// The strip in the wall's plan: its span along the wall, its thickness out from the face
        /// it is placed against.
        /// </summary>
        public PolygonN LocalPlanPolygon
        {
            get
            {
                PolygonN elevation = StripPolygon;
                float left = elevation.Left(), right = elevation.Right();
                float inner = 0f, outer = -Thickness;
                if (properties.PlacementReferenceSide == ComponentPlacementReferenceSide.Secondary && ParentWall is IWall wall)
                {
                    inner = wall.Thickness;
                    outer = inner + Thickness;
                }
                return new PolygonN(new FPoint(left, inner), new FPoint(right, inner), new FPoint(right, outer), new FPoint(left, outer));
            }
        }

        [Obsolete("Use BottomPlateViewPoly or BottomPoly(BottomPlateViewSide) to ensure you are getting the polygon you need.", true)]
        public PolygonN BottomPoly => LocalPlanPolygon;

        /// <summary>The strip as seen in the bottom plate view, from either side (plan polygons are side-free).</summary>
        public PolygonN BottomPolygon(BottomPlateViewSide perspective)
        {
            return LocalPlanPolygon;
        }

        public PolygonN BottomPlateViewPolygon => BottomPolygon(BottomPlateViewSide.UseConstruction);

        public DisplayPropertiesBase StripMemberDisplayProps => new DisplayStripBracingProperties(properties, ContainingJob);

        public DisplayPropertiesBase MemberDisplayProperties
        {
            get { return memberDisplayProperties ?? StripMemberDisplayProps; }
            set { memberDisplayProperties = value; }
        }

        public IWoodWall ParentWall => FindParent<IWoodWall>();

        /// <summary>The strip's outline in the bottom plate view.</summary>
        public PrimitiveBuffer GetBottomPlateViewDrawingBuffer(Mask mask)
        {
            PrimitiveBuffer buffer = new PrimitiveBuffer();
            buffer.Add(new PolyLine(mask, BottomPlateViewPolygon));
            return buffer;
        }

        /// <summary>The strip as it would lie flat on the floor.</summary>
        public GroupPrimitive FootprintViewPrimitives
        {
            get
            {
                GroupPrimitive gp = new GroupPrimitive(ID);
                gp.Primitives.Add(new PolyLine(DrawingMaskCache.StripBrace(), StripPolygon));
                gp.SetMaskFromPrimitives();
                return gp;
            }
        }

        /// <summary>Moves the strip's line in the elevation.</summary>
        public bool DragDropMoveElevationTransform(ITransform transform)
        {
            if (transform == null || refSegment == null)
                return false;
            refSegment = new LineSeg(transform.TransformPoint(refSegment[0]), transform.TransformPoint(refSegment[1]));
            stripPolygon = null;
            return true;
        }

        /// <summary>Moves one end of the strip's line (0 start, 1 end) in the elevation.</summary>
        public bool DragDropMovePointElevationTransform(int pointIndex, ITransform transform)
        {
            if (transform == null || refSegment == null || pointIndex < 0 || pointIndex > 1)
                return false;
            FPoint start = pointIndex == 0 ? transform.TransformPoint(refSegment[0]) : refSegment[0];
            FPoint end = pointIndex == 1 ? transform.TransformPoint(refSegment[1]) : refSegment[1];
            refSegment = new LineSeg(start, end);
            stripPolygon = null;
            return true;
        }

        /// <summary>The strip's length along its line, between its end cuts.</summary>
        public float GetStripLength()
        {
            LineEq line = new LineEq(refSegment);
            FPoint start = refSegment[0], end = refSegment[1];
            FPoint point;
            if (endCut0 != null && line.Intersect(endCut0, out point))
                start = point;
            if (endCut1 != null && line.Intersect(endCut1, out point))
                end = point;
            return start.Distance(end);
        }

        /// <summary>The longest side of the strip's outline (the line its label runs along).</summary>
        public LineSeg GetLongestStripPolySeg()
        {
            PolygonN poly = StripPolygon;
            return poly.Side(poly.iIndexStartOfLongestSide());
        }

        /// <summary>
        /// The wall members the strip must be let into: none unless its settings ask for rebated
        /// cuts, else each upright member of the wall its line crosses.
        /// </summary>
        public int CountRebateMemberCuts()
        {
            if (properties.RebateWallMemberCuts <= 0 || !(ParentWall is IEntityParent wall))
                return 0;
            return wall.Entities.GetAllEntitiesOfType(typeof(CommonWallMember), true).Cast<CommonWallMember>()
                .Count(member => member.IsVertical && member.Poly != null && member.Poly.IsLineIntersecting(new LineEq(refSegment)));
        }

        /// <summary>The strip's line in the wall's cut list.</summary>
        public MaterialListItem MaterialListEntry
        {
            get
            {
                MaterialListItem item = new MaterialListItem(ID);
                item.material = StripMaterialName;
                item.considerList = properties.MetalBraceMaterialSelector?.SelectedInventoryConsiderList;
                item.length = GetStripLength();
                item.width = StripWidth;
                item.depth = Thickness;
                item.type = MemberType;
                item.reductions = MemberReduction.None;
                item.labelLineSegment = GetLongestStripPolySeg();
                return item;
            }
        }
    }
}
