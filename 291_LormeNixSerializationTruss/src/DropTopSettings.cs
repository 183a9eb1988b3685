using System.Linq;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Custom DropTop settings used during the creation of a drop top truss from its non-drop top starting geometry
    /// </summary>
    public sealed class DropTopSettings
    {
        /// <summary>
        /// gets or sets the type of drop top to create
        /// </summary>
        public DropTopOptions? DropTopState { get; set; }
        
        /// <summary>
        /// gets or sets the value used to determine the amount to offset the top chord relative to the bottom chord by
        /// or the amount to offset the heel/outlooker up/down by
        /// </summary>
        public float? DropTopDistance { get; set; }
        
        /// <summary>
        /// gets or sets the amount of offset to use for the left raking top chord drop
        /// and the left heel drop
        /// </summary>
        public float? LeftHeelOffset { get; set; }
        
        /// <summary>
        /// gets or sets the amount of offset to use for how the left raking top chord drop and the left heel drop should be orientated
        /// parallel to the top chord or perpendicular to the left web
        /// </summary>
        public MemberSpacingOrientation? LeftHeelOffsetOrientation { get; set; }

        /// <summary>
        /// gets or sets the amount of offset to use for how the left raking top chord member is being shifted:
        /// whether both points shift or only the upper end point
        /// </summary>
        public RakingTopChordTypes? LeftRakingTopChordType { get; set; }

        /// <summary>
        /// gets or sets the amount of offset to use for the right raking top chord drop and the right heel drop
        /// </summary>
        public float? RightHeelOffset { get; set; }

        /// <summary>
        /// gets or sets the amount of offset to use for how the right raking top chord drop and the right heel drop should be orientated
        /// parallel to the top chord or perpendicular to the right web
        /// </summary>
        public MemberSpacingOrientation? RightHeelOffsetOrientation { get; set; }

        /// <summary>
        /// gets or sets the amount of offset to use for how the right raking top chord member is being shifted:
        /// whether both points shift or only the upper end point
        /// </summary>
        public RakingTopChordTypes? RightRakingTopChordType { get; set; }
        
        /// <summary>
        /// gets or sets the value used to offset the outlookers by
        /// </summary>
        public float? OutlookerMemberDepth { get; set; }
        
        /// <summary>
        /// gets or sets whether or not the top chord points should be updated if needed for gapping concerns
        /// </summary>
        public bool? AdjustTCPoints { get; set; }

        /// <summary>
        /// gets or sets whether or not keep the same relative position of the raking top chord member to the other top chord members
        /// or to move the member by the spacing
        /// </summary>
        public bool? MaintainSplice { get; set; }
        
        /// <summary>
        /// Initializes a new instance of <see cref="DropTopSettings"/>
        /// </summary>
        public DropTopSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DropTopSettings"/>
        /// </summary>
        /// <param name="dropTopState"> the type of drop top to create </param>
        /// <param name="dropTopDistance"> the value used to determine the amount to offset the top chord relative to the bottom chord by </param>
        /// <param name="leftHeelOffset"> the amount of offset to use for the left raking top chord drop and the left heel drop </param>
        /// <param name="leftHeelOffsetOrientation"> the amount of offset to use for how the left raking top chord drop and the left heel drop should be orientated </param>
        /// <param name="leftRakingTopChordType"> the amount of offset to use for how the left raking top chord member is being shifted </param>
        /// <param name="rightHeelOffset"> the amount of offset to use for the right raking top chord drop and the right heel drop </param>
        /// <param name="rightHeelOffsetOrientation"> the amount of offset to use for how the right raking top chord drop and the right heel drop should be orientated </param>
        /// <param name="rightRakingTopChordType"> the amount of offset to use for how the right raking top chord member is being shifted </param>
        /// <param name="outlookerMemberDepth"> the value used to offset the outlookers by </param>
        /// <param name="adjustTCPoints">whether the top chord points should be updated if needed for gapping concerns</param>
        /// <param name="maintainSplice">whether keep the same relative position of the raking top chord member to the other top chord members or to move the member by the spacing</param>
        public DropTopSettings(DropTopOptions? dropTopState, float? dropTopDistance, float? leftHeelOffset, MemberSpacingOrientation? leftHeelOffsetOrientation, RakingTopChordTypes? leftRakingTopChordType,
            float? rightHeelOffset, MemberSpacingOrientation? rightHeelOffsetOrientation, RakingTopChordTypes? rightRakingTopChordType,
            float? outlookerMemberDepth, bool? adjustTCPoints, bool? maintainSplice)
        {
            // Each setting is copied verbatim with no validation, so a null distance or offset
            // means the value was not provided and the caller decides the default.
            this.DropTopState = dropTopState;
            // The drop top distance serves two roles depending on the drop top state: the top
            // chord offset relative to the bottom chord, or the heel and outlooker offset.
            this.DropTopDistance = dropTopDistance;
            // Left and right sides are configured separately so an asymmetric truss can drop each
            // heel by a different amount and in a different orientation.
            this.LeftHeelOffset = leftHeelOffset;
            this.LeftHeelOffsetOrientation = leftHeelOffsetOrientation;
            // The raking top chord type decides whether both end points of the member shift or
            // only the upper one, which changes the resulting chord slope.
            this.LeftRakingTopChordType = leftRakingTopChordType;
            this.RightHeelOffset = rightHeelOffset;
            this.RightHeelOffsetOrientation = rightHeelOffsetOrientation;
            this.RightRakingTopChordType = rightRakingTopChordType;
            // The outlooker depth is separate from the drop distance, so the outlookers can be
            // offset by a different amount than the top chord.
            this.OutlookerMemberDepth = outlookerMemberDepth;
            // Adjusting the top chord points and maintaining the splice are independent flags;
            // both may be null when the caller leaves the choice to the consumer.
            this.AdjustTCPoints = adjustTCPoints;
            this.MaintainSplice = maintainSplice;
        }
    }
}
