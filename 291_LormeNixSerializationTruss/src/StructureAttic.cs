/*
 * Describes an attic room: the floor member type, point profiles for the floor and each wall,
 * collar tie lines with a butt cut value, and four loads, namely floor live, floor dead, ceiling
 * dead and wall dead. Profiles are stored as given, with no check on point count or order.
 */
#nullable enable
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureAttic
    {
        public FloorType? FloorMemberType { get; set; }
        public List<Point2D>? FloorProfile { get; set; }
        public List<Point2D>? LeftWallProfile { get; set; }
        public List<Point2D>? RightWallProfile { get; set; }
        public List<Line>? CollarTieProfile { get; set; }
        public float? CollarTieButtCut { get; set; }
        public float? FloorLiveLoad { get; set; }
        public float? FloorDeadLoad { get; set; }
        public float? CeilingDeadLoad { get; set; }
        public float? WallDeadLoad { get; set; }

        public StructureAttic()
        {
        }

        /// <summary>
        /// Each argument sets the property in the matching position. The first parameter is spelled
        /// floorMemeberType but sets FloorMemberType, and the four load floats are adjacent, so
        /// their order matters in positional calls.
        /// </summary>
        public StructureAttic(
            FloorType? floorMemeberType,
            List<Point2D>? floorProfile,
            List<Point2D>? leftWallProfile,
            List<Point2D>? rightWallProfile,
            List<Line>? collarTieProfile,
            float? collarTieButtCut,
            float? floorLiveLoad,
            float? floorDeadLoad,
            float? ceilingDeadLoad,
            float? wallDeadLoad)
        {
            FloorMemberType = floorMemeberType;
            FloorProfile = floorProfile;
            LeftWallProfile = leftWallProfile;
            RightWallProfile = rightWallProfile;
            CollarTieProfile = collarTieProfile;
            CollarTieButtCut = collarTieButtCut;
            FloorLiveLoad = floorLiveLoad;
            FloorDeadLoad = floorDeadLoad;
            CeilingDeadLoad = ceilingDeadLoad;
            WallDeadLoad = wallDeadLoad;
        }
    }
}
