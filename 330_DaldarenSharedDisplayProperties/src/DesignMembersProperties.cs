using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A job's choice of the wall members that are designed (part 204's WallDesignGroupingHelper
    /// and WoodWall read one flag per member group), and the member kinds whose choice changed
    /// (the wall's RemoveUserDesignableEntities).
    /// </summary>
    [Serializable]
    public class DesignMembersProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>The member kinds whose design choice can change.</summary>
        public enum MemberType
        {
            CriticalStuds,
            BeamPocket,
            IJunction,
            Junction,
            JackStud,
            KingStud,
            ManuallyAddedPieces,
            Openings,
            PortalFraming,
            StudSubComponent
        }

        public override void InitializeDefaultValues()
        {
        }

        public bool DesignWallLintels { get; set; }

        public bool DesignWallCriticalStuds { get; set; }

        public bool DesignWallBeamPocketStuds { get; set; }

        public bool DesignWallOpeningStuds { get; set; }

        public bool DesignWallTopPlates { get; set; }

        public bool DesignWallBottomPlates { get; set; }

        public bool DesignWallCommonStuds { get; set; }

        public bool DesignWallLintelTrimmers { get; set; }

        public bool DesignWallSillTrimmers { get; set; }

        public bool DesignWallUnderOvers { get; set; }

        public bool DesignWallJunctions { get; set; }

        public bool DesignWallEndStuds { get; set; }
    }

    /// <summary>The view of a job's design member choice.</summary>
    [Serializable]
    public class DisplayDesignMembersProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayDesignMembersProperties(DesignMembersProperties properties)
        {
            ContainedProperties = properties;
        }

        [Browsable(false)]
        public DesignMembersProperties ContainedProperties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
