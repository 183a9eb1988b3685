/*
 * Registers the wind-load rows of a property grid for North American building-code properties.
 * SetUpWind adds one pseudo-property per setting to the display settings, and each one pairs a
 * getter and a setter over the IBC properties object. Each is then given browsable and read-only
 * predicates, converters, editors or enum filters, and is added to the wind category. The
 * List<Enum> arguments are captured by the closures: changing the design method hands those same
 * lists to ConvertToEnumList again and replaces the enclosure exclude filter. Several getters
 * write corrected values back, such as a wind speed raised to its minimum, a roof zone snapped to
 * an allowed value or a tornado speed reset into range. The EOR rows are added last, and only when
 * ApplicationSettings.IsEORVertical is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Defaults;
using EnclosureClassification = LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification;
using ImportanceFactor = LormeNix.Engineering.BuildingCode.ASCE.ImportanceFactor;
using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.EOR;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Settings;

namespace LormeNix.Engineering.DisplayProperties
{
  /// <summary>
  /// A static helper with no fields. The only state that outlives a call is what the registered
  /// lambdas capture: the caller's lists, loadingStandard, isTrussLevel, a few precomputed speed
  /// bounds, and the lazily built frequency array in SetUpWindEOR.
  /// </summary>
  internal class LoadWindUtils
  {
    /// <summary>
    /// SetWindSpeed casts this enum to int and passes it to
    /// LoadingIniUtilsNA.GetDefaultWindVelocity as the speed index, so reordering the members
    /// changes which default speed each one selects.
    /// </summary>
    private enum WindSpeed
    {
      Hurricane,
      High,
      Medium,
      Slow,
      UserDefined
    }

    /// <summary>
    /// The numeric value of each member is used as the HUD zone index for
    /// LoadingIniUtilsNA.GetDefaultWindVelocity, so Zone3 is 0 and Zone1 is 2. GetWindSpeedHUDEnum
    /// also casts the ini default zone number back to this type, so the order must match the ini
    /// numbering.
    /// </summary>
    private enum WindSpeedHud
    {
      Zone3,
      Zone2,
      Zone1
    }

    /// <summary>
    /// A reduced importance list shown in place of the full ImportanceFactor list for pre-95 design
    /// methods. GetPre95ImportanceFactor and the matching SetImportanceFactor overload translate
    /// between the two enums member by member, by name.
    /// </summary>
    private enum ImportanceFactorPre95
    {
      General_Construction,
      Assembly_Halls,
      Essential_Facilities,
      Farm_Buildings
    }

    /// <summary>
    /// Builds the whole wind category in one pass. All getters, setters and predicates run later,
    /// when the grid reads the object, so the parameters captured here act as shared state. The
    /// availableEnclosureClassifications, availableExposureCategories, availableMWFRSRoofZone and
    /// availableCCRoofZone lists are passed to ConvertToEnumList again whenever the design method
    /// is set, and isTrussLevel hides the four location rows. excludedRoofExposureCategories is not
    /// read in this method.
    /// </summary>
    public static void SetUpWind(
      IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings,
      LoadingStandardType loadingStandard,
      List<Enum> availableExposureCategories,
      List<Enum> availableWindDesignMethods,
      List<Enum> availableEnclosureClassifications,
      List<Enum> availableMWFRSRoofZone,
      List<Enum> availableCCRoofZone,
      List<Enum> excludedRoofExposureCategories,
      DisplayCategory categoryWind,
      bool isTrussLevel)
    {
      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindConsiderationOptions> isWindLoadSetting =
        displaySettings.RegisterPseudoProperty(
          "IsWindLoad",
          (BuildingCodePropertiesNA c) =>
          {
            // The as-cast gives null for a non-IBC object, and the next line would then throw
            // NullReferenceException. Like most lambdas here, this getter requires the displayed
            // object to be a BuildingCodePropertiesIBC.
            var bcs = c as BuildingCodePropertiesIBC;
            return bcs.ASCEProperties.WindConsiderationOption;
          },
          SetIsWindLoad);

      isWindLoadSetting.SetDisplayName("Consider Wind Load");
      isWindLoadSetting.SetDescription(Strings.Text(BuildingCodeStrings.G_WindLoadDescription));
      // SetIsWindLoad writes the inverse of this choice into LoadingOptions.RemoveWindLC. Most
      // BrowsableIf predicates below test that flag, so this row switches the rest of the category
      // on or off.
      categoryWind.AddAndUpdateProperty(isWindLoadSetting);

      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindLoadingStandardType> windDesignMethodSetting =
        displaySettings.RegisterPseudoProperty(
          "WindDesignMethod",
          (BuildingCodePropertiesNA c) =>
          {
            // The getter has a side effect. If the stored method is not in
            // availableWindDesignMethods, GetWindDesignMethod first switches the properties to the
            // first available method, so merely showing the grid can change the design.
            return GetWindDesignMethod(c as BuildingCodePropertiesIBC, availableWindDesignMethods);
          },
          (BuildingCodePropertiesNA c, WindLoadingStandardType value) =>
          {
            // Setting the method refreshes the exposure, enclosure and both roof-zone lists
            // captured above, replaces the enclosure exclude filter, and re-stores the capped
            // height above ground. It is the only place in SetUpWind where those shared lists
            // change after setup.
            SetWindDesignMethod(c, value, availableEnclosureClassifications, availableExposureCategories, availableMWFRSRoofZone, availableCCRoofZone, displaySettings, loadingStandard);
          });
      windDesignMethodSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false);
      // HUD codes lock the method. Their wind speed is instead chosen through the WindSpeedHud
      // zone row, which is shown only for HUD codes.
      windDesignMethodSetting.ReadOnlyIf(c => BuildingCodeSettingsUtilsNA.IsHudBuildingCode(((BuildingCodePropertiesIBC)c).BuildingCodeEng));
      // The same list instance is given to the include filter and to the getter, so the allowed
      // choices and the fallback in GetWindDesignMethod come from one source.
      windDesignMethodSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, availableWindDesignMethods));
      windDesignMethodSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<WindLoadingStandardType>));
      categoryWind.AddAndUpdateProperty(windDesignMethodSetting);

      // **************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> IsTornadoLoadSetting =
        displaySettings.RegisterPseudoProperty(
          "IsTornadoLoad",
          (BuildingCodePropertiesNA c) =>
          {
            return GetHasTornadoLoad(c);
          },
          (BuildingCodePropertiesNA c, YesNo tornado) =>
          {
            SetHasTornadoLoad(c, tornado);
          });

      // Shown only when wind is considered, the ASCE properties are ASCE722Properties and the
      // loading standard type is ASCE716. IsTornadoLoadBrowsable holds the exact rule.
      IsTornadoLoadSetting.BrowsableIf(c => IsTornadoLoadBrowsable(c));
      // A user-defined design method is stored as the value -1 (see IsDesignMethodUserDefined). In
      // that case the tornado toggle is shown but cannot be edited.
      IsTornadoLoadSetting.ReadOnlyIf(c => IsDesignMethodUserDefined(c));
      categoryWind.AddAndUpdateProperty(IsTornadoLoadSetting);

      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, NumberOfWindDirections> windDirectionsSetting =
        displaySettings.RegisterPseudoProperty(
          "Directions",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            // Directions is a straight pass-through to ASCEProperties with no checks in either
            // direction.
            return bcs.ASCEProperties.Directions;
          },
          (BuildingCodePropertiesNA c, NumberOfWindDirections value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.Directions = value;
          });

      // Hidden when wind is removed and on HUD codes. The other rows use the same two tests.
      windDirectionsSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false && !BuildingCodeSettingsUtilsNA.IsHudBuildingCode(((BuildingCodePropertiesIBC)c).BuildingCodeEng));
      windDirectionsSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<NumberOfWindDirections>));
      categoryWind.AddAndUpdateProperty(windDirectionsSetting);

      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> groundEvelationSetting =
        displaySettings.RegisterPseudoProperty(
          "GroundElevation",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            // GroundHeight is wrapped with a lower bound of 0 and float.MaxValue as the upper
            // bound. The setter stores the edited Value back with no further check.
            return new Distance(bcs.ASCEProperties.GroundHeight, 0, float.MaxValue, LengthMeasurementUnit.Foot);
          },
          (BuildingCodePropertiesNA c, Distance value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.GroundHeight = value.Value;
          });

      groundEvelationSetting.BrowsableIf(c =>
        {
          if (((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false)
          {
            // Shown when wind is kept and the loading standard compares at or above ASCE705 or at
            // or above ASCE716, except on HUD codes. The result therefore depends on the numeric
            // order of LoadingStandardType.
            if (c.LoadingStandardProperties.LoadingStandard >= LoadingStandardType.ASCE705 || c.LoadingStandardProperties.LoadingStandard >= LoadingStandardType.ASCE716)
              return !BuildingCodeSettingsUtilsNA.IsHudBuildingCode((c as BuildingCodePropertiesIBC).BuildingCodeEng);
          }
          return false;
        });

      // The "Tiny" format name is passed to the unit system as is. The same length format is used
      // for the height, width, length and eave-distance rows.
      groundEvelationSetting.Units(MeasurementType.Length, "Tiny");
      groundEvelationSetting.Editor(typeof(CalculatorEditor), typeof(System.Drawing.Design.UITypeEditor));
      groundEvelationSetting.TypeConverter(typeof(DistanceConverter));
      categoryWind.AddAndUpdateProperty(groundEvelationSetting);

      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> groundElevationFactorSetting =
        displaySettings.RegisterPseudoProperty(
          "GroundElevationFactor",
          (BuildingCodePropertiesNA c) =>
          {
            // The factor is shown in the range 0 to 1 and never edited here. The setter is null
            // and the row is marked ReadOnly, so its value must be kept current elsewhere.
            var bcs = c as BuildingCodePropertiesIBC;
            return new DecimalQuantity(
              bcs.ASCEProperties.GroundElevationFactor,
              0.00f,
              1.00f);
          },
          null);

      // Uses the same visibility rule as the ground elevation row, so the factor always appears
      // next to the elevation that drives it.
      groundElevationFactorSetting.BrowsableIf(c =>
      {
        if (((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false)
        {
          if (c.LoadingStandardProperties.LoadingStandard >= LoadingStandardType.ASCE705 || c.LoadingStandardProperties.LoadingStandard >= LoadingStandardType.ASCE716)
            return !BuildingCodeSettingsUtilsNA.IsHudBuildingCode((c as BuildingCodePropertiesIBC).BuildingCodeEng);
        }
        return false;
      });
      groundElevationFactorSetting.ReadOnly(true);
      categoryWind.AddAndUpdateProperty(groundElevationFactorSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, BuildingRigidityClassification> isFlexibleSetting =
        displaySettings.RegisterPseudoProperty(
          "BuildingRigidity",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            return bcs.ASCEProperties.BuildingRigidity;
          },
          (BuildingCodePropertiesNA c, BuildingRigidityClassification value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.BuildingRigidity = value;
          });

      // Building rigidity is shown unless wind is removed or the code is a HUD code, and it can
      // always be edited when shown.
      isFlexibleSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;
        return bcs.LoadingOptions.RemoveWindLC == false && BuildingCodeSettingsUtilsNA.IsHudBuildingCode(bcs.BuildingCodeEng) == false;
      });
      isFlexibleSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<BuildingRigidityClassification>));
      categoryWind.AddAndUpdateProperty(isFlexibleSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ImportanceFactor> windOccupancyCategorySetting =
        displaySettings.RegisterPseudoProperty(
          "WindOccupancyCategory",
          (BuildingCodePropertiesNA c) =>
          {
            var oc = c as BuildingCodePropertiesIBC;
            return oc.ASCEProperties.ImportanceFactor;
          },
          SetImportanceFactor);

      windOccupancyCategorySetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;

        // Shown when the method is not pre-95, is neither user-defined nor KentuckyResidential,
        // wind is kept, and the standard is earlier than ASCE 7-10. The pre-95 row below tests the
        // opposite pre-95 condition, so at most one of the two importance rows is visible.
        return !LoadingUtilsNA.IsPre95WindDesignMethod(bcs.ASCEProperties.WindLoadingStandardType) && !IsHideWindOccupancyCategory(bcs.ASCEProperties.WindLoadingStandardType) && bcs.LoadingOptions.RemoveWindLC == false
          && LoadingUtilsNA.IsASCE710OrLater(c) == false;
      });
      windOccupancyCategorySetting.ReadOnlyIf(c =>
      {
        // Under FullIntegratedTrussDesign this and several other rows become read-only (enclosure,
        // directionality, width, length and the location rows).
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      windOccupancyCategorySetting.TypeConverter(typeof(EnumToDisplayTypeConverter<ImportanceFactor>));
      categoryWind.AddAndUpdateProperty(windOccupancyCategorySetting);

      // **************************************************************************************
      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ImportanceFactorPre95> windOccupancyCategorySettingPre95 =
       displaySettings.RegisterPseudoProperty(
         "WindOccupancyCategoryPre95",
         (BuildingCodePropertiesNA c) =>
         {
           var oc = c as BuildingCodePropertiesIBC;
           // Any ImportanceFactor other than the three named ones shows as General_Construction.
           // Opening this row and writing it back can therefore turn such a value into
           // General_Construction.
           return GetPre95ImportanceFactor(oc.ASCEProperties.ImportanceFactor);
         },
         SetImportanceFactor);

      windOccupancyCategorySettingPre95.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;

        // The counterpart of the regular importance row. It is visible only for pre-95 design
        // methods and when wind is kept.
        return LoadingUtilsNA.IsPre95WindDesignMethod(bcs.ASCEProperties.WindLoadingStandardType) && bcs.LoadingOptions.RemoveWindLC == false;
      });
      windOccupancyCategorySettingPre95.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      windOccupancyCategorySettingPre95.TypeConverter(typeof(EnumToDisplayTypeConverter<ImportanceFactorPre95>));
      categoryWind.AddAndUpdateProperty(windOccupancyCategorySettingPre95);
      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofZone> MWFRSRoofSetting =
        displaySettings.RegisterPseudoProperty(
          "MWFRSRoofZone",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            // MWFRSRoofZone is passed through unchanged. Unlike the CC roof zone getter, this one
            // does not check the value against the available list.
            return bcs.ASCEProperties.MWFRSRoofZone;
          },
          (BuildingCodePropertiesNA c, RoofZone value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.MWFRSRoofZone = value;
          });

      // availableMWFRSRoofZone is given to ConvertToEnumList again with the properties'
      // AvailableMWFRSRoofZones when the design method changes. The filter holds that same list
      // object.
      MWFRSRoofSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, availableMWFRSRoofZone));
      // Shown only for the design methods listed in IsShowMWFRSRoofZone, and only when wind is
      // kept.
      MWFRSRoofSetting.BrowsableIf(c => IsShowMWFRSRoofZone(((BuildingCodePropertiesIBC)c).ASCEProperties.WindLoadingStandardType) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false);
      MWFRSRoofSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofZone>));
      categoryWind.AddAndUpdateProperty(MWFRSRoofSetting);

      // ****************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofZone> ccRoofSetting =
        displaySettings.RegisterPseudoProperty(
          "CCRoofZone",
          (BuildingCodePropertiesNA c) =>
          {
            // GetCCRoofZone snaps a value that is not allowed to availableCCRoofZone[0] and stores
            // it. The list therefore must not be empty when the row is read, or the indexer throws
            // ArgumentOutOfRangeException.
            return GetCCRoofZone(c, availableCCRoofZone);
          },
          (BuildingCodePropertiesNA c, RoofZone value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.CCRoofZone = value;
          });

      ccRoofSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, availableCCRoofZone));
      ccRoofSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;

        // IsHideCCRoofZone hides this row for user-defined, KentuckyResidential, the low-rise
        // variants and the 2015 IBC methods before the wind flag is even checked.
        if (IsHideCCRoofZone(bcs.ASCEProperties.WindLoadingStandardType))
          return false;
        return bcs.LoadingOptions.RemoveWindLC == false;
      });
      ccRoofSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofZone>));
      categoryWind.AddAndUpdateProperty(ccRoofSetting);

      // ****************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, BigDistance> distFromOceanSetting =
        displaySettings.RegisterPseudoProperty(
          "DistFromOcean",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            // WindDistFromOcean is narrowed to float for display, with bounds 0 to float.MaxValue
            // in miles. The setter writes the edited Value straight back.
            return new BigDistance((float)bcs.LoadingOptions.WindDistFromOcean, 0, float.MaxValue, LengthMeasurementUnit.Mile);
          },
          (BuildingCodePropertiesNA c, BigDistance value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;

            bcs.LoadingOptions.WindDistFromOcean = value.Value;
          });
      // Only the ASCE_7_98, ASCE_7_02 and ASCE_710_00_LowRise methods show the distance to the
      // ocean.
      distFromOceanSetting.BrowsableIf(c => IsShowDistToOcean(((BuildingCodePropertiesIBC)c).ASCEProperties.WindLoadingStandardType) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false);
      categoryWind.AddAndUpdateProperty(distFromOceanSetting);

      // *****************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> windExternalPressureSetting =
        displaySettings.RegisterPseudoProperty(
          "ExternalWindPressure",
          (BuildingCodePropertiesNA c) =>
          {
            // MappingHelperGet runs the lambda on LoadingStandardProperties viewed as
            // ASCEProperties. The zero AreaLoad is the helper's fallback value. The editable range
            // comes from GetMinMaxWindExternalPressure, with index 0 as the minimum and index 1 as
            // the maximum.
            return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) =>
            {
              return new AreaLoad((float)d.WindExtPressure, (float)d.GetMinMaxWindExternalPressure[0], (float)d.GetMinMaxWindExternalPressure[1]);
            }, new AreaLoad(0f, 0f, 0f));
          },
          (BuildingCodePropertiesNA c, AreaLoad value) =>
          {
            BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (ASCEProperties d, AreaLoad v) =>
            {
              d.WindExtPressure = v.Value;
            }, value);
          });

      // The two pressure rows are shown exactly when the method is user-defined (-1) and wind is
      // kept. That is the reverse of the wind velocity row's rule, so either the pressures or the
      // speed are visible, never both.
      windExternalPressureSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return IsDesignMethodUserDefined(c) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });

      categoryWind.AddAndUpdateProperty(windExternalPressureSetting);

      // **************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> windInternalPressureSetting =
        displaySettings.RegisterPseudoProperty(
          "InternalWindPressure",
          (BuildingCodePropertiesNA c) =>
          {
            return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) =>
            {
              // Same pattern as the external pressure: the stored value is bounded by the two
              // entries of GetMinMaxWindInternalPressure, and the zero AreaLoad is the helper's
              // fallback.
              return new AreaLoad((float)d.WindIntPressure, (float)d.GetMinMaxWindInternalPressure[0], (float)d.GetMinMaxWindInternalPressure[1]);
            }, new AreaLoad(0f, 0f, 0f));
          },
          (BuildingCodePropertiesNA c, AreaLoad value) =>
          {
            BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (ASCEProperties d, AreaLoad v) =>
            {
              d.WindIntPressure = v.Value;
            }, value);
          });

      windInternalPressureSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return IsDesignMethodUserDefined(c) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });

      categoryWind.AddAndUpdateProperty(windInternalPressureSetting);

      // ****************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindSpeedHud> windSpeedHudSetting =
        displaySettings.RegisterPseudoProperty(
          "WindSpeedHud",
          (BuildingCodePropertiesNA c) =>
          {
            // Reading this row can rewrite WindSpeed. A stored speed that is not exactly one of
            // the three zone speeds is replaced by the ini default for the code (see
            // GetWindSpeedHUDEnum).
            return GetWindSpeedHUDEnum(c as BuildingCodePropertiesIBC);
          },
          SetWindSpeedHud);
      // Shown only for HUD codes, which is also when the wind velocity row becomes read-only. The
      // zone is then the only way to change the speed.
      windSpeedHudSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return BuildingCodeSettingsUtilsNA.IsHudBuildingCode((c as BuildingCodePropertiesIBC).BuildingCodeEng) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });
      windSpeedHudSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<WindSpeedHud>));
      categoryWind.AddAndUpdateProperty(windSpeedHudSetting);
      // The 500 mph ceiling is converted to internal units once, at setup. The lambda below reuses
      // it on every read.
      float maxWindValue = UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(500, SpeedMeasurementUnit.MilesPerHour);

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Speed> windVelocitySetting =
        displaySettings.RegisterPseudoProperty(
          "WindVelocity",
          (BuildingCodePropertiesNA c) =>
          {
            // GetWindVelocity runs first and may raise the stored speed to the code minimum. The
            // row's lower bound is GetMinWindVelocity converted from mph, so the value shown is
            // never below the minimum passed to the Speed.
            return new Speed(Convert.ToSingle(GetWindVelocity(c as BuildingCodePropertiesIBC)), UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(GetMinWindVelocity(c as BuildingCodePropertiesIBC), SpeedMeasurementUnit.MilesPerHour), maxWindValue);
          },
          delegate (BuildingCodePropertiesNA c, Speed value)
          {
            ((BuildingCodePropertiesIBC)c).ASCEProperties.WindSpeed = value.Value;
          });
      windVelocitySetting.ReadOnlyIf(delegate (BuildingCodePropertiesNA c)
      {
        // Read-only on HUD codes, where the zone row sets the speed. It is also read-only for
        // user-defined methods, although the BrowsableIf below hides the row for those anyway.
        return BuildingCodeSettingsUtilsNA.IsHudBuildingCode(((BuildingCodePropertiesIBC)c).BuildingCodeEng) || IsDesignMethodUserDefined(c);
      });

      windVelocitySetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return !IsDesignMethodUserDefined(c) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });

      categoryWind.AddAndUpdateProperty(windVelocitySetting);
      // ************************************************************************************
      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Speed> tornadoVelocitySetting =
        displaySettings.RegisterPseudoProperty(
          "TornadoVelocity",
          (BuildingCodePropertiesNA c) =>
          {
            // GetTornadoVelocity resets an out-of-range stored speed to the 60 mph minimum before
            // returning it. The bounds are 60 and 500 mph, converted to internal units.
            return new Speed(GetTornadoVelocity(c), GetMinTornadoVelocity(c), GetMaxTornadoVelocity(c));
          },
          (BuildingCodePropertiesNA c, Speed value) =>
          {
            SetTornadoVelocity(c, value.Value);
          });
      tornadoVelocitySetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return IsTornadoLoadBrowsable(c);
      });
      // Editable only while tornado loading is enabled on ASCE722 properties and the method is not
      // user-defined.
      tornadoVelocitySetting.ReadOnlyIf((c) => !HasTornadoLoad(c) || IsDesignMethodUserDefined(c));
      categoryWind.AddAndUpdateProperty(tornadoVelocitySetting);
      // **************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> windDirectionalityFactorSetting =
        displaySettings.RegisterPseudoProperty(
          "WindDirectionalityFactor",
          (BuildingCodePropertiesNA c) =>
          {
            // The directionality factor is bounded to 0.85 through 1.00 and shown with
            // WindDirectionalityFactorConverter.
            return new DecimalQuantity(
              (c as BuildingCodePropertiesIBC).ASCEProperties.WindDirectionalityFactor,
              0.85f,
              1.00f);
          },
          (BuildingCodePropertiesNA c, DecimalQuantity value) =>
          {
            (c as BuildingCodePropertiesIBC).ASCEProperties.WindDirectionalityFactor = value.Value;
          });
      windDirectionalityFactorSetting.TypeConverter(typeof(WindDirectionalityFactorConverter));
      windDirectionalityFactorSetting.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      windDirectionalityFactorSetting.BrowsableIf(c =>
      {
        var bcs = c as BuildingCodePropertiesIBC;

        // IsShowWindDirectionalityFactor allows only the 98, 02, 05, 10, 16 and 22 method
        // families, as reported by LoadingUtilsNA.
        if (!IsShowWindDirectionalityFactor(bcs.ASCEProperties.WindLoadingStandardType))
          return false;
        return bcs.LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(windDirectionalityFactorSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, EnclosureClassification> windEnclosureSetting =
        displaySettings.RegisterPseudoProperty(
          "EnclosureClassification",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            return bcs.ASCEProperties.EnclosureClassification;
          },
          SetEnclosureClassification);
      windEnclosureSetting.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });

      windEnclosureSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;
        // Hidden for user-defined and KentuckyResidential methods. The height-above-ground row
        // uses the same two exclusions.
        if (IsDesignMethodUserDefined(c)) return false;
        if (bcs.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.KentuckyResidential)
          return false;
        return bcs.LoadingOptions.RemoveWindLC == false;
      });
      windEnclosureSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<EnclosureClassification>));
      // The exclude list is computed once here from the setup-time list.
      // UpdateEnclosureClassification replaces the attribute when the design method changes, and
      // it finds this row by the name "EnclosureClassification".
      windEnclosureSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, GetExcludedEnclosure(loadingStandard, availableEnclosureClassifications)));
      categoryWind.AddAndUpdateProperty(windEnclosureSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> windHeightAboveGroundSetting =
        displaySettings.RegisterPseudoProperty(
          "HeightAboveGround",
          (BuildingCodePropertiesNA c) =>
          {
            // GetWindHeightAboveGround caps the displayed height at WindHtLowRiseLimit for the
            // low-rise and high-rise variants, but it does not store that cap.
            return GetWindHeightAboveGround(c);
          },
          (BuildingCodePropertiesNA c, Distance value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            // The setter stores the raw value. The cap is applied again on the next read, and it
            // is written back only when the design method is set.
            bcs.ASCEProperties.WindHtAboveGrd = value.Value;
          });

      windHeightAboveGroundSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;
        if (IsDesignMethodUserDefined(c)) return false;
        if (bcs.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.KentuckyResidential)
          return false;
        return bcs.LoadingOptions.RemoveWindLC == false;
      });
      windHeightAboveGroundSetting.Units(MeasurementType.Length, "Tiny");
      windHeightAboveGroundSetting.Editor(typeof(CalculatorEditor), typeof(System.Drawing.Design.UITypeEditor));
      windHeightAboveGroundSetting.TypeConverter(typeof(DistanceConverter));
      categoryWind.AddAndUpdateProperty(windHeightAboveGroundSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> fblCzoneSetting =
        displaySettings.RegisterPseudoProperty(
          "FBCHiVelHurricaneZone",
          (BuildingCodePropertiesNA c) =>
          {
            return new YesNo((c as BuildingCodePropertiesIBC).LoadingOptions.FBCHiVelHurricaneZones);
          },
          SetFBCHiVelHurricaneZones);
      fblCzoneSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        if (IsDesignMethodUserDefined(c)) return false;
        // Shown only for FBC codes, with wind kept and a method that is not user-defined.
        return BuildingCodeSettingsUtilsNA.IsFBCBuildingCode((c as BuildingCodePropertiesIBC).BuildingCodeEng) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(fblCzoneSetting);
      // ****************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> runWindAndCOnGirdersSetting =
        displaySettings.RegisterPseudoProperty(
          "RunComponentsAndCladdingOnGirders",
          (BuildingCodePropertiesNA c) =>
          {
            return new YesNo((c as BuildingCodePropertiesIBC).LoadingOptions.RunComponentsAndCladdingOnGirders);
          },
          (BuildingCodePropertiesNA c, YesNo value) =>
          {
            (c as BuildingCodePropertiesIBC).LoadingOptions.RunComponentsAndCladdingOnGirders = value.Value;
          });
      runWindAndCOnGirdersSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;

        // IsShowRunCConGirders lists the high-rise, 2018 IBC and 722 high-rise methods that use
        // this option.
        if (!IsShowRunCConGirders(bcs.ASCEProperties.WindLoadingStandardType))
          return false;
        return bcs.LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(runWindAndCOnGirdersSetting);

      // **************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> fLExpZoneSetting =
        displaySettings.RegisterPseudoProperty(
          "FLExpZone",
          (BuildingCodePropertiesNA c) =>
          {
              return new YesNo((c as BuildingCodePropertiesIBC).LoadingOptions.FloridaExpCZone);
          },
          (BuildingCodePropertiesNA c, YesNo value) =>
          {
              (c as BuildingCodePropertiesIBC).LoadingOptions.FloridaExpCZone = value.Value;
          });

      fLExpZoneSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        // Shown only for the 2007 Florida code when the exposure category is FlatOpenTerrain. A
        // later change of exposure therefore hides the row without clearing FloridaExpCZone.
        return LoadingUtilsNA.IsFlorida2007BuildingCode(((BuildingCodePropertiesIBC)c).BuildingCodeEng) && ((BuildingCodePropertiesIBC)c).ASCEProperties.ExposureCategoryEng == LormeNix.Defaults.ExposureCategory.FlatOpenTerrain && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(fLExpZoneSetting);

      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindCCLoadCaseOption> numOfCCLoadCaseSetting =
        displaySettings.RegisterPseudoProperty(
          "CCLoadCases",
          (BuildingCodePropertiesNA c) =>
          {
            // WindNumCCLdCases is passed through unchanged. Its visibility depends on the design
            // method through IsShowCCLCOptions.
            return (c as BuildingCodePropertiesIBC).LoadingOptions.WindNumCCLdCases;
          },
          (BuildingCodePropertiesNA c, WindCCLoadCaseOption value) =>
          {
            (c as BuildingCodePropertiesIBC).LoadingOptions.WindNumCCLdCases = value;
          });

      numOfCCLoadCaseSetting.BrowsableIf(c => IsShowCCLCOptions(((BuildingCodePropertiesIBC)c).ASCEProperties.WindLoadingStandardType) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false);
      numOfCCLoadCaseSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<WindCCLoadCaseOption>));
      categoryWind.AddAndUpdateProperty(numOfCCLoadCaseSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> maxTopDeadSetting =
        displaySettings.RegisterPseudoProperty(
          "WindMaxTopDead",
          GetTopDeadLoad,
          SetTopDeadLoad);
      // The top and bottom dead-load rows depend only on the wind flag. Their bounds come from the
      // roof chord dead loads in GetTopDeadLoad and GetBottomDeadLoad.
      maxTopDeadSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false);
      categoryWind.AddAndUpdateProperty(maxTopDeadSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> maxBottomDeadSetting =
        displaySettings.RegisterPseudoProperty(
          "WindMaxBottomDead",
          GetBottomDeadLoad,
          SetBottomDeadLoad);
      maxBottomDeadSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false);
      categoryWind.AddAndUpdateProperty(maxBottomDeadSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> buildingWidthSetting =
        displaySettings.RegisterPseudoProperty(
          "BuildingWidth",
          (BuildingCodePropertiesNA c) =>
          {
            return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) =>
            {
              // The width is bounded by GetMinMaxBuildingWidth, with index 0 as the minimum and
              // index 1 as the maximum. A zero Distance is the helper's fallback value.
              return new Distance((float)d.BuildingWidth, (float)d.GetMinMaxBuildingWidth[0], (float)d.GetMinMaxBuildingWidth[1]);
            }, new Distance(0, 0, 0));
          },
          (BuildingCodePropertiesNA c, Distance value) =>
          {
            BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (ASCEProperties d, Distance v) =>
            {
              d.BuildingWidth = v.Value;
            }, value);
          });

      buildingWidthSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        // IsShowBuildingWidth shows the width when either roof zone is Automatic or the method is
        // one of the listed IBC and 722 methods, never on HUD codes.
        return IsShowBuildingWidth(c) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });
      buildingWidthSetting.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      buildingWidthSetting.Units(MeasurementType.Length, "Tiny");
      buildingWidthSetting.TypeConverter(typeof(DistanceConverter));
      categoryWind.AddAndUpdateProperty(buildingWidthSetting);

      // **************************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> buildingLengthSetting =
        displaySettings.RegisterPseudoProperty(
          "BuildingLength",
          (BuildingCodePropertiesNA c) =>
          {
            return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) =>
            {
              // Same bounding pattern as the width, using GetMinMaxBuildingLength.
              return new Distance((float)d.BuildingLength, (float)d.GetMinMaxBuildingLength[0], (float)d.GetMinMaxBuildingLength[1]);
            }, new Distance(0, 0, 0));
          },
          (BuildingCodePropertiesNA c, Distance value) =>
          {
            BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (ASCEProperties d, Distance v) =>
            {
              d.BuildingLength = v.Value;
            }, value);
          });

      buildingLengthSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        var bcs = c as BuildingCodePropertiesIBC;
        // The length uses only the design-method list from IsShowBuildingLength. Unlike the width,
        // it has no roof-zone or HUD test.
        return IsShowBuildingLength(bcs.ASCEProperties.WindLoadingStandardType) && bcs.LoadingOptions.RemoveWindLC == false;
      });
      buildingLengthSetting.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      buildingLengthSetting.Units(MeasurementType.Length, "Tiny");
      buildingLengthSetting.TypeConverter(typeof(DistanceConverter));
      categoryWind.AddAndUpdateProperty(buildingLengthSetting);

      // ***************************************************************************************

      Location[] includedLocations = new Location[4] { Location.Back, Location.Right, Location.Left, Location.Front };

      // includedLocations limits the four location rows (cantilever, porch, end vertical and
      // overhang) to Back, Right, Left and Front. One array instance is shared by all four
      // filters.
      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnCantileverSetting =
        displaySettings.RegisterPseudoProperty(
          "WindOnCantilever",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            return bcs.ASCEProperties.WindOnCantilever;
          },
          (BuildingCodePropertiesNA c, Location value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.WindOnCantilever = value;
          });
      windOnCantileverSetting.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });

      windOnCantileverSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        // Location rows are hidden at truss level. isTrussLevel is captured at setup, so this part
        // of the rule cannot change while the grid is open.
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false && !isTrussLevel;
      });
      windOnCantileverSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, includedLocations));
      windOnCantileverSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
      categoryWind.AddAndUpdateProperty(windOnCantileverSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnPorchSetting =
        displaySettings.RegisterPseudoProperty(
          "WindOnPorch",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            return bcs.ASCEProperties.WindOnPorch;
          },
          (BuildingCodePropertiesNA c, Location value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.WindOnPorch = value;
          });
      windOnPorchSetting.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      windOnPorchSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return IsShowPorchExposureSetting(c) && !isTrussLevel;
      });
      windOnPorchSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, includedLocations));
      windOnPorchSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
      categoryWind.AddAndUpdateProperty(windOnPorchSetting);

      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnEndVertSetting =
        displaySettings.RegisterPseudoProperty(
          "WindOnEndVert",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            return bcs.ASCEProperties.WindOnEndVert;
          },
          (BuildingCodePropertiesNA c, Location value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.WindOnEndVert = value;
          });
      windOnEndVertSetting.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      windOnEndVertSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false && !isTrussLevel;
      });
      windOnEndVertSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, includedLocations));
      windOnEndVertSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
      categoryWind.AddAndUpdateProperty(windOnEndVertSetting);

      // ****************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnOverHang =
        displaySettings.RegisterPseudoProperty(
          "WindOnOverhang",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;

              return bcs.ASCEProperties.WindOnOverhang;
          },
          (BuildingCodePropertiesNA c, Location value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.WindOnOverhang = value;
          });
      windOnOverHang.ReadOnlyIf(c =>
      {
        return ((BuildingCodePropertiesIBC)c).LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign;
      });
      windOnOverHang.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        // The overhang row also requires the static NADesignInfo.OverHangExposedToWind flag, which
        // is read on every visibility check.
        return NADesignInfo.OverHangExposedToWind && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false && !isTrussLevel;
      });
      windOnOverHang.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, includedLocations));
      windOnOverHang.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
      categoryWind.AddAndUpdateProperty(windOnOverHang);

      // ****************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindTrussCategory> trussCategorySetting =
        displaySettings.RegisterPseudoProperty(
          "WindTrussCategory",
          (BuildingCodePropertiesNA c) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            return bcs.ASCEProperties.WindTrussCategory;
          },
          (BuildingCodePropertiesNA c, WindTrussCategory value) =>
          {
            var bcs = c as BuildingCodePropertiesIBC;
            bcs.ASCEProperties.WindTrussCategory = value;
          });

      // The allowed truss categories are read from the ini once, at setup. Unlike the roof-zone
      // lists, this list is not refreshed when the design method changes.
      List<Enum> WindTrussCategoryValues = new();
      BuildingCodeSettingsUtilsNA.ConvertToEnumList(WindTrussCategoryValues, LoadingIniUtilsNA.GetAvailableWindTrussCategories());

      trussCategorySetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, WindTrussCategoryValues));
      trussCategorySetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        // IsShowTrussCategory shows this row when either roof zone is Automatic, wind is kept and
        // the code is not a HUD code.
        return IsShowTrussCategory(c);
      });
      trussCategorySetting.TypeConverter(typeof(EnumToDisplayTypeConverter<WindTrussCategory>));
      categoryWind.AddAndUpdateProperty(trussCategorySetting);

      // *******************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> distToEaveSetting =
        displaySettings.RegisterPseudoProperty(
          "DistanceToEave",
          (BuildingCodePropertiesNA c) =>
          {
            return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) =>
            {
              // The distance from the roof end is bounded by GetMinMaxWindTrussDistFromRoofEnd,
              // with index 0 as the minimum and index 1 as the maximum.
              return new Distance((float)d.WindTrussDistFromRoofEnd, (float)d.GetMinMaxWindTrussDistFromRoofEnd[0], (float)d.GetMinMaxWindTrussDistFromRoofEnd[1]);
            }, new Distance(0, 0, 0));
          },
          (BuildingCodePropertiesNA c, Distance value) =>
          {
            BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (ASCEProperties d, Distance v) =>
            {
              d.WindTrussDistFromRoofEnd = v.Value;
            }, value);
          });

      distToEaveSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        // IsShowDistToEave ties visibility to the design method and, for some methods, to one of
        // the two roof zones being Automatic.
        return IsShowDistToEave(c) && ((BuildingCodePropertiesIBC)c).LoadingOptions.RemoveWindLC == false;
      });
      distToEaveSetting.Units(MeasurementType.Length, "Tiny");
      distToEaveSetting.TypeConverter(typeof(DistanceConverter));
      categoryWind.AddAndUpdateProperty(distToEaveSetting);

      // The EOR rows are added after every other wind row, and only when this application flag is
      // set at the moment SetUpWind runs.
      if (ApplicationSettings.IsEORVertical)
        SetUpWindEOR(displaySettings, categoryWind);

    }

    /// <summary>
    /// Adds the EOR-only wind rows to the same category. Each row is hidden when wind is removed.
    /// These rows read and write EORProperties rather than ASCEProperties.
    /// </summary>
    public static void SetUpWindEOR(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categoryWind)
    {
      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> heightOfPodiumSetting =
         displaySettings.RegisterPseudoProperty(
           "HeightOfPodium",
           (BuildingCodePropertiesNA c) =>
           {
             // The podium height is bounded to 0 through 100 with the foot unit.
             return new Distance((c as BuildingCodePropertiesIBC).EORProperties.HeightOfPodium, 0, 100, LengthMeasurementUnit.Foot);
           },
           (BuildingCodePropertiesNA c, Distance v) =>
           {
             (c as BuildingCodePropertiesIBC).EORProperties.HeightOfPodium = v.Value;
           });

      heightOfPodiumSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false;
      });
      heightOfPodiumSetting.TypeConverter(typeof(DistanceConverter));
      categoryWind.AddAndUpdateProperty(heightOfPodiumSetting);

      // *************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> allowableWindDriftSetting =
        displaySettings.RegisterPseudoProperty(
          "AllowableWindDrift",
          (BuildingCodePropertiesNA c) =>
          {
            // The drift limit is bounded to 50 through 1000 with zero decimals. The setter casts
            // to int, so an entered 250.7 is stored as 250.
            return new DecimalQuantity(
              (c as BuildingCodePropertiesIBC).EORProperties.AllowableWindDrift,
              50.0f,
              1000.0f,
              0);
          },
          (BuildingCodePropertiesNA c, DecimalQuantity v) =>
          {
            (c as BuildingCodePropertiesIBC).EORProperties.AllowableWindDrift = (int)v.Value;
          });

      allowableWindDriftSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(allowableWindDriftSetting);

      // **************************************************************************************
      var maxServiceWindValue = UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(500, SpeedMeasurementUnit.MilesPerHour);
      // Both service speed bounds, 50 and 500 mph, are converted to internal units once and
      // captured by the getter.
      var minServiceWindValue = UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(50, SpeedMeasurementUnit.MilesPerHour);

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Speed> serviceWindSpeedSetting =
        displaySettings.RegisterPseudoProperty(
          "ServiceWindSpeed",
          (BuildingCodePropertiesNA c) =>
          {
            return new Speed((c as BuildingCodePropertiesIBC).EORProperties.ServiceWindSpeed, minServiceWindValue, maxServiceWindValue);
          },
          (BuildingCodePropertiesNA c, Speed v) =>
          {
            (c as BuildingCodePropertiesIBC).EORProperties.ServiceWindSpeed = v.Value;
          });

      serviceWindSpeedSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(serviceWindSpeedSetting);

      // **************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindDriftRecurrenceCategory> windDriftRecurrenceCategorySetting =
        displaySettings.RegisterPseudoProperty(
          "WindDriftRecurrence",
          (BuildingCodePropertiesNA c) =>
          {
            return (c as BuildingCodePropertiesIBC).EORProperties.WindDriftRecurrence;
          },
          (BuildingCodePropertiesNA c, WindDriftRecurrenceCategory value) =>
          {
            (c as BuildingCodePropertiesIBC).EORProperties.WindDriftRecurrence = value;
          });

      List<Enum> windDriftRecurrenceCategoryValues = new();
      // The recurrence categories come from the ini once, at setup, and become the include filter
      // for this row.
      BuildingCodeSettingsUtilsNA.ConvertToEnumList(windDriftRecurrenceCategoryValues, LoadingIniUtilsNA.GetWindDriftRecurrenceCategories());

      windDriftRecurrenceCategorySetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, windDriftRecurrenceCategoryValues));
      windDriftRecurrenceCategorySetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false;
      });
      windDriftRecurrenceCategorySetting.TypeConverter(typeof(EnumToDisplayTypeConverter<WindDriftRecurrenceCategory>));
      categoryWind.AddAndUpdateProperty(windDriftRecurrenceCategorySetting);

      // ********************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> heightOfParapetSetting =
         displaySettings.RegisterPseudoProperty(
           "ParapetHeight",
           (BuildingCodePropertiesNA c) =>
           {
             // The parapet height uses the same bounds as the podium height: 0 to 100 with the
             // foot unit.
             return new Distance((c as BuildingCodePropertiesIBC).EORProperties.ParapetHeight, 0, 100, LengthMeasurementUnit.Foot);
           },
           (BuildingCodePropertiesNA c, Distance v) =>
           {
             (c as BuildingCodePropertiesIBC).EORProperties.ParapetHeight = v.Value;
           });
      heightOfParapetSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false;
      });
      heightOfParapetSetting.TypeConverter(typeof(DistanceConverter));
      categoryWind.AddAndUpdateProperty(heightOfParapetSetting);


      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> topographicFactorKztSetting =
        displaySettings.RegisterPseudoProperty(
          "TopographicFactorKzt",
          (BuildingCodePropertiesNA c) =>
          {
            // Kzt is bounded to 1.0 through 3.0 and shown with two decimals.
            return new DecimalQuantity(
              (c as BuildingCodePropertiesIBC).EORProperties.TopographicFactorKzt,
              1.0f,
              3.0f,
              2);
          },
          (BuildingCodePropertiesNA c, DecimalQuantity v) =>
          {
            (c as BuildingCodePropertiesIBC).EORProperties.TopographicFactorKzt = v.Value;
          });

      topographicFactorKztSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(topographicFactorKztSetting);

      // ***************************************************************************************************

      DisplayArray<BuildingCodePropertiesNA, Frequency> items = null;

      // The captured items array is built on the first read and reused afterwards, so every later
      // read returns the same instance. The array's own setter does nothing. Values change only
      // through the setters of the two child properties, which read and write the object they are
      // given as e.
      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DisplayArray<BuildingCodePropertiesNA, Frequency>> fundamentalNaturalFrequenceSetting =
        displaySettings.RegisterPseudoProperty(
          "FundamentalNaturalFrequency",
          (BuildingCodePropertiesNA c) =>
          {
            // The null check makes construction happen once. The array is created with the c of
            // the first read.
            if (items == null)
            {
              items = new DisplayArray<BuildingCodePropertiesNA, Frequency>(c);
              items.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, Frequency>("FundamentalNaturalFrequencyNx",
                    (BuildingCodePropertiesNA e) =>
                    {
                      // Both natural frequencies share the bounds 0 to 33.3.
                      return new Frequency((e as BuildingCodePropertiesIBC).EORProperties.FundamentalNaturalFrequencyOfStructureNx, 0f, 33.3f);
                    },
                    (BuildingCodePropertiesNA e, Frequency value) =>
                    {
                      (e as BuildingCodePropertiesIBC).EORProperties.FundamentalNaturalFrequencyOfStructureNx = value.Value;
                    }));
              items.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, Frequency>("FundamentalNaturalFrequencyNy",
                    (BuildingCodePropertiesNA e) =>
                    {
                      return new Frequency((e as BuildingCodePropertiesIBC).EORProperties.FundamentalNaturalFrequencyOfStructureNy, 0f, 33.3f);
                    },
                    (BuildingCodePropertiesNA e, Frequency value) =>
                    {
                      (e as BuildingCodePropertiesIBC).EORProperties.FundamentalNaturalFrequencyOfStructureNy = value.Value;
                    }));
            }
            return items;
          },
          (BuildingCodePropertiesNA c, DisplayArray<BuildingCodePropertiesNA, Frequency> value) =>
          {
          });

      fundamentalNaturalFrequenceSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        // The frequency array is shown only when UseApproximateNaturalPeriod is true and wind is
        // kept.
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false && (c as BuildingCodePropertiesIBC).EORProperties.UseApproximateNaturalPeriod == true;
      });
      fundamentalNaturalFrequenceSetting.TypeConverter(typeof(FrequencyArrayConverter));
      categoryWind.AddAndUpdateProperty(fundamentalNaturalFrequenceSetting);
      // ***************************************************************************************

      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> dampingRatioBetaWindSetting =
        displaySettings.RegisterPseudoProperty(
          "DampingRatioBeta",
          (BuildingCodePropertiesNA c) =>
          {

            // The damping ratio is bounded to 0.0 through 0.5 with three decimals.
            return new DecimalQuantity(
              (c as BuildingCodePropertiesIBC).EORProperties.DampingRatioBeta,
              0.0f,
              0.5f,
              3);
          },
          (BuildingCodePropertiesNA c, DecimalQuantity v) =>
          {
            (c as BuildingCodePropertiesIBC).EORProperties.DampingRatioBeta = v.Value;
          });

      dampingRatioBetaWindSetting.BrowsableIf(delegate (BuildingCodePropertiesNA c)
      {
        return (c as BuildingCodePropertiesIBC).LoadingOptions.RemoveWindLC == false;
      });
      categoryWind.AddAndUpdateProperty(dampingRatioBetaWindSetting);

    }

    /// <summary>
    /// Only WindConsiderationOptions.Yes counts as considering wind. Every other option is treated
    /// as no.
    /// </summary>
    private static bool IsWindLoad(WindConsiderationOptions windConsiderationOption)
    {
      return windConsiderationOption == WindConsiderationOptions.Yes;
    }

    /// <summary>
    /// Non-IBC objects are ignored without any change. For IBC objects, RemoveWindLC is always set
    /// to the inverse of IsWindLoad, and the chosen option is stored.
    /// </summary>
    private static void SetIsWindLoad(BuildingCodePropertiesNA bcs, WindConsiderationOptions windConsiderationOption)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      if (bcsIBC != null)
      {
        var isWindLoad = IsWindLoad(windConsiderationOption);

        // The dead-load checks run only when wind is turned back on while it was removed. Turning
        // wind off, or choosing yes when it is already on, skips them.
        if (isWindLoad && bcs.LoadingOptions.RemoveWindLC)
        {
          if (!bcsIBC.ASCEProperties.IsWindTopDeadValid(bcs))
          {
            // A modal message box warns the user, and then the stored maximum is replaced by the
            // value from GetWindMaxTopDead. The bottom chord check below follows the same pattern.
            MessageBox.Show(GlobalResources.GetString("WindTopDeadLoadWarning"), "SE", MessageBoxButtons.OK);
            bcsIBC.ASCEProperties.WindMaxTopDead = bcsIBC.ASCEProperties.GetWindMaxTopDead(bcs);
          }
          if (!bcsIBC.ASCEProperties.IsWindBottomDeadValid(bcs))
          {
            MessageBox.Show(GlobalResources.GetString("WindBotDeadLoadWarning"), "SE", MessageBoxButtons.OK);
            bcsIBC.ASCEProperties.WindMaxBotDead = bcsIBC.ASCEProperties.GetWindMaxBotDead(bcs);
          }
        }
        // The validity checks above run while RemoveWindLC still holds its old value of true. Only
        // afterwards is the flag flipped.
        bcs.LoadingOptions.RemoveWindLC = !isWindLoad;
        bcsIBC.ASCEProperties.WindConsiderationOption = windConsiderationOption;
      }
    }

    /// <summary>
    /// Returns true only for IBC objects that consider wind, whose ASCEProperties is an
    /// ASCE722Properties, and whose LoadingStandardType equals ASCE716. Every other case is false.
    /// </summary>
    private static bool IsTornadoLoadBrowsable(BuildingCodePropertiesNA bcs)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      if (bcsIBC != null && IsWindLoad(bcsIBC.ASCEProperties.WindConsiderationOption))
      {
        var bcs722 = bcsIBC.ASCEProperties as ASCE722Properties;
        return bcs722 != null && bcsIBC.LoadingStandardType == LoadingStandardType.ASCE716;
      }
      return false;
    }

    /// <summary>
    /// Reports false for non-IBC objects and for ASCE properties that are not ASCE722Properties, so
    /// the toggle shows No in those cases.
    /// </summary>
    private static bool HasTornadoLoad(BuildingCodePropertiesNA bcs)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      if (bcsIBC != null)
      {
        var bcs722 = bcsIBC.ASCEProperties as ASCE722Properties;
        if (bcs722 != null)
        {
          return bcs722.IsTornadoLoadingEnabled;
        }
      }
      return false;
    }

    private static YesNo GetHasTornadoLoad(BuildingCodePropertiesNA bcs)
    {
      return new YesNo(HasTornadoLoad(bcs));
    }

    /// <summary>
    /// Writes the flag only on ASCE722Properties. For any other object the edit is dropped without
    /// notice.
    /// </summary>
    private static void SetHasTornadoLoad(BuildingCodePropertiesNA bcs, YesNo tornado)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      if (bcsIBC != null)
      {
        var bcs722 = bcsIBC.ASCEProperties as ASCE722Properties;
        if (bcs722 != null)
        {
          var val = tornado.Value;
          bcs722.IsTornadoLoadingEnabled = val;
        }
      }
    }

    /// <summary>
    /// A fixed 60 mph floor, converted to internal units. The argument does not affect the result.
    /// </summary>
    private static float GetMinTornadoVelocity(BuildingCodePropertiesNA bcs)
    {
      return UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(60, SpeedMeasurementUnit.MilesPerHour);
    }

    /// <summary>
    /// A fixed 500 mph ceiling, converted to internal units.
    /// </summary>
    private static float GetMaxTornadoVelocity(BuildingCodePropertiesNA bcs)
    {
      return UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(500, SpeedMeasurementUnit.MilesPerHour);
    }

    /// <summary>
    /// A stored speed outside [min, max] is overwritten with the minimum, so a stored 0 becomes 60
    /// mph in internal units. The change is saved on the properties, not only shown. Non-722
    /// objects get the minimum without any write.
    /// </summary>
    private static float GetTornadoVelocity(BuildingCodePropertiesNA bcs)
    {
      var minVel = GetMinTornadoVelocity(bcs);
      var maxVel = GetMaxTornadoVelocity(bcs);

      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      if (bcsIBC != null)
      {
        var bcs722 = bcsIBC.ASCEProperties as ASCE722Properties;
        if (bcs722 != null)
        {
          if (bcs722.TornadoSpeed < minVel || bcs722.TornadoSpeed > maxVel)
          {
            bcs722.TornadoSpeed = minVel;
          }

          return bcs722.TornadoSpeed;
        }
      }
      return minVel;
    }

    /// <summary>
    /// The setter does not clamp. A value outside the range is corrected only on the next read
    /// through GetTornadoVelocity.
    /// </summary>
    private static void SetTornadoVelocity(BuildingCodePropertiesNA bcs, float velocity)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      if (bcsIBC != null)
      {
        var bcs722 = bcsIBC.ASCEProperties as ASCE722Properties;
        if (bcs722 != null)
        {
          bcs722.TornadoSpeed = velocity;
        }
      }
    }

    /// <summary>
    /// A user-defined method has no named member and is stored as -1, so the test compares the raw
    /// int. The direct cast throws InvalidCastException for non-IBC objects.
    /// </summary>
    private static bool IsDesignMethodUserDefined(BuildingCodePropertiesNA c)
    {
      return (int)((BuildingCodePropertiesIBC)c).ASCEProperties.WindLoadingStandardType == -1;
    }

    /// <summary>
    /// The new value is written before the comparison. Load cases are adjusted on any change for
    /// IBC objects, and exposure category and DOL are forced to valid values only when the flag
    /// goes from false to true.
    /// </summary>
    private static void SetFBCHiVelHurricaneZones(BuildingCodePropertiesNA bcs, YesNo isFBCHiVelHurricaneZones)
    {
      var oldVal = bcs.LoadingOptions.FBCHiVelHurricaneZones;
      var newVal = isFBCHiVelHurricaneZones.Value;
      bcs.LoadingOptions.FBCHiVelHurricaneZones = newVal;

      if (oldVal != newVal)
      {
        if (bcs is BuildingCodePropertiesIBC)
          DisplayBuildingCodeSettingsUS.AdjustedLCR((BuildingCodePropertiesIBC)bcs);
        if (newVal == true && oldVal == false)
        {
          LoadingUtilsNA.UpdateWindExposureCategoryToValidValue(bcs);
          LoadingUtilsNA.UpdateWindDOLToValidValue(bcs);
        }
      }
    }

    /// <summary>
    /// Without a cap the maximum is float.MaxValue feet converted to internal units. For the eight
    /// low-rise and high-rise variants in the switch, the maximum is WindHtLowRiseLimit instead.
    /// </summary>
    private static float GetMaxHtAboveGround(BuildingCodePropertiesNA bcs)
    {
      float maxHt = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(float.MaxValue, LengthMeasurementUnit.Foot);
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      switch (bcsIBC.ASCEProperties.WindLoadingStandardType)
      {
        case WindLoadingStandardType.ASCE_7_16_LowRise:
        case WindLoadingStandardType.None_Specified_LowRise:
        case WindLoadingStandardType.CustomizedLeftWing_LowRise:
        case WindLoadingStandardType.CustomizedRightWing_LowRise:
        case WindLoadingStandardType.ASCE_7_16_HighRise:
        case WindLoadingStandardType.None_Specified_HighRise:
        case WindLoadingStandardType.CustomizedRight_HighRise:
        case WindLoadingStandardType.CustomizedLeft_HighRise:
          maxHt = bcsIBC.ASCEProperties.WindHtLowRiseLimit;
          break;
      }

      return maxHt;
    }

    /// <summary>
    /// The height is capped only when the stored height exceeds WindHtLowRiseLimit and the method
    /// is one of the same eight variants as in GetMaxHtAboveGround. For example, with a limit of 60
    /// and a stored 75, ASCE_7_16_LowRise shows 60, while a method outside the list shows 75.
    /// </summary>
    private static Distance GetWindHeightAboveGround(BuildingCodePropertiesNA bcs)
    {
      var htAaboveGrd = (bcs as BuildingCodePropertiesIBC).ASCEProperties.WindHtAboveGrd;
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      if (bcsIBC.ASCEProperties.WindHtAboveGrd > bcsIBC.ASCEProperties.WindHtLowRiseLimit)
      {
        if (bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.ASCE_7_16_LowRise ||
          bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.None_Specified_LowRise ||
          bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.CustomizedLeftWing_LowRise ||
          bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.CustomizedRightWing_LowRise ||
          bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.ASCE_7_16_HighRise ||
          bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.None_Specified_HighRise ||
          bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.CustomizedRight_HighRise ||
          bcsIBC.ASCEProperties.WindLoadingStandardType == WindLoadingStandardType.CustomizedLeft_HighRise)
        {
          htAaboveGrd = bcsIBC.ASCEProperties.WindHtLowRiseLimit;
        }
      }

      // The minimum is 0 feet converted, and the maximum comes from GetMaxHtAboveGround, so the
      // value and its bounds follow the same method list.
      return new Distance(htAaboveGrd, UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0, LengthMeasurementUnit.Foot), GetMaxHtAboveGround(bcs));
    }

    private static AreaLoad GetTopDeadLoad(BuildingCodePropertiesNA bcs)
    {
      // The editable ceiling is 60% of the roof top chord dead load, so a top chord dead load of
      // 10 allows at most 6.
      var totalChordDeadLoad = 0.6f * bcs.RoofTopChordDeadLoad;
      var minRange = 0f;

      // The value shown comes from GetWindMaxTopDead(bcs), not directly from the stored
      // WindMaxTopDead field. SetIsWindLoad uses the same call to reset the stored maximum.
      return new AreaLoad(Convert.ToSingle((bcs as BuildingCodePropertiesIBC).ASCEProperties.GetWindMaxTopDead(bcs)), minRange, totalChordDeadLoad);
    }

    /// <summary>
    /// The direct cast requires LoadingStandardProperties to be an ASCEProperties, and throws
    /// InvalidCastException otherwise.
    /// </summary>
    private static void SetTopDeadLoad(BuildingCodePropertiesNA bcs, AreaLoad load)
    {
      ((ASCEProperties)bcs.LoadingStandardProperties).WindMaxTopDead = load.Value;
    }

    /// <summary>
    /// Same scheme as the top chord: the value comes from GetWindMaxBotDead and the ceiling is 60%
    /// of the roof bottom chord dead load.
    /// </summary>
    private static AreaLoad GetBottomDeadLoad(BuildingCodePropertiesNA bcs)
    {
      var totalChordDeadLoad = 0.6f * bcs.RoofBottomChordDeadLoad;
      var minRange = 0f;

      return new AreaLoad(Convert.ToSingle((bcs as BuildingCodePropertiesIBC).ASCEProperties.GetWindMaxBotDead(bcs)), minRange, totalChordDeadLoad);
    }

    private static void SetBottomDeadLoad(BuildingCodePropertiesNA bcs, AreaLoad load)
    {
      ((ASCEProperties)bcs.LoadingStandardProperties).WindMaxBotDead = load.Value;
    }

    /// <summary>
    /// A null or empty list leaves the method as it is. Otherwise a method that is not in the list
    /// is replaced by the list's first entry. Contains compares boxed enums by type and value, so
    /// an entry of another enum type never matches.
    /// </summary>
    private static WindLoadingStandardType GetWindDesignMethod(BuildingCodePropertiesIBC bcs, List<Enum> availableWindDesignMethods)
    {
      if (availableWindDesignMethods is not null &&
          availableWindDesignMethods.Count > 0 &&
          availableWindDesignMethods.Contains(bcs.ASCEProperties.WindLoadingStandardType) == false)
      {
        BuildingCodeSettingsUtilsNA.UpdateSettingAccordingToWindDesignMethod(bcs, (WindLoadingStandardType)availableWindDesignMethods[0]);
      }

      return bcs.ASCEProperties.WindLoadingStandardType;
    }

    private static void SetWindDesignMethod(BuildingCodePropertiesNA bcs, WindLoadingStandardType value, List<Enum> availableEnclosureClassifications, List<Enum> availableExposureCategories, List<Enum> availableMWRFSRoofZones, List<Enum> availableCCRoofZones, IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, LoadingStandardType loadingStandard)
    {
      var bcsIBC = (BuildingCodePropertiesIBC)bcs;
      // The lists below read bcs after this update, so it must run first, or they would be
      // computed for the previous method.
      BuildingCodeSettingsUtilsNA.UpdateSettingAccordingToWindDesignMethod(bcs, value);
      BuildingCodeSettingsUtilsNA.ConvertToEnumList(availableExposureCategories, LoadingIniUtilsNA.GetAvailableWindExposureCategoriesEx(bcs));
      BuildingCodeSettingsUtilsNA.ConvertToEnumList(availableEnclosureClassifications, LoadingIniUtilsNA.GetAvailableEnclosureClassifications(bcsIBC.ASCEProperties.WindLoadingStandardType));
      BuildingCodeSettingsUtilsNA.ConvertToEnumList(availableMWRFSRoofZones, bcsIBC.ASCEProperties.AvailableMWFRSRoofZones);
      BuildingCodeSettingsUtilsNA.ConvertToEnumList(availableCCRoofZones, bcsIBC.ASCEProperties.AvailableCCRoofZones);

      // This call passes availableEnclosureClassifications to ConvertToEnumList once more before
      // it rebuilds the exclude filter of the enclosure row.
      UpdateEnclosureClassification(bcs, displaySettings, loadingStandard, availableEnclosureClassifications);
      // The capped height is stored so that the saved value agrees with what the new method
      // displays.
      bcsIBC.ASCEProperties.WindHtAboveGrd = GetWindHeightAboveGround(bcs).Value;
    }

    private static RoofZone GetCCRoofZone(BuildingCodePropertiesNA bcs, List<Enum> availableCCRoofZone)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;

      // If the stored zone is not allowed, the first allowed zone is stored. The list must
      // therefore not be empty.
      if (availableCCRoofZone.Contains(bcsIBC.ASCEProperties.CCRoofZone) == false)
      {
        bcsIBC.ASCEProperties.CCRoofZone = (RoofZone)availableCCRoofZone[0];
      }

      return bcsIBC.ASCEProperties.CCRoofZone;
    }

    /// <summary>
    /// After each importance change the I0 factors are recomputed from the new value.
    /// </summary>
    private static void SetImportanceFactor(BuildingCodePropertiesNA bcs, ImportanceFactor value)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      bcsIBC.ASCEProperties.ImportanceFactor = value;
      BuildingCodeSettingsUtilsNA.UpdateI0Factors(bcs);
    }

    /// <summary>
    /// Any ImportanceFactor value other than Assembly_Halls, Essential_Facilities and
    /// Farm_Buildings maps to General_Construction.
    /// </summary>
    private static ImportanceFactorPre95 GetPre95ImportanceFactor(ImportanceFactor oc)
    {
      if (oc == ImportanceFactor.Assembly_Halls)
        return ImportanceFactorPre95.Assembly_Halls;
      else if (oc == ImportanceFactor.Essential_Facilities)
        return ImportanceFactorPre95.Essential_Facilities;
      else if (oc == ImportanceFactor.Farm_Buildings)
        return ImportanceFactorPre95.Farm_Buildings;
      else
        return ImportanceFactorPre95.General_Construction;
    }

    private static void SetImportanceFactor(BuildingCodePropertiesNA bcs, ImportanceFactorPre95 ocPre95)
    {
      // General_Construction is the default, so any pre-95 value that matches none of the three
      // tests stores General_Construction.
      ImportanceFactor oc = ImportanceFactor.General_Construction;
      {
        if (ocPre95 == ImportanceFactorPre95.Farm_Buildings)
        {
          oc = ImportanceFactor.Farm_Buildings;
        }
        else if (ocPre95 == ImportanceFactorPre95.Essential_Facilities)
        {
          oc = ImportanceFactor.Essential_Facilities;
        }
        else if (ocPre95 == ImportanceFactorPre95.Assembly_Halls)
        {
          oc = ImportanceFactor.Assembly_Halls;
        }
      }
      SetImportanceFactor(bcs, oc);
    }

    private static void SetEnclosureClassification(BuildingCodePropertiesNA bcs, EnclosureClassification value)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      bcsIBC.ASCEProperties.EnclosureClassification = value;
      BuildingCodeSettingsUtilsNA.UpdateGCpiFactors(bcs);
    }

    /// <summary>
    /// The enum's int value selects the default velocity for the code from the ini. The result is
    /// converted from mph before it is stored.
    /// </summary>
    private static void SetWindSpeed(BuildingCodePropertiesNA bcs, WindSpeed value)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      bcsIBC.ASCEProperties.WindSpeed = (float)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(LoadingIniUtilsNA.GetDefaultWindVelocity(bcs.BuildingCodeEng, (int)value), SpeedMeasurementUnit.MilesPerHour);
    }

    /// <summary>
    /// The zone's int value (Zone3 = 0, Zone2 = 1, Zone1 = 2) is passed to the ini lookup as the
    /// zone index. The result is converted from mph before it is stored.
    /// </summary>
    private static void SetWindSpeedHud(BuildingCodePropertiesNA bcs, WindSpeedHud value)
    {
      var bcsIBC = bcs as BuildingCodePropertiesIBC;
      bcsIBC.ASCEProperties.WindSpeed = (float)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(LoadingIniUtilsNA.GetDefaultWindVelocity(bcs.BuildingCodeEng, (int)value), SpeedMeasurementUnit.MilesPerHour);
    }

    /// <summary>
    /// The code minimum is converted from mph, and a lower stored speed is raised to it and saved.
    /// So if the minimum is 90 mph, a stored 70 mph is saved as 90 mph in internal units.
    /// </summary>
    private static double GetWindVelocity(BuildingCodePropertiesIBC bcs)
    {
      var velocity = UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(GetMinWindVelocity(bcs), SpeedMeasurementUnit.MilesPerHour);
      if (bcs.ASCEProperties.WindSpeed < velocity)
      {
        bcs.ASCEProperties.WindSpeed = (float)velocity;
      }
      return bcs.ASCEProperties.WindSpeed;
    }

    /// <summary>
    /// The minimum depends on the code, the importance factor, the FBC high-velocity zone flag and
    /// the design method. A change to any of these can raise the stored speed the next time it is
    /// read.
    /// </summary>
    private static float GetMinWindVelocity(BuildingCodePropertiesIBC bcs)
    {
      return (float)LoadingIniUtilsNA.GetMinimumWindVelocity(bcs.BuildingCodeEng, bcs.ASCEProperties.ImportanceFactor, bcs.LoadingOptions.FBCHiVelHurricaneZones, bcs.ASCEProperties.WindLoadingStandardType);
    }

    /// <summary>
    /// Both sides are truncated to int before an exact comparison. 120 or 140 mph gives Hurricane,
    /// 100 High, 80 Medium and 70 Slow, and every other speed is UserDefined.
    /// </summary>
    private static WindSpeed GetWindSpeedEnum(BuildingCodePropertiesIBC bcs)
    {
      var windSpeed = (int)(bcs.ASCEProperties.WindSpeed);
      if (windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(120d, SpeedMeasurementUnit.MilesPerHour)
        || windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(140d, SpeedMeasurementUnit.MilesPerHour))
      {
        return WindSpeed.Hurricane;
      }
      else if (windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(100d, SpeedMeasurementUnit.MilesPerHour))
      {
        return WindSpeed.High;
      }
      else if (windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(80d, SpeedMeasurementUnit.MilesPerHour))
      {
        return WindSpeed.Medium;
      }
      else if (windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(70d, SpeedMeasurementUnit.MilesPerHour))
      {
        return WindSpeed.Slow;
      }
      else
        return WindSpeed.UserDefined;
    }

    /// <summary>
    /// 110, 100 and 90 mph map to Zone3, Zone2 and Zone1, compared after truncation to int. Any
    /// other speed is replaced with the ini default zone's velocity, and that zone number is
    /// returned cast to the enum.
    /// </summary>
    private static WindSpeedHud GetWindSpeedHUDEnum(BuildingCodePropertiesIBC bcs)
    {
      var windSpeed = (int)(bcs.ASCEProperties.WindSpeed);
      if (windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(110d, SpeedMeasurementUnit.MilesPerHour))
      {
        return WindSpeedHud.Zone3;
      }
      else if (windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(100d, SpeedMeasurementUnit.MilesPerHour))
      {
        return WindSpeedHud.Zone2;
      }
      else if (windSpeed == (int)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(90d, SpeedMeasurementUnit.MilesPerHour))
      {
        return WindSpeedHud.Zone1;
      }
      else
      {
        int zone = LoadingIniUtilsNA.GetDefaultWindSpeed(bcs.BuildingCodeEng);
        // As in SetWindSpeedHud, this value is converted from mph to internal units before it is
        // stored.
        bcs.ASCEProperties.WindSpeed = (float)UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(LoadingIniUtilsNA.GetDefaultWindVelocity(bcs.BuildingCodeEng, zone), SpeedMeasurementUnit.MilesPerHour);
        return (WindSpeedHud)zone;
      }
    }

    /// <summary>
    /// The occupancy row is hidden for user-defined methods (-1) and for KentuckyResidential.
    /// </summary>
    private static bool IsHideWindOccupancyCategory(WindLoadingStandardType windDesignMethod)
    {
      return (int)windDesignMethod == -1 || windDesignMethod == WindLoadingStandardType.KentuckyResidential;
    }

    /// <summary>
    /// True only for the named ASCE 7-02 to 7-16 high-rise and low-rise variants, including the
    /// client-defined and customized ones. Any other method hides the MWFRS roof zone row.
    /// </summary>
    private static bool IsShowMWFRSRoofZone(WindLoadingStandardType windDesignMethod)
    {
      if (windDesignMethod == WindLoadingStandardType.ASCE_7_02 ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_05 ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_10 ||
        windDesignMethod == WindLoadingStandardType.ClientDefinedHighRise ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_16_HighRise ||
        windDesignMethod == WindLoadingStandardType.None_Specified_HighRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedRight_HighRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedLeft_HighRise ||
        windDesignMethod == WindLoadingStandardType.ASCE_710_00_LowRise ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_05_LowRise ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_10_LowRise ||
        windDesignMethod == WindLoadingStandardType.ClientDefinedLowRise ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_16_LowRise ||
        windDesignMethod == WindLoadingStandardType.None_Specified_LowRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedLeftWing_LowRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedRightWing_LowRise)
        return true;
      return false;
    }

    private static bool IsHideCCRoofZone(WindLoadingStandardType windDesignMethod)
    {
      // The -1 check comes first because a user-defined method matches no case label.
      if ((int)windDesignMethod == -1)
        return true;

      switch (windDesignMethod)
      {
        case WindLoadingStandardType.KentuckyResidential:
        case WindLoadingStandardType.ASCE_710_00_LowRise:
        case WindLoadingStandardType.ASCE_7_05_LowRise:
        case WindLoadingStandardType.ASCE_7_10_LowRise:
        case WindLoadingStandardType.ClientDefinedLowRise:
        case WindLoadingStandardType.ASCE_7_16_LowRise:
        case WindLoadingStandardType.None_Specified_LowRise:
        case WindLoadingStandardType.CustomizedLeftWing_LowRise:
        case WindLoadingStandardType.CustomizedRightWing_LowRise:
        case WindLoadingStandardType.IBC_2015_Hospital:
        case WindLoadingStandardType.IBC_2015_Othere:
        case WindLoadingStandardType.ASCE_722_2016_LowRise:
        case WindLoadingStandardType.CustomizedLeftWing_LowRise_722:
        case WindLoadingStandardType.CustomizedRightWing_LowRise_722:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Only three early methods use the distance to the ocean.
    /// </summary>
    private static bool IsShowDistToOcean(WindLoadingStandardType windDesignMethod)
    {
      return windDesignMethod == WindLoadingStandardType.ASCE_7_98 || windDesignMethod == WindLoadingStandardType.ASCE_7_02 || windDesignMethod == WindLoadingStandardType.ASCE_710_00_LowRise;
    }

    /// <summary>
    /// The families are tested through the LoadingUtilsNA predicates rather than a list of members,
    /// so any method those predicates accept is included.
    /// </summary>
    private static bool IsShowWindDirectionalityFactor(WindLoadingStandardType windDesignMethod)
    {
      return LoadingUtilsNA.Is98WindDesignMethod(windDesignMethod) || LoadingUtilsNA.Is02WindDesignMethod(windDesignMethod) ||
        LoadingUtilsNA.Is05WindDesignMethod(windDesignMethod) || LoadingUtilsNA.Is10WindDesignMethod(windDesignMethod) ||
        LoadingUtilsNA.Is16WindDesignMethod(windDesignMethod) || LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod);
    }

    /// <summary>
    /// True for the 7-16, 722 high-rise, customized left and right, None_Specified and
    /// IBC_2018_Others variants listed. Any other method hides the number of C&amp;C load cases.
    /// </summary>
    private static bool IsShowCCLCOptions(WindLoadingStandardType windDesignMethod)
    {
      if (windDesignMethod == WindLoadingStandardType.CustomizedRight_HighRise_722 ||
        windDesignMethod == WindLoadingStandardType.CustomizedRight_HighRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedRight ||
        windDesignMethod == WindLoadingStandardType.CustomizedLeft_HighRise_722 ||
        windDesignMethod == WindLoadingStandardType.CustomizedLeft_HighRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedLeft ||
        windDesignMethod == WindLoadingStandardType.ASCE_722_2016_HighRise ||
        windDesignMethod == WindLoadingStandardType.None_Specified_HighRise ||
        windDesignMethod == WindLoadingStandardType.None_Specified ||
        windDesignMethod == WindLoadingStandardType.IBC_2018_Others ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_16_HighRise ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_16)
        return true;
      return false;
    }

    private static bool IsShowTrussCategory(BuildingCodePropertiesNA bcs)
    {
      {
        // Either roof zone set to Automatic is enough, but wind must be kept and the code must not
        // be a HUD code.
        if (((BuildingCodePropertiesIBC)bcs).ASCEProperties.CCRoofZone == RoofZone.Automatic || ((BuildingCodePropertiesIBC)bcs).ASCEProperties.MWFRSRoofZone == RoofZone.Automatic)
          if (((BuildingCodePropertiesIBC)bcs).LoadingOptions.RemoveWindLC == false)
            return BuildingCodeSettingsUtilsNA.IsHudBuildingCode(bcs.BuildingCodeEng) == false;
      }
      return false;
    }

    private static bool IsShowBuildingWidth(BuildingCodePropertiesNA bcs)
    {
      bool flag = false;
      var windDesignMethod = ((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType;
      var ccRoofZone = ((BuildingCodePropertiesIBC)bcs).ASCEProperties.CCRoofZone;
      var mwfrsRoofZone = ((BuildingCodePropertiesIBC)bcs).ASCEProperties.MWFRSRoofZone;
      // HUD codes always return false, whatever the method or zones.
      if (BuildingCodeSettingsUtilsNA.IsHudBuildingCode(bcs.BuildingCodeEng) == false)
      {
        // Except for user-defined methods, an Automatic roof zone turns the width on. The switch
        // below turns it on for its listed methods whatever the zones are.
        if ((int)windDesignMethod != -1)
          if (ccRoofZone == RoofZone.Automatic || mwfrsRoofZone == RoofZone.Automatic)
            flag = true;
        switch (windDesignMethod)
        {
          case WindLoadingStandardType.ASCE_710_00_LowRise:
          case WindLoadingStandardType.ASCE_7_02:
          case WindLoadingStandardType.IBC_2015_Hospital:
          case WindLoadingStandardType.IBC_2018_Hospital:
          case WindLoadingStandardType.IBC_2015_Othere:
          case WindLoadingStandardType.IBC_2018_Others:
          case WindLoadingStandardType.ASCE_722_2016_LowRise:
          case WindLoadingStandardType.ASCE_722_2016_HighRise:
          case WindLoadingStandardType.CustomizedLeftWing_LowRise_722:
          case WindLoadingStandardType.CustomizedRight_HighRise_722:
          case WindLoadingStandardType.CustomizedRightWing_LowRise_722:
          case WindLoadingStandardType.CustomizedLeft_HighRise_722:
            flag = true;
            break;
        }
      }
      return flag;
    }

    /// <summary>
    /// The same twelve methods as in the switch of IsShowBuildingWidth, here without any roof-zone
    /// or HUD test.
    /// </summary>
    private static bool IsShowBuildingLength(WindLoadingStandardType windDesignMethod)
    {
      switch (windDesignMethod)
      {
        case WindLoadingStandardType.ASCE_710_00_LowRise:
        case WindLoadingStandardType.ASCE_7_02:
        case WindLoadingStandardType.IBC_2015_Hospital:
        case WindLoadingStandardType.IBC_2018_Hospital:
        case WindLoadingStandardType.IBC_2015_Othere:
        case WindLoadingStandardType.IBC_2018_Others:
        case WindLoadingStandardType.ASCE_722_2016_LowRise:
        case WindLoadingStandardType.ASCE_722_2016_HighRise:
        case WindLoadingStandardType.CustomizedLeftWing_LowRise_722:
        case WindLoadingStandardType.CustomizedRight_HighRise_722:
        case WindLoadingStandardType.CustomizedRightWing_LowRise_722:
        case WindLoadingStandardType.CustomizedLeft_HighRise_722:
          return true;
        default:
          return false;
      }
    }

    private static bool IsShowPorchExposureSetting(BuildingCodePropertiesNA na)
    {
      bool flag = false;
      return flag;
    }

    /// <summary>
    /// For the low-rise variants an Automatic MWFRS zone is required, and for the four 7-16 style
    /// methods an Automatic CC zone. The IBC 2015/2018 and 722 methods always show the row, and any
    /// other method never does.
    /// </summary>
    private static bool IsShowDistToEave(BuildingCodePropertiesNA bcs)
    {
      bool flag = false;
      WindLoadingStandardType windDesignMethod = ((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType;
      switch (windDesignMethod)
      {
        case WindLoadingStandardType.ASCE_710_00_LowRise:
        case WindLoadingStandardType.ASCE_7_05_LowRise:
        case WindLoadingStandardType.ASCE_7_10_LowRise:
        case WindLoadingStandardType.ClientDefinedLowRise:
        case WindLoadingStandardType.ASCE_7_16_LowRise:
        case WindLoadingStandardType.None_Specified_LowRise:
        case WindLoadingStandardType.CustomizedLeftWing_LowRise:
        case WindLoadingStandardType.CustomizedRightWing_LowRise:
          {
            if (((BuildingCodePropertiesIBC)bcs).ASCEProperties.MWFRSRoofZone == RoofZone.Automatic)
              flag = true;
          }
          break;
        case WindLoadingStandardType.ASCE_7_16:
        case WindLoadingStandardType.None_Specified:
        case WindLoadingStandardType.CustomizedRight:
        case WindLoadingStandardType.CustomizedLeft:
          {
            if (((BuildingCodePropertiesIBC)bcs).ASCEProperties.CCRoofZone == RoofZone.Automatic)
              flag = true;
          }
          break;
        default:
          if (windDesignMethod == WindLoadingStandardType.IBC_2015_Hospital ||
            windDesignMethod == WindLoadingStandardType.IBC_2015_Othere ||
            windDesignMethod == WindLoadingStandardType.ASCE_722_2016_LowRise ||
            windDesignMethod == WindLoadingStandardType.CustomizedLeftWing_LowRise_722 ||
            windDesignMethod == WindLoadingStandardType.CustomizedRightWing_LowRise_722 ||
            windDesignMethod == WindLoadingStandardType.IBC_2018_Hospital ||
            windDesignMethod == WindLoadingStandardType.IBC_2018_Others ||
            windDesignMethod == WindLoadingStandardType.ASCE_722_2016_HighRise ||
            windDesignMethod == WindLoadingStandardType.CustomizedRight_HighRise_722 ||
            windDesignMethod == WindLoadingStandardType.CustomizedLeft_HighRise_722)
          {
            flag = true;
          }
          break;
      }
      return flag;
    }

    private static bool IsShowRunCConGirders(WindLoadingStandardType windDesignMethod)
    {
      // True only for the high-rise, 2018 IBC and 722 high-rise methods listed. Low-rise methods
      // never show the girder option.
      if (
        windDesignMethod == WindLoadingStandardType.ASCE_7_02 ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_05 ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_10 ||
        windDesignMethod == WindLoadingStandardType.ClientDefinedHighRise ||
        windDesignMethod == WindLoadingStandardType.ASCE_7_16_HighRise ||
        windDesignMethod == WindLoadingStandardType.None_Specified_HighRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedRight_HighRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedLeft_HighRise ||
        windDesignMethod == WindLoadingStandardType.IBC_2018_Hospital ||
        windDesignMethod == WindLoadingStandardType.IBC_2018_Others ||
        windDesignMethod == WindLoadingStandardType.ASCE_722_2016_HighRise ||
        windDesignMethod == WindLoadingStandardType.CustomizedRight_HighRise_722 ||
        windDesignMethod == WindLoadingStandardType.CustomizedLeft_HighRise_722)
        return true;
      return false;
    }

    /// <summary>
    /// The lookup name must match the name used when the enclosure row was registered. If no such
    /// row exists, the list is still refilled but no filter is set.
    /// </summary>
    private static void UpdateEnclosureClassification(BuildingCodePropertiesNA bcs, IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, LoadingStandardType loadingStandard, List<Enum> availableEnclosureClassifications)
    {
      PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, EnclosureClassification> ecs = displaySettings.GetPseudoProperty<EnclosureClassification>("EnclosureClassification");
      // The list is refilled for the current design method before the lookup result is checked, so
      // the list changes even when no row is found.
      BuildingCodeSettingsUtilsNA.ConvertToEnumList(availableEnclosureClassifications, LoadingIniUtilsNA.GetAvailableEnclosureClassifications(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType));
      {
        if (ecs is null)
          return;
        ecs.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, GetExcludedEnclosure(loadingStandard, availableEnclosureClassifications)));
        return;
      }
    }

    /// <summary>
    /// The branches depend on the byte value of the loading standard, so they follow the numeric
    /// order of LoadingStandardType. When the value is below ASCE716, or not below ASCE716 but
    /// below ASCE705, PartiallyOpen is excluded, along with Open when Open is not available.
    /// Otherwise only Open is excluded, and only when it is not available.
    /// </summary>
    private static Enum[] GetExcludedEnclosure(LoadingStandardType loadingStandard, List<Enum> availableEnclosureClassifications)
    {
      // An empty array means no enclosure is excluded. This is the result when the last branch
      // finds Open available.
      Enum[] lostValues = new Enum[] { };

      if ((byte)loadingStandard < (byte)LoadingStandardType.ASCE716)
      {
        if (availableEnclosureClassifications.Contains(EnclosureClassification.Open))
        {
          lostValues = new Enum[] { EnclosureClassification.PartiallyOpen};
        }
        else
        {
          lostValues = new Enum[] { EnclosureClassification.PartiallyOpen, EnclosureClassification.Open };
        }
      }
      else if ((byte)loadingStandard < (byte)LoadingStandardType.ASCE705)
      {
        if (availableEnclosureClassifications.Contains(EnclosureClassification.Open))
        {
          lostValues = new Enum[] { EnclosureClassification.PartiallyOpen};
        }
        else
        {
          lostValues = new Enum[] { EnclosureClassification.PartiallyOpen, EnclosureClassification.Open};
        }
      }
      else
      {
        if (availableEnclosureClassifications.Contains(EnclosureClassification.Open) is false)
        {
          lostValues = new Enum[] { EnclosureClassification.Open };
        }
      }

      return lostValues;
    }
  }
}
