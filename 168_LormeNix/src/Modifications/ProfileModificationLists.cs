using System;
using System.Collections.Generic;
using LormeNix.Defaults;

namespace LormeNix.Modifications
{
    /// <summary>
    /// The profile segments of a truss (and of an attic's multiple segments), cloned and copied item by item.
    /// </summary>
    [Serializable]
    public class ProfileSegmentInfoList : ExtendedList<ProfSegmentInfo>
    {
    }

    /// <summary>
    /// One profile segment.
    /// </summary>
    [Serializable]
    public class ProfSegmentInfo : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// The profile extensions of a truss, cloned and copied item by item.
    /// </summary>
    [Serializable]
    public class ProfileExtensionInfoList : ExtendedList<ProfExtensionInfo>
    {
    }

    /// <summary>
    /// The floor details (end and bearing details) of a floor truss, cloned and copied item by item.
    /// </summary>
    [Serializable]
    public class FloorDetailList : ExtendedList<FloorDetail>
    {
    }

    /// <summary>
    /// One floor detail and the members it made. A clone keeps the same members in its own list;
    /// the truss's clone then points them at the clone's counterparts.
    /// </summary>
    [Serializable]
    public class FloorDetail : ICloneable
    {
        private List<LormeNix.Pieces.Member> detailMembers = new List<LormeNix.Pieces.Member>();

        public List<LormeNix.Pieces.Member> DetailMembers
        {
            get { return detailMembers; }
        }

        // The kind of the detail (read by the North American truss helper, part 189); none until set.
        public DetailType Type { get; set; } = DetailType.NODETAILTYPE;

        public object Clone()
        {
            FloorDetail clone = (FloorDetail)MemberwiseClone();
            clone.detailMembers = new List<LormeNix.Pieces.Member>(detailMembers);
            return clone;
        }
    }

    /// <summary>
    /// The stubs of a truss, cloned and copied item by item.
    /// </summary>
    [Serializable]
    public class StubInformationList : ExtendedList<StubInformation>
    {
    }

    /// <summary>
    /// One stub of a truss.
    /// </summary>
    [Serializable]
    public class StubInformation : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
