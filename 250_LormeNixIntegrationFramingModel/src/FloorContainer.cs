/*
 * A group for a floor: it keeps Group's subgroups and entity items and adds the floor type, member
 * depth and area.
 */
using System;

using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    [Serializable()]
    public class FloorContainer : Group, IFloorContainer
    {
        public string FloorType { get; set; }
        public float FloorMemberDepth { get; set; }
        public float Area { get; set; }
    }
}
