/*
 * Keeps scab fastenings in two lists, member and joint, of the same element type, stored as given.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ScabFastenings
    {
        public List<MemberFastening> MemberFastenings { get; set; }
        public List<MemberFastening> JointFastenings { get; set; }

        public ScabFastenings()
        { }

        /// <summary>
        /// Both parameters are List&lt;MemberFastening&gt;, so swapping them compiles unnoticed.
        /// </summary>
        public ScabFastenings(List<MemberFastening> memberFastenings,
                              List<MemberFastening> jointFastenings)
        {
            MemberFastenings = memberFastenings;
            JointFastenings = jointFastenings;
        }
    }
}
