using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Engineering.BuildingCode;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// The line ids the ASCE snow zones draw. Logged to the database: append only.
    /// </summary>
    public enum ASCESnowZoneLineID
    {
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.LoadingStandardsNBCCBalancedSnowZone_Zone)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        Balanced = 1,
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.MM_Text_RoofOverhang)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        Overhang = 2,
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofWindward)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        UnbalancedWindward = 3,
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofLeeward)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        UnbalancedLeeward = 4,
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofParallel)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        UnbalancedParallel = 5,
    }

    /// <summary>
    /// The line ids the ASCE wind and tornado zones draw. Logged to the database: append only.
    /// </summary>
    public enum ASCEWindZoneLineID
    {
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.LoadingStandardsNBCCWindZone_RoofWindward)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        RoofWindward = 1,
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.LoadingStandardsNBCCWindZone_RoofLeeward)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        RoofLeeward = 2,
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofParallel)]
        [ValidViewTypeAttribute(ViewType.FCVW_RoofPlanSimple | ViewType.FCVW_RoofPlanDetailed | ViewType.FCVW_PrintOut_RPSimple | ViewType.FCVW_PrintOut_RPDetailed)]
        RoofParallel = 3,
    }

    /// <summary>
    /// The ASCE zone kinds: by load, and for the wind-dependent ones by how the roof plane faces
    /// the wind.
    /// </summary>
    public enum ASCEZoneIndicator
    {
        BalancedSnow,
        OverhangSnow,
        UnbalancedWindward,
        UnbalancedLeeward,
        UnbalancedParallel,
        RoofWindward,
        RoofLeeward,
        RoofParallel,
        Internal,
    }

    /// <summary>
    /// An ASCE zone kind: its name, fill and whether it is an eave overhang's. Stateless; one
    /// shared instance a kind.
    /// </summary>
    internal sealed class ASCEZoneType : PressureZoneType
    {
        private static readonly ASCEZoneType[] kinds = new ASCEZoneType[9];

        private readonly ASCEZoneIndicator indicator;

        public static ASCEZoneType GetInstance(ASCEZoneIndicator indicator)
        {
            lock (kinds)
            {
                return kinds[(int)indicator] ?? (kinds[(int)indicator] = new ASCEZoneType(indicator));
            }
        }

        private ASCEZoneType(ASCEZoneIndicator indicator)
        {
            this.indicator = indicator;
        }

        public ASCEZoneIndicator Indicator
        {
            get { return indicator; }
        }

        public override bool IsOverhangPressureZoneType
        {
            get { return indicator == ASCEZoneIndicator.OverhangSnow; }
        }

        public override string Description
        {
            get
            {
                switch (indicator)
                {
                    case ASCEZoneIndicator.BalancedSnow: return Strings.Text(Strings.ID.LoadingStandardsNBCCBalancedSnowZone_Zone);
                    case ASCEZoneIndicator.OverhangSnow: return Strings.Text(Strings.ID.MM_Text_RoofOverhang);
                    case ASCEZoneIndicator.UnbalancedWindward: return Strings.Text(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofWindward);
                    case ASCEZoneIndicator.UnbalancedLeeward: return Strings.Text(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofLeeward);
                    case ASCEZoneIndicator.UnbalancedParallel: return Strings.Text(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofParallel);
                    case ASCEZoneIndicator.RoofWindward: return Strings.Text(Strings.ID.LoadingStandardsNBCCWindZone_RoofWindward);
                    case ASCEZoneIndicator.RoofLeeward: return Strings.Text(Strings.ID.LoadingStandardsNBCCWindZone_RoofLeeward);
                    case ASCEZoneIndicator.RoofParallel: return Strings.Text(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofParallel);
                    default: return Strings.Text(Strings.ID.NBCC_ZoneDesc_Roof_Internal);
                }
            }
        }

        /// <summary>
        /// Internal pressure has no fill.
        /// </summary>
        public override Mask ZoneFillMask
        {
            get
            {
                switch (indicator)
                {
                    case ASCEZoneIndicator.BalancedSnow: return Types.MaskDetail(FamilyType.SnowZone, ASCESnowZoneLineID.Balanced);
                    case ASCEZoneIndicator.OverhangSnow: return Types.MaskDetail(FamilyType.SnowZone, ASCESnowZoneLineID.Overhang);
                    case ASCEZoneIndicator.UnbalancedWindward: return Types.MaskDetail(FamilyType.SnowZone, ASCESnowZoneLineID.UnbalancedWindward);
                    case ASCEZoneIndicator.UnbalancedLeeward: return Types.MaskDetail(FamilyType.SnowZone, ASCESnowZoneLineID.UnbalancedLeeward);
                    case ASCEZoneIndicator.UnbalancedParallel: return Types.MaskDetail(FamilyType.SnowZone, ASCESnowZoneLineID.UnbalancedParallel);
                    case ASCEZoneIndicator.RoofWindward: return Types.MaskDetail(FamilyType.WindZone, ASCEWindZoneLineID.RoofWindward);
                    case ASCEZoneIndicator.RoofLeeward: return Types.MaskDetail(FamilyType.WindZone, ASCEWindZoneLineID.RoofLeeward);
                    case ASCEZoneIndicator.RoofParallel: return Types.MaskDetail(FamilyType.WindZone, ASCEWindZoneLineID.RoofParallel);
                    default: return new Mask(0);
                }
            }
        }

        protected override bool ShouldDrawAboveRoofPlanes
        {
            get { return indicator != ASCEZoneIndicator.Internal; }
        }
    }
}
