/*
 * Gathers, for one top-chord bearing joint, the bearing, three related joints and the members
 * through that joint, sorted into separate Member lists. The class only stores references, because
 * the constructor assigns each list object itself. Later changes to a list that was passed in
 * therefore show up here, and changes made here show up for the caller. Every property can be
 * null, including the lists, so readers should check before iterating.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class TopChordBearingJointInfo
    {
        public TopChordBearingJointInfo() { }

        /// <summary>
        /// Sets all seventeen properties from the arguments in order. There are nine
        /// List&lt;Member&gt; parameters, eight of them side by side, so passing two in the wrong
        /// order compiles but files members under the wrong list.
        /// </summary>
        public TopChordBearingJointInfo(float? trussHeight, Bearing bearing, EngrJoint platedJoint, PJoint platedPJoint, EngrJoint reactionJoint, bool? isLeftSide, List<Member> horzTopChordThruJt, List<Member> nonHorzTopChrdThruJt, List<Member> nonEndVertWebsThruJt, List<Member> nonEndVertSupportingWebs, List<Member> endVertWebsThruJt, 
            List<Member> bottomChordsThruJt, List<Member> blockMemberThruJt, List<Member> trimEndMembers, bool? areAllMembersThruJtMadeOfLumber, bool? areAllMembersThruJtOnFlat, List<Member> topChordJointsThruBearing)
        {
            TrussHeight = trussHeight;
            Bearing = bearing;
            PlatedJoint = platedJoint;
            PlatedPJoint = platedPJoint;
            ReactionJoint = reactionJoint;
            IsLeftSide = isLeftSide;
            HorzTopChordThruJt = horzTopChordThruJt;
            NonHorzTopChrdThruJt = nonHorzTopChrdThruJt;
            NonEndVertWebsThruJt = nonEndVertWebsThruJt;
            NonEndVertSupportingWebs = nonEndVertSupportingWebs;
            EndVertWebsThruJt = endVertWebsThruJt;
            BottomChordsThruJt = bottomChordsThruJt;
            BlockMemberThruJt = blockMemberThruJt;
            TrimEndMembers = trimEndMembers;
            AreAllMembersThruJtMadeOfLumber = areAllMembersThruJtMadeOfLumber;
            AreAllMembersThruJtOnFlat = areAllMembersThruJtOnFlat;
            TopChordJointsThruBearing = topChordJointsThruBearing;
        }


        public float? TrussHeight { get; set; }

        public Bearing Bearing { get; set; }

        /// <summary>
        /// PlatedJoint and ReactionJoint share the type EngrJoint and are set independently, so
        /// nothing requires them to be the same object or different ones.
        /// </summary>
        public EngrJoint PlatedJoint { get; set; }

        public PJoint PlatedPJoint { get; set; }

        public EngrJoint ReactionJoint { get; set; }

        public bool? IsLeftSide { get; set; }

        public List<Member> HorzTopChordThruJt { get; set; }

        public List<Member> NonHorzTopChrdThruJt { get; set; }

        public List<Member> NonEndVertWebsThruJt { get; set; }

        public List<Member> NonEndVertSupportingWebs { get; set; }

        public List<Member> EndVertWebsThruJt { get; set; }

        public List<Member> BottomChordsThruJt { get; set; }

        public List<Member> BlockMemberThruJt { get; set; }

        public List<Member> TrimEndMembers { get; set; }

        /// <summary>
        /// These two flags are stored apart from the member lists and are not recomputed when a
        /// list changes, so a caller that edits the lists has to update them itself.
        /// </summary>
        public bool? AreAllMembersThruJtMadeOfLumber { get; set; }

        public bool? AreAllMembersThruJtOnFlat { get; set; }

        public List<Member> TopChordJointsThruBearing { get; set; }
    }
}
