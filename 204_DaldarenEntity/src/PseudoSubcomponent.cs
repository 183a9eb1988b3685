using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The pack of studs a stud stands in within its component: the stud and every member of the
    /// component that touches the pack side by side along the wall (a built-up stud, a stud with
    /// its nailers), as a junction takes them over whole. Its start is the pack's left side (with
    /// the member there), its end its right side. Written from its caller (part 204's junction,
    /// which takes in the studs beside it and ends its ladder at a pack's far side).
    /// </summary>
    public sealed class PseudoSubcomponent
    {
        private readonly List<IWoodWallMember> members = new List<IWoodWallMember>();

        private PseudoSubcomponent()
        {
        }

        /// <summary>The members of the pack, the given one first.</summary>
        public List<IWoodWallMember> Members
        {
            get { return members; }
        }

        /// <summary>The member at the pack's left side, and the one at its right side.</summary>
        public IWoodWallMember StartMember { get; private set; }

        public IWoodWallMember EndMember { get; private set; }

        /// <summary>The pack's left side at its left member's bottom, and its right side at its right member's bottom.</summary>
        public FPoint Start { get; private set; }

        public FPoint End { get; private set; }

        /// <summary>
        /// The pack the member stands in: the members of its component that touch it or a member
        /// already in the pack along the wall and overlap it in height; with verticalOnly only the
        /// members that stand up the wall (studs) join.
        /// </summary>
        public static PseudoSubcomponent Create(IWoodWallMember member, bool verticalOnly)
        {
            PseudoSubcomponent pack = new PseudoSubcomponent();
            pack.members.Add(member);
            float left = member.Poly.Left();
            float right = member.Poly.Right();

            List<IWoodWallMember> candidates = new List<IWoodWallMember>();
            if (member.ParentComponent != null)
            {
                foreach (IWoodWallMember other in member.ParentComponent.InternalEntities.Filter<IWoodWallMember>(true))
                {
                    if (other != member && (!verticalOnly || other.IsVertical))
                        candidates.Add(other);
                }
            }

            bool grown = true;
            while (grown)
            {
                grown = false;
                for (int i = candidates.Count - 1; i >= 0; i--)
                {
                    IWoodWallMember other = candidates[i];
                    float otherLeft = other.Poly.Left();
                    float otherRight = other.Poly.Right();
                    bool touchesAlong = otherLeft <= right + Units.ToleranceDistance && otherRight >= left - Units.ToleranceDistance;
                    bool overlapsInHeight = other.Poly.Bottom() < member.Poly.Top() - Units.ToleranceDistance
                        && other.Poly.Top() > member.Poly.Bottom() + Units.ToleranceDistance;
                    if (touchesAlong && overlapsInHeight)
                    {
                        pack.members.Add(other);
                        left = Math.Min(left, otherLeft);
                        right = Math.Max(right, otherRight);
                        candidates.RemoveAt(i);
                        grown = true;
                    }
                }
            }

            foreach (IWoodWallMember packMember in pack.members)
            {
                if (pack.StartMember == null || packMember.Poly.Left() < pack.StartMember.Poly.Left())
                    pack.StartMember = packMember;
                if (pack.EndMember == null || packMember.Poly.Right() > pack.EndMember.Poly.Right())
                    pack.EndMember = packMember;
            }
            pack.Start = new FPoint(left, pack.StartMember.Poly.Bottom());
            pack.End = new FPoint(right, pack.EndMember.Poly.Bottom());
            return pack;
        }
    }

    /// <summary>Orders wall members from left to right by their smallest x along the wall.</summary>
    public class WallMemberComparerAscendingSmallestX : System.Collections.IComparer, IComparer<IWallMember>
    {
        public int Compare(IWallMember x, IWallMember y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            return x.SmallestX.CompareTo(y.SmallestX);
        }

        int System.Collections.IComparer.Compare(object x, object y)
        {
            return Compare(x as IWallMember, y as IWallMember);
        }
    }
}
