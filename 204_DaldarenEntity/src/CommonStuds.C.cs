using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the wall's fabrication hands its common studs and reads back: the areas the studs are
    /// laid in, the first stud's place (the panel export), the regions of the members it took in
    /// from other components, its members' colour, and the studs moved clear of an opening's
    /// header supports.
    /// </summary>
    public partial class CommonStuds
    {
        private ArrayList areas = new ArrayList();

        /// <summary>
        /// The areas of the wall the studs are laid in (the wall's CommonStudAreas): all of them,
        /// or only the cripple and sub-member areas when the user edited the studs.
        /// </summary>
        public ArrayList Areas
        {
            get { return areas; }
            set { areas = value ?? new ArrayList(); }
        }

        /// <summary>How far along the wall the first genuine common stud stands (its centre).</summary>
        public float FirstStudLocation
        {
            get { return GenuineStud.Position; }
        }

        /// <summary>
        /// The extents of the members the studs took in from another component (fostered members,
        /// still of their original component): interference is looked for member by member there.
        /// </summary>
        public Region2DCollection GetRegionsForFosteredMembers()
        {
            Region2DCollection regions = new Region2DCollection();
            foreach (IFosteredWoodWallMember member in Entities.OfType<IFosteredWoodWallMember>())
            {
                if (member.OriginalParentComponent == null || member.OriginalParentComponent == this)
                    continue;
                CommonWallMember wallMember = member as CommonWallMember;
                PolygonN poly = wallMember?.Poly;
                if (poly == null)
                    continue;
                regions.__AddFast(new Region2D(poly.Left(), poly.Bottom(), poly.Top(), poly.Right(), poly.Bottom(), poly.Top()));
            }
            return regions;
        }

        /// <summary>
        /// The colour a member of the studs is drawn in: a member taken in from another component
        /// keeps that component's colour, the others take the studs' colour of the view.
        /// </summary>
        public Mask GetStudColorMask(ViewType viewType, IWoodWallMember member)
        {
            IFosteredWoodWallMember fostered = member as IFosteredWoodWallMember;
            if (fostered != null && fostered.OriginalParentComponent != null && fostered.OriginalParentComponent != this)
            {
                return fostered.OriginalParentComponent.GetColorMask(viewType);
            }
            return GetColorMask(viewType);
        }

        /// <summary>
        /// Moves each common stud that stands in the way of a header support clear of it, to the
        /// nearer side of the support (the side its centre is on), so the support stands where the
        /// header needs it. The studs moved carry the header beside the support: they are given
        /// back as critical studs.
        /// </summary>
        public void ShiftStudsAroundWoodWallMembers(IEnumerable<IWoodWallMember> supports, out IEnumerable<IWoodWallMember> criticalStuds)
        {
            List<IWoodWallMember> moved = new List<IWoodWallMember>();
            criticalStuds = moved;
            if (supports == null)
                return;
            List<IWallMember> supportMembers = supports.OfType<IWallMember>().ToList();
            foreach (CommonWallMember stud in Entities.OfType<CommonWallMember>().ToList())
            {
                if (stud.Poly == null || !IsCommonStud(stud.Type))
                    continue;
                foreach (IWallMember support in supportMembers)
                {
                    if (ReferenceEquals(support, stud))
                        continue;
                    float overlapStart = Math.Max(stud.SmallestX, support.SmallestX);
                    float overlapEnd = Math.Min(stud.GreatestX, support.GreatestX);
                    if (overlapEnd - overlapStart <= Units.ToleranceDistance)
                        continue;
                    float studCenter = 0.5f * (stud.SmallestX + stud.GreatestX);
                    float supportCenter = 0.5f * (support.SmallestX + support.GreatestX);
                    float distance = studCenter < supportCenter
                        ? support.SmallestX - stud.GreatestX
                        : support.GreatestX - stud.SmallestX;
                    stud.ShiftHorizontally(distance);
                    if (stud is IWoodWallMember woodMember && !moved.Contains(woodMember))
                        moved.Add(woodMember);
                }
            }
        }

        private static bool IsCommonStud(MemberType type)
        {
            return type == MemberType.CommonStud || type == MemberType.CommonSharedStud || type == MemberType.AutomaticCommonStud;
        }
    }
}
