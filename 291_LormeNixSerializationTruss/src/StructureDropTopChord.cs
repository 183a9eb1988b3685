/*
 * Describes a drop on a top chord: the TcMember member, start and end values, drop settings, heel
 * and member-end enums, an angle, an LnCValue, flags for a modified chord or one set up from a
 * stub, and the splice point pairs tied to the drop.
 */
#nullable enable
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureDropTopChord
    {
        public Member? TcMember { get; set; }
        public float? Start { get; set; }
        public float? End { get; set; }
        public bool? IsChordModified { get; set; }
        public DropTopSettings? DropTopSettingData { get; set; }
        public HeelTopChordMemberEnum? HeelTopChordEnum { get; set; }
        public ApplyOffsetOnMemberEndEnum? OffsetOnMemberEndEnum { get; set; }
        public float? Angle { get; set; }
        public float? LnCValue { get; set; }
        public bool? InitializedFromStub { get; set; }
        /// <summary>
        /// Each tuple holds a start and an end point on the member. The element names exist only at
        /// compile time, so at runtime and to reflection-based serializers the fields are Item1 and
        /// Item2.
        /// </summary>
        public List<(Point2D StartDropOnMember, Point2D EndDropOnMember)>? AssociatedSplices { get; set; }

        public StructureDropTopChord()
        {
        }

        public StructureDropTopChord(
            Member? tcMember,
            float? start,
            float? end,
            bool? isChordModified,
            DropTopSettings? dropTopSettingData,
            HeelTopChordMemberEnum? heelTopChordEnum,
            ApplyOffsetOnMemberEndEnum? offsetOnMemberEndEnum,
            float? angle,
            float? lnCValue,
            bool? initializedFromStub,
            List<(Point2D StartDropOnMember, Point2D EndDropOnMember)>? associatedSplices)
        {
            TcMember = tcMember;
            Start = start;
            End = end;
            IsChordModified = isChordModified;
            DropTopSettingData = dropTopSettingData;
            HeelTopChordEnum = heelTopChordEnum;
            OffsetOnMemberEndEnum = offsetOnMemberEndEnum;
            Angle = angle;
            LnCValue = lnCValue;
            InitializedFromStub = initializedFromStub;
            AssociatedSplices = associatedSplices;
        }
    }
}
