using System.Collections.Generic;
using Daldaren.Geometry;

// The member report's arguments (part 186's member problem and wall design queries make them for each
// entity's report and its drawing), which no part holds: written from those callers.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a member report is made with: the job, whether the engineering process dumps its debug
    /// data, and for a wall design report the members and the analysis joints its drawing marks.
    /// </summary>
    public class MemberReportArgs : IMemberReportArgs
    {
        public MemberReportArgs(IJob job, bool debugDumpOn)
        {
            Job = job;
            DebugDumpOn = debugDumpOn;
        }

        public IJob Job { get; }

        public bool DebugDumpOn { get; }

        /// <summary>The wall members the drawing shows (all of them when null).</summary>
        public IEnumerable<LormeNix.ModeledWall.IModeledWallMember> WallMembersToDraw { get; set; }

        /// <summary>The analysis joints the drawing marks, by joint number.</summary>
        public Dictionary<int, FPoint> JointsToDraw { get; set; }
    }
}
