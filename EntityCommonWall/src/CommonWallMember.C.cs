using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the wood wall's callers read of any wall member through the common wall member: its
    /// long sides (first written on WoodWallMember, moved here so that a member of any wall gives
    /// them), its width in elevation, its removal, its thinning, and the side of a single member
    /// its reference line lies on.
    /// </summary>
    public abstract partial class CommonWallMember
    {
        /// <summary>The side of a member its reference line gives: its top, its middle or its bottom (left) face.</summary>
        public enum MemberReferenceSide
        {
            Top,
            Middle,
            Bottom
        }

        /// <summary>
        /// The face of a member of the kind that its reference line lies on: the top of the plates
        /// hung from the wall's top (top, very top and capping plates), the middle of blocking,
        /// the bottom (or left) face of every other kind.
        /// </summary>
        public static MemberReferenceSide ReferenceSide(MemberType type)
        {
            switch (type)
            {
                case MemberType.TopPlate:
                case MemberType.VTplate:
                case MemberType.VeryTopPlate:
                case MemberType.CappingPlate:
                    return MemberReferenceSide.Top;
                case MemberType.Nog:
                case MemberType.Blocking:
                case MemberType.Block_Flattened:
                    return MemberReferenceSide.Middle;
                default:
                    return MemberReferenceSide.Bottom;
            }
        }

        /// <summary>Takes the member out of the component that holds it; false when nothing holds it.</summary>
        public virtual bool Delete()
        {
            return RemoveFromParentContainer();
        }

        /// <summary>Thins the member to the given sizes (of the given material, turned as given), the given sides staying in place.</summary>
        public abstract void Thin(bool adjustTouchingMembers, float thinDepth, float thinWidth, ThinDepthFixedSideType thinDepthFixedSide,
            ThinWidthFixedSideType thinWidthFixedSide, MaterialSelectionBase mat, OrientationModification orientationModification);

        /// <summary>The long side to the left of the member's direction, from its start end to its end.</summary>
        public LineSeg LeftSegment
        {
            get { return Side(true); }
        }

        /// <summary>The long side to the right of the member's direction, from its start end to its end.</summary>
        public LineSeg RightSegment
        {
            get { return Side(false); }
        }

        public LineEq LeftLine
        {
            get { return new LineEq(LeftSegment); }
        }

        public LineEq RightLine
        {
            get { return new LineEq(RightSegment); }
        }

        /// <summary>The member's size in the wall's elevation across its length (a plate's height, a stud's width).</summary>
        public float FabricationWidth
        {
            get { return Properties.ThinWidth; }
        }

        // A long side of the outline, from the start end to the end: the four-sided outline keeps
        // its corners in the order it was made in; another outline gives the longest edge lying on
        // that side of the middle segment.
        private LineSeg Side(bool left)
        {
            PolygonN poly = Poly;
            if (poly.NumPoints == 4)
                return left ? new LineSeg(poly[0], poly[1]) : new LineSeg(poly[3], poly[2]);

            FPoint start = CenterSegment.StartPoint;
            FPoint direction = CenterSegment.EndPoint - start;
            FPoint normal = new FPoint(-direction.Y, direction.X);
            LineSeg best = null;
            float bestLength = -1f;
            for (int i = 0; i < poly.NumPoints; i++)
            {
                FPoint a = poly[i];
                FPoint b = poly[(i + 1) % poly.NumPoints];
                float sideA = (a.X - start.X) * normal.X + (a.Y - start.Y) * normal.Y;
                float sideB = (b.X - start.X) * normal.X + (b.Y - start.Y) * normal.Y;
                if (left ? sideA <= 0f || sideB <= 0f : sideA >= 0f || sideB >= 0f)
                    continue;
                float length = a.Distance(b);
                if (length > bestLength)
                {
                    bestLength = length;
                    // From the start end to the end: along the member's direction.
                    bool forward = (b.X - a.X) * direction.X + (b.Y - a.Y) * direction.Y >= 0f;
                    best = forward ? new LineSeg(a, b) : new LineSeg(b, a);
                }
            }
            return best;
        }
    }
}
