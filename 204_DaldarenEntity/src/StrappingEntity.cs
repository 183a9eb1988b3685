using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// A strap on one of a wood wall's material layers (a sheet zone's strapping): a wall member of
    /// member type Strapping made on a polygon of the layer, of the strapping material, set in from
    /// the fabrication side by its offset, with where it stands (StrappingLocation), whether it is
    /// a loose end and how it is attached. Written from its callers (the sheet zones, the wall's
    /// dimensions, stacking and interference checks).
    /// </summary>
    [Serializable]
    public partial class StrappingEntity : WoodWallMember, IStrappingEntity
    {
        /// <summary>
        /// Where a strap stands: inside the zone, at a wall side (left, right, top, bottom), at a
        /// tee, round an opening, placed by hand, or on the interior or exterior face.
        /// </summary>
        public enum StrappingLocation
        {
            Internal,
            Left,
            Right,
            Top,
            Bottom,
            LeftAtTee,
            RightAtTee,
            Opening,
            Manual,
            Interior,
            Exterior
        }

        private StrappingLocation strappingType;
        private bool isPrimaryLayer;
        private bool isLooseEndMember;

        public StrappingEntity()
        {
        }

        public StrappingEntity(StrappingEntity source)
            : base(source)
        {
            strappingType = source.strappingType;
            isPrimaryLayer = source.isPrimaryLayer;
            isLooseEndMember = source.isLooseEndMember;
            Poly = source.Poly == null ? null : new PolygonN(source.Poly);
            CenterSegment = source.CenterSegment;
        }

        protected StrappingEntity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            strappingType = (StrappingLocation)info.GetValue("strappingType", typeof(StrappingLocation));
            isPrimaryLayer = info.GetBoolean("isPrimaryLayer");
            isLooseEndMember = info.GetBoolean("isLooseEndMember");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("strappingType", strappingType);
            info.AddValue("isPrimaryLayer", isPrimaryLayer);
            info.AddValue("isLooseEndMember", isLooseEndMember);
        }

        /// <summary>
        /// Makes the strap on the polygon: its settings (the material, flat, across the layer by the
        /// material's depth, set in by the offset from the primary or secondary face, attached as
        /// given), its outline and the line through its length. The parent is told of the change
        /// when notifyParent is set.
        /// </summary>
        public void Fabricate(PolygonN polygon, NonDesignMaterialSelection material, float offset, StrappingLocation type,
            bool isPrimaryLayer, bool isLooseEndMember, Attachment attachment, bool notifyParent)
        {
            strappingType = type;
            this.isPrimaryLayer = isPrimaryLayer;
            this.isLooseEndMember = isLooseEndMember;
            float depth, width;
            WallMemberProperties.CalculateThinnedDimensions(material, OrientationModification.None, out depth, out width);
            Properties = WallMemberProperties.NewInstance(material, MemberType.Strapping, MemberReduction.None, isPrimaryLayer, offset,
                OrientationModification.None, WallMemberProductionStyle.None, depth, width, ThinDepthFixedSideType.Default,
                ThinWidthFixedSideType.Default, 0f, attachment, false);
            Poly = new PolygonN(polygon);
            CenterSegment = LengthLine(polygon);
            if (notifyParent && Parent != null)
            {
                Parent.EntityChanged(this, EntityChangeType.Properties);
            }
        }

        public StrappingLocation StrappingType
        {
            get { return strappingType; }
        }

        /// <summary>
        /// Which way the strap runs in the wall's elevation: along or up the wall, or rising
        /// (forward) or falling (backward) from left to right.
        /// </summary>
        public StrappingDirectionOption StrappingDirection
        {
            get
            {
                if (CenterSegment == null || IsHorizontal)
                    return StrappingDirectionOption.Horizontal;
                if (IsVertical)
                    return StrappingDirectionOption.Vertical;
                FPoint start = CenterSegment[0], end = CenterSegment[1];
                return (end.X - start.X) * (end.Y - start.Y) > 0f ? StrappingDirectionOption.ForwardAngled : StrappingDirectionOption.BackwardAngled;
            }
        }

        public PolygonN Polygon
        {
            get { return Poly; }
        }

        /// <summary>The strap's size across the layer.</summary>
        public float Thickness
        {
            get { return Properties == null ? 0f : Properties.ThinDepth; }
        }

        public NonDesignMaterialSelection MaterialSelection
        {
            get { return Properties == null ? null : Properties.MaterialPicker as NonDesignMaterialSelection; }
        }

        /// <summary>Whether the strap's layer is on the primary side (its layer's, once it has one).</summary>
        public bool IsPrimaryLayer
        {
            get { return Parent is IMaterialLayer layer ? layer.IsPrimaryLayer : isPrimaryLayer; }
        }

        public int LayerNumber
        {
            get { return Parent is IMaterialLayer layer ? layer.LayerNumber : 0; }
        }

        public bool IsLooseEndMember
        {
            get { return isLooseEndMember; }
        }

        /// <summary>A strap left loose or on a ledger board is not fastened to the framing.</summary>
        public bool IsLooseMember
        {
            get { return Properties != null && (Properties.Attachment == Attachment.Loose || Properties.Attachment == Attachment.LedgerBoard); }
        }

        public override IEntity CreateCopy()
        {
            return new StrappingEntity(this);
        }

        // The line through the middle of the polygon's longest side and the side facing it.
        private static LineSeg LengthLine(PolygonN polygon)
        {
            int count = polygon.NumPoints;
            int longest = 0;
            float longestLength = -1f;
            for (int i = 0; i < count; i++)
            {
                float length = polygon[i].Distance(polygon[(i + 1) % count]);
                if (length > longestLength)
                {
                    longestLength = length;
                    longest = i;
                }
            }
            FPoint a = polygon[longest], b = polygon[(longest + 1) % count];
            if (count != 4)
            {
                return new LineSeg(a, b);
            }
            FPoint c = polygon[(longest + 2) % count], d = polygon[(longest + 3) % count];
            return new LineSeg((a + d) / 2f, (b + c) / 2f);
        }

        /// <summary>The strap's outline in the wall's bottom plate view, in the colour of its
        /// attachment (as the sheet zone draws its sheets there).</summary>
        public PrimitiveBuffer GetBottomPlateViewDrawingBuffer()
        {
            return GetBottomPlateViewDrawingBuffer(DrawingMaskCache.SheetZonePlanColor(Properties == null ? Attachment.Attached : Properties.Attachment));
        }
    }
}
