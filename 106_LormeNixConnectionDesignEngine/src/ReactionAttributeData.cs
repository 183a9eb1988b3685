/*
 * Carries one fixing reaction's loads and design settings, copied from a HangerFixingReaction.
 * Index, priority and group default to -1 and the id to Guid.Empty, so a null reaction leaves
 * those markers and zero loads. The constructor never sets UpliftBlock, so it stays 0 until set.
 */
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Objects;
using System;

namespace LormeNix.ConnectionDesign.Engine
{
    public class ReactionAttributeData
    {
        public Guid ReactionId { get; set; } = Guid.Empty;

        public int MemberIndex { get; set; } = -1;

        public int DesignPriority { get; set; } = -1;

        public int TimberGroup { get; set; } = -1;

        public string BuildingCode { get; set; } = string.Empty;

        public float LoadDuration { get; set; }

        public float DownLoad { get; set; }

        public float UpLift { get; set; }

        public float ReactionX { get; set; }

        public float HorizontalLoad { get; set; }

        public float LeftLoad { get; set; }

        public float RightLoad { get; set; }

        public float FrontLoad { get; set; }

        public float BackLoad { get; set; }

        public float UpliftBlock { get; set; }

        public float SideNailingCapacity { get; set; }

        public DesignFailureLog.ReactionConditionCheckInformation ReactionConditionCheckInformation { get; set; } = null;

        public ReactionAttributeData(HangerFixingReaction reaction)
        {
            if (reaction != null)
            {
                ReactionId = reaction.Id;
                MemberIndex = reaction.MemberIndex;
                DesignPriority = reaction.DesignPriority;
                // The source field is WoodGroup, and the load values come from the Max-prefixed
                // source properties.
                TimberGroup = reaction.WoodGroup;
                BuildingCode = reaction.BuildingCode;
                LoadDuration = reaction.LoadDuration;
                DownLoad = reaction.MaxDownLoad;
                UpLift = reaction.MaxUplift;
                ReactionX = reaction.MaxReactionX;
                HorizontalLoad = reaction.HorizontalLoad;
                LeftLoad = reaction.MaxLeftLoad;
                RightLoad = reaction.MaxRightLoad;
                FrontLoad = reaction.MaxFrontLoad;
                BackLoad = reaction.MaxBackLoad;
                SideNailingCapacity = reaction.SideNailingCapacity;
                ReactionConditionCheckInformation = null;
            }
        }
    }
}
