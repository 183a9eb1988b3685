using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A framing member of a wood wall (stud, plate, block, header ply, ...) on the common wall
    /// member: made under the component that holds it (the member factory), copied, or loaded.
    /// So far its making, copying, the wall that holds it, its settings (<c>WallMemberProperties</c>:
    /// its member type and name, its depth across the wall) and its thinning.
    /// </summary>
    [Serializable]
    public partial class WoodWallMember : CommonWallMember, IWoodWallMember
    {
        protected WoodWallMember()
        {
        }

        public WoodWallMember(IEntityParent parent)
            : base(parent)
        {
        }

        public WoodWallMember(WoodWallMember memberToCopy)
            : base(memberToCopy)
        {
            Properties = memberToCopy.Properties;
        }

        protected WoodWallMember(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Properties = (WallMemberProperties)info.GetValue("properties", typeof(WallMemberProperties));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("properties", Properties);
        }

        /// <summary>The settings the member is made from (new settings replace them on a change).</summary>
        public override WallMemberProperties Properties { get; set; }

        public override MemberType Type
        {
            get { return Properties.MaterialMemberType; }
        }

        /// <summary>The member's size across the wall.</summary>
        public float FabricationDepth
        {
            get { return Properties.ThinDepth; }
        }

        /// <summary>The member is named by its member type.</summary>
        public override string EntityName
        {
            get { return Properties == null ? string.Empty : Properties.MaterialMemberType.ToString(); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.MM_Text_WallMembers); }
        }

        /// <summary>
        /// Makes the member from the settings along the line through its middle in the wall's
        /// elevation, its two long sides half its width (in elevation) to each side, cut at each
        /// end by the given line; false when a side does not meet an end line or the member would
        /// have no length.
        /// </summary>
        public bool Create(LineEq refLine, LineEq startLine, LineEq endLine, WallMemberProperties props)
        {
            return Create(refLine, startLine, startLine, endLine, endLine, props);
        }

        /// <summary>
        /// Makes the member as above with each long side cut by its own line at each end (the
        /// left side, to the left of the reference line's direction, and the right side).
        /// </summary>
        public bool Create(LineEq refLine, LineEq startLineLeft, LineEq startLineRight, LineEq endLineLeft, LineEq endLineRight, WallMemberProperties props)
        {
            float half = props.ThinWidth / 2f;
            LineEq leftSide = refLine.ParallelDis(half);
            LineEq rightSide = refLine.ParallelDis(-half);
            FPoint startLeft, startRight, endLeft, endRight;
            if (!leftSide.Intersect(startLineLeft, out startLeft) || !rightSide.Intersect(startLineRight, out startRight) ||
                !leftSide.Intersect(endLineLeft, out endLeft) || !rightSide.Intersect(endLineRight, out endRight))
                return false;

            FPoint start = (startLeft + startRight) / 2f;
            FPoint end = (endLeft + endRight) / 2f;
            // The reference line runs along (B, -A): the member must run that way from its start.
            if (Dot(end - start, new FPoint(refLine.B, -refLine.A)) <= Daldaren.Shared.Units.ToleranceDistance)
                return false;

            Properties = props;
            Poly = new PolygonN(startLeft, endLeft, endRight, startRight);
            CenterSegment = new LineSeg(start, end);
            return true;
        }

        /// <summary>
        /// Makes the member along an input segment that lies along its left edge, through its
        /// middle or along its right edge (looking from the segment's start to its end).
        /// </summary>
        public bool Create(LineSeg inputSeg, CommonWallProperties.WallReferenceLine inputReference, LineEq startLine, LineEq endLine, WallMemberProperties props)
        {
            LineEq refLine = new LineEq(inputSeg);
            if (inputReference == CommonWallProperties.WallReferenceLine.Left)
                refLine = refLine.ParallelDis(-props.ThinWidth / 2f);
            else if (inputReference == CommonWallProperties.WallReferenceLine.Right)
                refLine = refLine.ParallelDis(props.ThinWidth / 2f);
            return Create(refLine, startLine, endLine, props);
        }

        /// <summary>
        /// Thins the member to the given sizes (of the given material, turned as given): its new
        /// settings say so, and its outline's long sides move to the new width in the wall's
        /// elevation, the given side staying in place (top and left are the side to the left of
        /// the member's direction for a horizontal and a vertical member; bottom and right the
        /// other), each end keeping its cut. The members touching it are not moved here.
        /// </summary>
        public override void Thin(bool adjustTouchingMembers, float thinDepth, float thinWidth, ThinDepthFixedSideType thinDepthFixedSide,
            ThinWidthFixedSideType thinWidthFixedSide, MaterialSelectionBase mat, OrientationModification orientationModification)
        {
            float oldWidth = Properties.ThinWidth;
            Properties = WallMemberProperties.NewInstance(WallMemberProperties.NewInstance(Properties, mat, orientationModification),
                Properties.Reductions | MemberReduction.Thinned, thinDepth, thinWidth, thinDepthFixedSide, thinWidthFixedSide);
            if (Poly == null || CenterSegment == null || Math.Abs(oldWidth - thinWidth) < Daldaren.Shared.Units.ToleranceDistance)
                return;

            FPoint start = CenterSegment[0];
            FPoint end = CenterSegment[1];
            float length = (float)Math.Sqrt((end.X - start.X) * (end.X - start.X) + (end.Y - start.Y) * (end.Y - start.Y));
            if (length <= 0f)
                return;
            // The normal to the left of the member's direction, and where each long side goes.
            FPoint normal = new FPoint(-(end.Y - start.Y) / length, (end.X - start.X) / length);
            float half = oldWidth / 2f;
            float left = half, right = -half;
            if (FixedToLeft(thinWidthFixedSide, normal))
                right = half - thinWidth;
            else if (FixedToRight(thinWidthFixedSide, normal))
                left = thinWidth - half;
            else
            {
                left = thinWidth / 2f;
                right = -thinWidth / 2f;
            }

            FPoint[] points = Poly.Points;
            FPoint[] moved = new FPoint[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                float side = Dot(points[i] - start, normal);
                float target = side >= 0f ? left : right;
                // Move the corner along the end cut it lies on (the edge to a corner of the other
                // side), so the end keeps its cut.
                FPoint along = normal;
                foreach (FPoint neighbour in new[] { points[(i + points.Length - 1) % points.Length], points[(i + 1) % points.Length] })
                {
                    if (Dot(neighbour - start, normal) >= 0f != side >= 0f)
                    {
                        along = points[i] - neighbour;
                        break;
                    }
                }
                float rate = Dot(along, normal);
                moved[i] = Math.Abs(rate) < 1e-6f ? points[i] + normal * (target - side) : points[i] + along * ((target - side) / rate);
            }
            Poly = new PolygonN(moved);
            FPoint shift = normal * ((left + right) / 2f);
            CenterSegment = new LineSeg(start + shift, end + shift);
        }

        private static bool FixedToLeft(ThinWidthFixedSideType side, FPoint normal)
        {
            return side == ThinWidthFixedSideType.Left && normal.X <= 0f || side == ThinWidthFixedSideType.Right && normal.X > 0f ||
                   side == ThinWidthFixedSideType.Top && normal.Y > 0f || side == ThinWidthFixedSideType.Bottom && normal.Y < 0f;
        }

        private static bool FixedToRight(ThinWidthFixedSideType side, FPoint normal)
        {
            return side == ThinWidthFixedSideType.Left && normal.X > 0f || side == ThinWidthFixedSideType.Right && normal.X <= 0f ||
                   side == ThinWidthFixedSideType.Top && normal.Y <= 0f || side == ThinWidthFixedSideType.Bottom && normal.Y >= 0f;
        }

        private static float Dot(FPoint a, FPoint b)
        {
            return a.X * b.X + a.Y * b.Y;
        }

        /// <summary>The wall the member stands in, through the components that hold it.</summary>
        public IInteractiveWoodWall ContainingWall
        {
            get { return FindParent<IInteractiveWoodWall>(); }
        }

        public override IEntity CreateCopy()
        {
            return new WoodWallMember(this);
        }
    }
}
