/*
 * Describes the windward zone of the unbalanced snow case. It differs from the roof-parallel type
 * only in its description, in its fill mask taken from the RoofWindward line ID, and in the
 * RoofWindward indicator it passes with the wind direction to the calculator chosen by code
 * edition.
 */
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LoadingStandards.NBCC.Snow.Balanced;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;

internal class NBCCUnbalancedRoofWindwardZoneType : NBCCUnbalancedSnowZoneType
{
    public override string Description
    {
        get { return Strings.Text(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_WindwardZoneType); }
    }

    public override Mask ZoneFillMask
    {
        get { return Types.MaskDetail(FamilyType.SnowZone, NBCCUnbalancedSnowZoneLineID.RoofWindward); }
    }

    /// <summary>
    /// Reports true, as the roof-parallel type does; the balanced zone entity's calculation gives
    /// zero for both pressures to zone types with this flag set.
    /// </summary>
    public override bool IsAlwaysZeroLoad
    {
        get { return true; }
    }

    /// <summary>
    /// Uses the legacy calculator unless the properties say NBCC 2025 or later.
    /// </summary>
    protected override Daldaren.ServiceInterfaces.IPressure[] CalcPressures(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, Direction windDirection)
    {
        UnbalancedZoneTypeIndicator roofZoneIndicator = UnbalancedZoneTypeIndicator.RoofWindward;
        
        // Choose the appropriate calculator based on NBCC version
        if (loadingStandardProperties.IsNBCC2025OrLater)
        {
            return NBCC2025SnowPressureCalculator.Create(loadingStandardProperties).CalcUnbalancedRoofPressures(windDirection, roofZoneIndicator, polygon);
        }
        
        return NBCCSnowPressureCalculator.Create(loadingStandardProperties).CalcUnbalancedRoofPressures(windDirection, roofZoneIndicator, polygon);
    }
}
