using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// One sheet of a sheet zone or material layer: a wall member of the sheet material cut to a
    /// polygon of the wall's elevation, standing off the wall's face by its offset, laid across or
    /// up the wall, nailed to the framing behind it. Written from its callers (the sheet zones,
    /// the wall's stacking, cut list and nailing).
    /// </summary>
    [Serializable]
    public partial class SheetMember : WoodWallMember, ISheetMember
    {
        private SheetZoneProperties.SheetOrientationType orientation;
        private bool isLooseMember;
        private bool isAttachedStart;
        private bool isAttachedEnd;
        private NailingRegionProperties nailingRegionProperties;
        [NonSerialized]
        private NailingLineCollection nailingLines;
        [NonSerialized]
        private DisplayPropertiesBase sheetMemberDisplayProps;

        public SheetMember()
        {
        }

        /// <summary>
        /// A sheet of the material on the polygon, offset from the face (primary side when
        /// isPrimaryLayer), laid as the orientation says, of the member type given.
        /// </summary>
        public SheetMember(PolygonN polygon, NonDesignMaterialSelection material, float offset, bool isPrimaryLayer,
            SheetZoneProperties.SheetOrientationType orientation, MemberType type, Attachment attachment)
        {
            this.orientation = orientation;
            float thickness = (material?.SelectedInstanceMaterial as ISheetMaterial)?.Thickness ?? material?.SelectedInstanceMaterial?.ActualDepth ?? 0f;
            Properties = WallMemberProperties.NewInstance(material, type, MemberReduction.None, isPrimaryLayer, offset,
                OrientationModification.None, WallMemberProductionStyle.None, thickness, 0f, ThinDepthFixedSideType.Default,
                ThinWidthFixedSideType.Default, 0f, attachment, false);
            isLooseMember = attachment == Attachment.Loose;
            SheetPolygon = polygon;
        }

        public SheetMember(SheetMember source)
            : base(source)
        {
            orientation = source.orientation;
            isLooseMember = source.isLooseMember;
            isAttachedStart = source.isAttachedStart;
            isAttachedEnd = source.isAttachedEnd;
            nailingRegionProperties = source.nailingRegionProperties;
            sheetMemberDisplayProps = source.sheetMemberDisplayProps;
            SheetPolygon = source.SheetPolygon;
        }

        protected SheetMember(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            orientation = (SheetZoneProperties.SheetOrientationType)info.GetValue("orientation", typeof(SheetZoneProperties.SheetOrientationType));
            isLooseMember = info.GetBoolean("isLooseMember");
            isAttachedStart = info.GetBoolean("isAttachedStart");
            isAttachedEnd = info.GetBoolean("isAttachedEnd");
            Poly = (PolygonN)info.GetValue("sheetPolygon", typeof(PolygonN));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("orientation", orientation);
            info.AddValue("isLooseMember", isLooseMember);
            info.AddValue("isAttachedStart", isAttachedStart);
            info.AddValue("isAttachedEnd", isAttachedEnd);
            info.AddValue("sheetPolygon", Poly);
        }

        public override IEntity CreateCopy()
        {
            return new SheetMember(this);
        }

        /// <summary>The sheet's outline in the wall's elevation.</summary>
        public PolygonN SheetPolygon
        {
            get { return Poly; }
            set
            {
                Poly = value == null ? null : new PolygonN(value);
                CenterSegment = Poly == null ? null : Poly.GetCenterLineSeg(orientation == SheetZoneProperties.SheetOrientationType.Horizontal
                    ? new LineSeg(new FPoint(0f, 0f), new FPoint(1f, 0f)) : new LineSeg(new FPoint(0f, 0f), new FPoint(0f, 1f)));
            }
        }

        /// <summary>The sheet as shown in the elevation: its own outline, read from the wall's start end.</summary>
        public PolygonN ElevationViewPolygon
        {
            get
            {
                PolygonN polygon = new PolygonN(SheetPolygon);
                IElevationViewCommonWall wall = FindParent<IElevationViewCommonWall>();
                if (wall != null && wall.StartsAtRightEnd)
                {
                    PolygonN mirrored = new PolygonN();
                    foreach (FPoint point in polygon.Points)
                        mirrored.AddPoint(wall.MirrorElevation(point));
                    return mirrored;
                }
                return polygon;
            }
        }

        public DisplayPropertiesBase SheetMemberDisplayProps
        {
            get { return sheetMemberDisplayProps; }
            set { sheetMemberDisplayProps = value; }
        }

        public MemberType MemberType => Type;

        /// <summary>How far the sheet stands off the wall's face it is on.</summary>
        public float Offset => Properties.OffsetFromFabricationSide;

        /// <summary>The sheet's thickness across the wall.</summary>
        public float Thickness => Properties.ThinDepth;

        public bool IsLooseMember
        {
            get { return isLooseMember; }
            set { isLooseMember = value; }
        }

        /// <summary>Whether the sheet is carried over a wall's corner at its start or end (kept when the layer is rebuilt).</summary>
        public bool IsAttachedStart
        {
            get { return isAttachedStart; }
            set { isAttachedStart = value; }
        }

        public bool IsAttachedEnd
        {
            get { return isAttachedEnd; }
            set { isAttachedEnd = value; }
        }

        public SheetZoneProperties.SheetOrientationType Orientation => orientation;

        public NonDesignMaterialSelection MaterialSelection => Properties.MaterialPicker as NonDesignMaterialSelection;

        public IMaterial SheetMaterial => MaterialSelection?.SelectedInstanceMaterial;

        public string SheetMaterialName => MaterialSelection?.SelectedMaterialName ?? string.Empty;

        /// <summary>The sheet's span along the wall, as its outer face is seen in plan.</summary>
        public LineSeg PlanOuterSheetSegment
        {
            get
            {
                PolygonN plan = LocalPlanPolygon;
                float middle = (plan.Top() + plan.Bottom()) / 2f;
                return new LineSeg(new FPoint(plan.Left(), middle), new FPoint(plan.Right(), middle));
            }
        }

        /// <summary>The sheet in the wall's plan: its span along the wall, its thickness from its offset off the face.</summary>
        public PolygonN LocalPlanPolygon
        {
            get
            {
                PolygonN sheet = SheetPolygon;
                float inner = Properties.FabricateFromPrimarySide ? -Offset : Offset;
                float outer = Properties.FabricateFromPrimarySide ? inner - Thickness : inner + Thickness;
                return new PolygonN(new FPoint(sheet.Left(), inner), new FPoint(sheet.Right(), inner), new FPoint(sheet.Right(), outer), new FPoint(sheet.Left(), outer));
            }
        }

        [Obsolete("Use BottomPlateViewPoly or BottomPoly(BottomPlateViewSide) to ensure you are getting the polygon you need.", true)]
        public PolygonN BottomPoly => LocalPlanPolygon;

        /// <summary>The sheet as seen in the bottom plate view (plan polygons are the same from either side).</summary>
        public override PolygonN BottomPolygon(BottomPlateViewSide perspective)
        {
            return LocalPlanPolygon;
        }

        public PolygonN BottomPlateViewPolygon => BottomPolygon(BottomPlateViewSide.UseConstruction);

        /// <summary>The sheet's outline in the bottom plate view.</summary>
        public IEnumerable<Primitive> GetBottomPlateViewDrawingBuffer()
        {
            yield return new PolyLine(DrawingMaskCache.SheetZonePlanColor(Properties.Attachment), BottomPlateViewPolygon);
        }

        /// <summary>The sheet as it would lie flat on the floor.</summary>
        public GroupPrimitive FootprintViewPrimitives
        {
            get
            {
                GroupPrimitive gp = new GroupPrimitive(ID);
                gp.Primitives.Add(new PolyLine(DrawingMaskCache.SheetZonePlanColor(Properties.Attachment), SheetPolygon));
                gp.SetMaskFromPrimitives();
                return gp;
            }
        }

        /// <summary>Whether the sheet is a whole sheet of its material (either way up).</summary>
        public bool IsFullSheet
        {
            get
            {
                IMaterial material = SheetMaterial;
                float length = (material as ISheetMaterial)?.Length ?? 0f;
                float width = material?.ActualWidth ?? 0f;
                float sheetWidth = SheetPolygon.Right() - SheetPolygon.Left();
                float sheetHeight = SheetPolygon.Top() - SheetPolygon.Bottom();
                float tol = Units.ToleranceDistance;
                return (Math.Abs(sheetWidth - width) < tol && Math.Abs(sheetHeight - length) < tol)
                    || (Math.Abs(sheetWidth - length) < tol && Math.Abs(sheetHeight - width) < tol);
            }
        }

        /// <summary>The sheet's nailing settings (its zone's, set when it is made).</summary>
        public NailingRegionProperties NailingRegionProperties
        {
            get { return nailingRegionProperties; }
            set { nailingRegionProperties = value; }
        }

        /// <summary>
        /// Where the sheet can be nailed: its outline, each framing member behind it (clipped to
        /// it) for field nailing, and the ones along each of its edges for that edge's nailing.
        /// </summary>
        public NailingRegionPolygonComponents NailingRegionSupportPolygons
        {
            get
            {
                IElevationViewCommonWall wall = FindParent<IElevationViewCommonWall>();
                NailingRegionPolygonComponents components = wall == null ? new NailingRegionPolygonComponents()
                    : new NailingRegionPolygonComponents(new LineEq(wall.MirrorElevation(new FPoint(0f, 0f)), wall.MirrorElevation(new FPoint(0f, 1f))), wall.StartsAtRightEnd);
                PolygonN sheet = SheetPolygon;
                components.RegionPolygon = sheet;
                float tol = Units.ToleranceDistance;
                foreach (PolygonN support in SupportPolygons())
                {
                    components.FieldNailingSupportPolygons.Add(support);
                    if (support.Left() <= sheet.Left() + tol)
                        components.LeftEdgeNailingSupportPolygons.Add(support);
                    if (support.Right() >= sheet.Right() - tol)
                        components.RightEdgeNailingSupportPolygons.Add(support);
                    if (support.Bottom() <= sheet.Bottom() + tol)
                        components.BottomEdgeNailingSupportPolygons.Add(support);
                    if (support.Top() >= sheet.Top() - tol)
                        components.TopEdgeNailingSupportPolygons.Add(support);
                }
                return components;
            }
        }

        // The framing members of the sheet's wall that lie behind the sheet, each clipped to it.
        private IEnumerable<PolygonN> SupportPolygons()
        {
            IEntityParent wall = FindParent<IWoodWall>() as IEntityParent;
            if (wall == null || SheetPolygon == null)
                yield break;
            foreach (WoodWallMember member in wall.Entities.GetAllEntitiesOfType(typeof(WoodWallMember), true).Cast<WoodWallMember>())
            {
                if (member == this || !IsValidNailingMember(member) || member.Poly == null)
                    continue;
                bool clipped;
                PolygonN behind = member.Poly.ClipConvexToConvex(SheetPolygon, out clipped);
                if (behind != null && behind.NumPoints > 2 && behind.Area() > Units.ToleranceDistance)
                    yield return behind;
            }
        }

        public NailingLineCollection NailingLines
        {
            get { return nailingLines; }
            set { nailingLines = value; }
        }

        public string ParentComponentName => (Parent as IEntity)?.EntityName ?? string.Empty;

        /// <summary>Makes the sheet's nailing lines again from its supports, combined where they meet.</summary>
        public void RefreshNailingLines()
        {
            if (nailingLines != null)
                nailingLines = NailingLineCombinationUtility.GetCombinedNailingLines(nailingLines);
            Parent?.EntityChanged(this, EntityChangeType.Geometry);
        }

        /// <summary>Moves the side of the sheet the hit names by the transform.</summary>
        public bool MoveSheetSide(HitTestDetail detail, ITransform transform)
        {
            if (detail?.ClosestSelectedSegment == null || transform == null)
                return false;
            LineSeg side = detail.ClosestSelectedSegment;
            LineSeg moved = new LineSeg(transform.TransformPoint(side[0]), transform.TransformPoint(side[1]));
            PolygonN polygon = new PolygonN(SheetPolygon);
            if (!ShiftPolygonSide(ref polygon, side, new LineEq(moved)))
                return false;
            SheetPolygon = polygon;
            return ValidateSheetPolygon();
        }

        /// <summary>Whether the sheet's outline is a real area (no repeated corners, not flat).</summary>
        public bool ValidateSheetPolygon()
        {
            return SheetPolygon != null && SheetPolygon.NumPoints > 2 && SheetPolygon.ValidateArea();
        }

        /// <summary>Moves the sheet along the wall.</summary>
        public void Shift(float distance)
        {
            PolygonN moved = new PolygonN();
            foreach (FPoint point in SheetPolygon.Points)
                moved.AddPoint(new FPoint(point.X + distance, point.Y));
            SheetPolygon = moved;
        }

        /// <summary>
        /// Whether the sheet is held by enough framing: some support behind it runs at least the
        /// given length up (or along) the sheet, and at least the given share of the sheet's size.
        /// </summary>
        public bool ValidNailingSupport(float minNailedSheetLength, float minNailedLengthRatio)
        {
            bool vertical = orientation == SheetZoneProperties.SheetOrientationType.Vertical;
            float sheetSize = vertical ? SheetPolygon.Top() - SheetPolygon.Bottom() : SheetPolygon.Right() - SheetPolygon.Left();
            float longest = 0f;
            foreach (PolygonN support in SupportPolygons())
            {
                float length = vertical ? support.Top() - support.Bottom() : support.Right() - support.Left();
                longest = Math.Max(longest, length);
            }
            return longest >= minNailedSheetLength && (sheetSize <= 0f || longest / sheetSize >= minNailedLengthRatio);
        }

        /// <summary>The sheet's line in the wall's cut list.</summary>
        public MaterialListItem MaterialListEntry
        {
            get
            {
                MaterialListItem item = new MaterialListItem(ID);
                item.considerList = MaterialSelection?.SelectedInventoryConsiderList;
                item.material = SheetMaterialName;
                item.length = SheetPolygon.Top() - SheetPolygon.Bottom();
                item.width = SheetPolygon.Right() - SheetPolygon.Left();
                item.depth = Thickness;
                item.type = MemberType;
                item.reductions = MemberReduction.None;
                float middle = (SheetPolygon.Top() + SheetPolygon.Bottom()) / 2f;
                item.labelLineSegment = new LineSeg(new FPoint(SheetPolygon.Left(), middle), new FPoint(SheetPolygon.Right(), middle));
                return item;
            }
        }

        /// <summary>
        /// Whether a wall member can take a sheet's nails: a framing member, not another sheet,
        /// strap or brace laid on the framing.
        /// </summary>
        public static bool IsValidNailingMember(IWoodWallMember member)
        {
            if (member == null || member is ISheetMember || member is IStrappingEntity)
                return false;
            switch (member.Type)
            {
                case MemberType.SheetMaterialMember:
                case MemberType.SheathingPanel:
                case MemberType.SHEATHING:
                case MemberType.WALL_SHEATHING:
                case MemberType.Strapping:
                case MemberType.StripBrace:
                case MemberType.MetalTiePlate:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Moves the polygon's side that lies on the given segment onto the new line: its two
        /// corners go where the new line meets the sides either side of it. False when no side
        /// lies on the segment or the new line runs along a neighbouring side.
        /// </summary>
        public static bool ShiftPolygonSide(ref PolygonN polygon, LineSeg side, LineEq newLine)
        {
            int count = polygon.NumPoints;
            float tol = Units.ToleranceDistance;
            for (int i = 0; i < count; i++)
            {
                LineSeg candidate = polygon.Side(i);
                bool same = (candidate[0].Distance(side[0]) < tol && candidate[1].Distance(side[1]) < tol)
                    || (candidate[0].Distance(side[1]) < tol && candidate[1].Distance(side[0]) < tol);
                if (!same)
                    continue;
                int before = (i + count - 1) % count;
                int after = (i + 1) % count;
                FPoint start, end;
                if (!newLine.Intersect(new LineEq(polygon.Side(before)), out start) || !newLine.Intersect(new LineEq(polygon.Side(after)), out end))
                    return false;
                PolygonN shifted = new PolygonN();
                for (int j = 0; j < count; j++)
                    shifted.AddPoint(j == i ? start : j == after ? end : polygon[j]);
                polygon = shifted;
                return true;
            }
            return false;
        }
    }
}
