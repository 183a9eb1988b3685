/*
 * Declares the NBCC ceiling and province enums and the IBuildingCodeNBCC contract, which extends
 * the common building-code and bearing-stress interfaces. Most members are string getters.
 * GroundHeights returns a float per Direction, and RoofCeilingSupportType is typed as CeilingType.
 * SetBearingStressValuesForCategory is the only member that takes an argument.
 */
using System.Collections.Generic;

using LormeNix.Common.BuildingCode.Interfaces;
using LormeNix.Common.Software;
using LormeNix.Common.Interfaces;
using LormeNix.Common;

using LormeNix.DisplayProperties;
using LormeNix.Infrastructure.Resources;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
  /// <summary>
  /// Only the first three members have explicit values and display names. The rest are numbered
  /// implicitly upward, so All is 3, Attached4 is 4 and VentedAgainstCeiling is 16. Inserting a
  /// member in the middle shifts the value of every member after it.
  /// </summary>
  public enum CeilingType
  {
    [LocDisplayName(BuildingCodeStrings.CeilingType_PlasterOrGypsum)]
    PlasterOrGypsum = 0,
    [LocDisplayName(BuildingCodeStrings.CeilingType_Flexible)]
    Flexible = 1,
    [LocDisplayName(BuildingCodeStrings.CeilingType_None)]
    None = 2,
    // Read by the North American building codes (part 226) under these names.
    All,
    Attached4,
    Attached8,
    Cathedral,
    Clg1,
    Clg2,
    Clg3,
    Drywall,
    NoDrywall,
    UnVented,
    // Read by the truss defaults (part 276) under these names.
    Attic,
    Roof,
    // Read by the truss display properties (part 318) under these names.
    Exterior,
    VentedAgainstCeiling,
  }

  public enum ProvinceType
  {
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Yukon)]
    Yukon = 0,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_NorthwestTerritories)]
    NorthwestTerritories = 1,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_BritishColumbia)]
    BritishColumbia = 2,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Nunavut)]
    Nunavut = 3,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Alberta)]
    Alberta = 4,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Saskatchewan)]
    Saskatchewan = 5,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Manitoba)]
    Manitoba = 6,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Ontario)]
    Ontario = 7,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Quebec)]
    Quebec = 8,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_Newfoundland)]
    Newfoundland = 9,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_NewBrunswick)]
    NewBrunswick = 10,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_NovaScotia)]
    NovaScotia = 11,
    [LocDisplayName(BuildingCodeStrings.ProvinceType_PEI)]
    PEI = 12,
    /// <summary>
    /// None has the highest value, 13, rather than 0, so a default-initialized ProvinceType is
    /// Yukon.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.ProvinceType_None)]
    None = 13
  }

  public interface IBuildingCodeNBCC : IBuildingCode, IBearingStressProvider
  {
    CeilingType RoofCeilingSupportType
    { get; }

    bool IsPart4
    { get; }

    System.Collections.Generic.Dictionary<LormeNix.DisplayProperties.Direction, float> GroundHeights
    { get; }
    /// <summary>
    /// This is a string rather than ProvinceType.
    /// </summary>
    string Province
    { get; }

    string Location
    { get; }

    void SetBearingStressValuesForCategory(BearingStressValueType newType);

    string ReferenceVelocityPressure
    { get; }

    string OpeningCondition
    { get; }

    string TypeOfTerrain
    { get; }

    /// <summary>
    /// This is a single string, separate from the per-direction floats in GroundHeights.
    /// </summary>
    string HeightOfGround
    { get; }

    string ImportanceCategory
    { get; }
  }
}
