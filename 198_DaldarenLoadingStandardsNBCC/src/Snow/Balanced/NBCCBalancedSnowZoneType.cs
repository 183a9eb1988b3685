/*
 * Defines the balanced snow zone type as one shared instance that supplies its description, fill
 * mask and pressures, plus the line ID enum used to draw it. Divisions consist of a single
 * division covering the whole polygon, with the calculator chosen by code edition.
 */
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace Daldaren.LoadingStandards.NBCC.Snow.Balanced;

internal class NBCCBalancedSnowZoneType : NBCCSnowZoneType
{
    /// <summary>
    /// Created once when the type is initialized; since the constructor is private, every caller of
    /// GetInstance gets this same object.
    /// </summary>
    private static readonly NBCCBalancedSnowZoneType pressureZoneType = new NBCCBalancedSnowZoneType();

    public static NBCCBalancedSnowZoneType GetInstance()
    {
        return pressureZoneType; 
    }

    private NBCCBalancedSnowZoneType()
    {
    }

    public override string Description
    {
        get { return Strings.Text(Strings.ID.LoadingStandardsNBCCBalancedSnowZone_ZoneType); }
    }

    public override Mask ZoneFillMask
    {
        get { return Types.MaskDetail(FamilyType.SnowZone, NBCCBalancedSnowZoneLineID.Zone); }
    }

    /// <summary>
    /// False, so the zero-load shortcut in the balanced zone entity's calculation does not apply to
    /// this type.
    /// </summary>
    public override bool IsAlwaysZeroLoad
    {
        get { return false; }
    }

    public IPressureZoneDivision[] CreatePressureZoneDivisions(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon)
    {
        var pressures = CalcPressures(loadingStandardProperties, polygon);
        IPressureZoneDivision pressureZoneDivision = PressureZoneDivisionFactory.CreateSingleDivision(polygon, pressures);

        return new IPressureZoneDivision[] { pressureZoneDivision };
    }

    public IPressure[] CalcPressures(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon)
    {
        // Choose the appropriate calculator based on NBCC version
        if (loadingStandardProperties.IsNBCC2025OrLater)
        {
            return NBCC2025SnowPressureCalculator.Create(loadingStandardProperties).CalcBalancedRoofPressures(polygon);
        }

        return NBCCSnowPressureCalculator.Create(loadingStandardProperties).CalcBalancedRoofPressures(polygon);
    }
}

/// <summary>
/// Zone is 1 and is valid in the top north view and the 2D viewer; the balanced zone entity
/// registers this enum, and the fill mask above is looked up through it.
/// </summary>
public enum NBCCBalancedSnowZoneLineID
{
    [ValidViewType(ViewType.TopNorth | ViewType.Viewer2D)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCBalancedSnowZone_Zone)]
    Zone = 1
}
