/*
 * Describes the roof-parallel zone of the unbalanced snow case. It gives a localized description
 * and a fill mask taken from the RoofParallel line ID. Its pressure calculation passes the
 * RoofParallel indicator and the wind direction to the 2025 calculator for NBCC 2025 or later, and
 * to the legacy calculator otherwise.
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

internal class NBCCUnbalancedRoofParallelZoneType : NBCCUnbalancedSnowZoneType
{
    public override string Description
    {
        get { return Strings.Text(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_ParallelZoneType); }
    }

    public override Mask ZoneFillMask
    {
        get { return Types.MaskDetail(FamilyType.SnowZone, NBCCUnbalancedSnowZoneLineID.RoofParallel); }
    }

    /// <summary>
    /// Reports true; the balanced zone entity's calculation returns zero for both pressures for any
    /// snow zone type with this flag set.
    /// </summary>
    public override bool IsAlwaysZeroLoad
    {
        get { return true; }
    }

    protected override Daldaren.ServiceInterfaces.IPressure[] CalcPressures(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, Direction windDirection)
    {
        UnbalancedZoneTypeIndicator roofZoneIndicator = UnbalancedZoneTypeIndicator.RoofParallel;
        
        // Choose the appropriate calculator based on NBCC version
        if (loadingStandardProperties.IsNBCC2025OrLater)
        {
            return NBCC2025SnowPressureCalculator.Create(loadingStandardProperties).CalcUnbalancedRoofPressures(windDirection, roofZoneIndicator, polygon);
        }
        
        return NBCCSnowPressureCalculator.Create(loadingStandardProperties).CalcUnbalancedRoofPressures(windDirection, roofZoneIndicator, polygon);
    }
}
