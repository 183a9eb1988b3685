/*
 * Declares the seismic design category enum and the read-only IBC building-code contract.
 * IBuildingCodeIBC extends the common building-code interface with the bearing-stress and
 * load-duration-factor providers. It adds wind, exposure, risk and tornado inputs. Apart from
 * SeismicCategory and ConsiderTornadoLoad, every added property is a string, so a caller needing a
 * number must convert it.
 */
using LormeNix.Infrastructure.Resources;

using LormeNix.Common.BuildingCode.Interfaces;
using LormeNix.Common.Software;
using LormeNix.Common.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.IBC
{
  /// <summary>
  /// Every member has an explicit value from 0 to 8 and its own localized display name.
  /// </summary>
  public enum SeismicDesignCategory
  {
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_A)]
    A = 0,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_B)]
    B = 1,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_C)]
    C = 2,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_D)]
    D = 3,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_D0)]
    D0 = 4,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_D1)]
    D1 = 5,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_D2)]
    D2 = 6,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_E)]
    E = 7,
    [LocDisplayName(BuildingCodeStrings.Property_SeismicDesignCategory_F)]
    F = 8
  }

  public interface IBuildingCodeIBC : IBuildingCode, IBearingStressProvider,
          ILoadDurationFactorProvider
  {
    SeismicDesignCategory SeismicCategory
    { get; }

    string HeightOfGround
    { get; }

    string ImportanceFactor
    { get; }

    string WindSpeed
    { get; }

    /// <summary>
    /// This is a string, not the ASCE ExposureCategory enum, even though the names match.
    /// </summary>
    string ExposureCategory
    { get; }

    string EnclosureClassification
    { get; }

    string LoadingStandard
    { get; }

    string WindDesignMethod
    { get; }

    string WindDesignExposureCategory
    { get; }

    string OccupancyRiskCategory
    { get; }

    bool ConsiderTornadoLoad
    { get; }

    string TornadoWindSpeed
    { get; }
  }
}
