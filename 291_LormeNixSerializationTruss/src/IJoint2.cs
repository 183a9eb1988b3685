/*
 * Joint contract with a nullable ID, a joint type, a 2D point and a settable list of members.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public interface IJoint2
    {
        int? ID { get; set; }

        JointType JointType { get; set; }

        Point2D Point { get; set; }

        List<Member> Members { get; set; }
    }
}
