/*
 * Groups three separate lists of MemberFastening in one holder: member, joint and bolting entries.
 * The constructor stores the given list references as they are, so later changes to those lists
 * show through here. The parameterless constructor leaves all three null.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class PlyToPlyFastenings
    {
        public List<MemberFastening> MemberFastenings { get; set; }
        public List<MemberFastening> JointFastenings { get; set; }
        public List<MemberFastening> MemberBoltings { get; set; }
        public PlyToPlyFastenings()
        {
        }
        public PlyToPlyFastenings(List<MemberFastening> memberFastenings, List<MemberFastening> jointFastenings, List<MemberFastening> memberBoltings)
        {
            this.MemberFastenings = memberFastenings;
            this.JointFastenings = jointFastenings;
            this.MemberBoltings = memberBoltings;
        }
    }
}
