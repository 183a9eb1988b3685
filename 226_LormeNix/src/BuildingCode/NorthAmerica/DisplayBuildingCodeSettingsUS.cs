/*
 * Builds the property-grid categories for US building code settings around a
 * BuildingCodePropertiesNA instance and, optionally, a truss. MakeDisplayCategories first
 * refreshes shared lists of available choices from the current properties. These cover design
 * codes, exposure categories, snow and wind methods, enclosure classes, thermal factors, roof
 * zones and construction types. It then appends categories in a fixed order, chosen by the truss
 * application type, the HUD code test, the wind design method, the vertical EOR setting, whether a
 * truss was given and the expert license. SetupGeneralRoofLoading shows how a category is
 * assembled: pseudo properties with getter and setter lambdas over the properties, plus visibility
 * or read-only conditions.
 */
namespace LormeNix.BuildingCode.NorthAmerica;

using System;
using System.Collections.Generic;
using LormeNix.Defaults;
using ThermalFactor = LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor;
using EnclosureClassification = LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification;
using LoadingStandardType = LormeNix.Defaults.LoadingStandardType;
using ExposureCategory = LormeNix.Defaults.ExposureCategory;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.EOR;
using LormeNix.TrussBase;

/// <summary>
/// Building code us settings
/// </summary>
public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
{
	/// <summary>
	/// Constructor
	/// </summary>
	public DisplayBuildingCodeSettingsUS() : this(null)
	{
	}

    /// <summary>
    /// Constructor
    /// </summary>
    public DisplayBuildingCodeSettingsUS(BuildingCodePropertiesNA? data) : base(data) { }

    /// <summary>
    /// Ties the settings to one truss. With a truss set, MakeDisplayCategories takes the roof zone
    /// slope from it and leaves out the moving office, AC and sprinkler categories.
    /// </summary>
    public DisplayBuildingCodeSettingsUS(BuildingCodePropertiesNA? data, ITruss aTruss) : base(data) 
    {
        // Stays null when either of the other constructors is used, and the category logic below
        // branches on that null.
        _aTruss = aTruss;
    }

    /// <summary>
    /// Ranges and default values for the properties of the settings
    /// </summary>
    public override BuildingCodeSettingRanges Ranges
    {
        get
        {
            // Reads the input ranges from the properties currently held. SetupGeneralRoofLoading
            // takes the roof mass dead load bounds from here.
            return _buildingCodeProperties.InputRanges;
        }
    }

    /// <summary>
    /// Cette proprete retoune un pointeur sur les proprietes du code du batiment
    /// </summary>
    public override ISettingsPluginProperties Entity
	{
		get
		{
			// Creates a BuildingCodeIBC2000 on first access when no properties were supplied, so
			// callers of Entity get a non-null object afterwards.
			if (_buildingCodeProperties == null)
				_buildingCodeProperties = new BuildingCodeIBC2000();
			return _buildingCodeProperties;
		}
    }

	protected override List<DisplayCategory> MakeDisplayCategories(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
	{
        // The list is returned empty when the properties are not the IBC type. That includes the
        // case where they are null, because the type pattern fails on null.
        List<DisplayCategory> categories = [];

        if (_buildingCodeProperties is not BuildingCodePropertiesIBC buildingCodeProperties)
            return categories;

        // Each ConvertToEnumList call pairs one of the shared available-value fields with the
        // values the current code allows. All of them run before any Setup call, so later use of
        // these fields sees values derived from the present properties.
        BuildingCodeSettingsUtilsNA.ConvertToEnumList<DesignCode>(_availableDesignCodes,
            BuildingCodeSettingsUtilsNA.GetAvailableDesignCodes(buildingCodeProperties.BuildingCodeEng));

        BuildingCodeSettingsUtilsNA.ConvertToEnumList<ExposureCategory>(_availableRoofExposureCategories,
            LoadingIniUtilsNA.GetAvailableWindExposureCategoriesEx(buildingCodeProperties));

        BuildingCodeSettingsUtilsNA.ConvertToEnumList<LoadingStandardType>(_availableSnowDesignMethods,
            LoadingIniUtilsNA.GetAvailableSnowDesignMethodsEx(buildingCodeProperties));

        BuildingCodeSettingsUtilsNA.ConvertToEnumList<WindLoadingStandardType>(_availableWindDesignMethods,
            LoadingIniUtilsNA.GetAvailableWindDesignMethods(buildingCodeProperties.BuildingCodeEng));

        // The enclosure classifications follow the wind loading standard type, so they change when
        // the wind method changes.
        BuildingCodeSettingsUtilsNA.ConvertToEnumList<EnclosureClassification>(_availableEnclosureClassifications,
           LoadingIniUtilsNA.GetAvailableEnclosureClassifications(buildingCodeProperties.ASCEProperties.WindLoadingStandardType));

        BuildingCodeSettingsUtilsNA.ConvertToEnumList<ChordType>(_availableWaterTankChordTypes, LoadingIniUtilsNA.GetAvailableWaterTankChordTypes());

        // The thermal factors depend on both the building code and the snow design code type.
        BuildingCodeSettingsUtilsNA.ConvertToEnumList<ThermalFactor>(_availableThermalFactors,
                                                                     LoadingIniUtilsNA.GetAvailableThermalFactors(buildingCodeProperties.BuildingCodeEng,
                                                                                                                  buildingCodeProperties.ASCEProperties.SnowDesignCodeType));

        BuildingCodeSettingsUtilsNA.ConvertToEnumList<ExposureCategory>(_availableExposureCategories, LoadingIniUtilsNA.GetAvailableWindExposureCategoriesEx(buildingCodeProperties));

        BuildingCodeSettingsUtilsNA.ConvertToEnumList<RoofZone>(_availableMWRFSRoofZones, buildingCodeProperties.ASCEProperties.AvailableMWFRSRoofZones);

        // The C&C roof zones depend on a slope. It is the truss's maximum top chord slope when a
        // truss is set, and π/4 otherwise.
        BuildingCodeSettingsUtilsNA.ConvertToEnumList<RoofZone>(_availableCCRoofZones,
                                                    buildingCodeProperties.ASCEProperties.GetAvailableCCRoofZones(_aTruss == null ? (float)Math.PI / 4f : _aTruss.MaxTopChordSlope()));

        // Offers every value defined by ConstructionType, unfiltered.
        BuildingCodeSettingsUtilsNA.ConvertToEnumList<ConstructionType>(_availableConstructionTypes, (ConstructionType[])Enum.GetValues(typeof(ConstructionType)));

        // Read once here, so every branch below tests the same application type.
        TrussApplicationType applicationType = GetTrussApplicationType;

        // These three categories are always added first, in this order, whatever the code or truss
        // type.
        categories.Add(this.SetupGeneral(displaySettings));
        categories.Add(this.SetUpExtendedChordBearing(displaySettings));
        categories.Add(this.SetupLoadsToApply(displaySettings));

        // Undefined adds both floor and roof groups, Floor adds only the floor pair, and any other
        // type adds the roof pair. For a Floor truss the order so far is General, Extended Chord
        // Bearing, Loads To Apply, General Floor Loading, Floor Truss.
        if(applicationType == TrussApplicationType.Undefined)
        {
            categories.Add(this.SetupGeneralFloorLoading(displaySettings));
            categories.Add(this.SetupGeneralRoofLoading(displaySettings));
            categories.Add(this.SetupRoofTruss(displaySettings));
            categories.Add(this.SetupFloorTruss(displaySettings));
        }
        else if(applicationType == TrussApplicationType.Floor)
        {
            categories.Add(this.SetupGeneralFloorLoading(displaySettings));
            categories.Add(this.SetupFloorTruss(displaySettings));
        }
        else
        {
            categories.Add(this.SetupGeneralRoofLoading(displaySettings));
            categories.Add(this.SetupRoofTruss(displaySettings));
        }

        // Attic, snow, wind and rain loading are added for every application type.
        categories.Add(this.SetupGeneralAtticLoading(displaySettings));

        categories.Add(this.SetupSnowLoading(displaySettings));
        categories.Add(this.SetupWindLoading(displaySettings));
        categories.Add(this.SetupRainLoading(displaySettings));

        // Lateral design and Zone 4 tiedown appear only when the application is set up for
        // vertical EOR.
        if (Settings.ApplicationSettings.IsEORVertical)
        {
            categories.Add(this.SetupLateralDesignLoading(displaySettings));
            categories.Add(this.SetupZone4TiedownLoading(displaySettings));
        }

        // HUD codes skip seismic, limited access, stabilizer and bottom chord live load. The same
        // test also gates the girder, geometry and creep groups further down.
        if (!BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCodeProperties.BuildingCodeEng))
        {
            categories.Add(this.SetupSeismicLoading(displaySettings));
            categories.Add(this.SetupLimitedAccessLoads(displaySettings));
            categories.Add(this.SetupStabilizerLoading(displaySettings));
            categories.Add(this.SetupBottomChordLiveLoad(displaySettings));
        }

        // The minimum roof live load category is added only when the wind design method passes one
        // of the three method tests.
        if (LoadingUtilsNA.Is10WindDesignMethod(buildingCodeProperties.ASCEProperties.WindLoadingStandardType) ||
            LoadingUtilsNA.Is16WindDesignMethod(buildingCodeProperties.ASCEProperties.WindLoadingStandardType) || 
            LoadingUtilsNA.Is22WindDesignMethod(buildingCodeProperties.ASCEProperties.WindLoadingStandardType))
        {
            categories.Add(this.SetupMinimumRoofLiveLoad(displaySettings));
        }

        // These three categories appear only for settings that are not bound to a truss.
        if (_aTruss == null)
        {
            categories.Add(this.SetupMovingOfficeLoading(displaySettings, _aTruss));
            categories.Add(this.SetupACLoading(displaySettings));
            categories.Add(this.SetupSprinklerLoading(displaySettings));
        }

        if (!BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCodeProperties.BuildingCodeEng))
        {
            categories.Add(this.SetupMDSMGirderLoad(displaySettings));
            categories.Add(this.SetupGeometry(displaySettings));
        }

        // Duration-of-load settings are added for every code and application type.
        categories.Add(this.SetupDOLs(displaySettings));

        // Allowable bearing stress is shown only when the application type is Undefined.
        if (applicationType == TrussApplicationType.Undefined)
        {
            categories.Add(this.SetupAllowableBearingStress(displaySettings));
        }

        if (!BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCodeProperties.BuildingCodeEng))
        {
            categories.Add(this.SetupLumberCreepFactor(displaySettings));
        }

        // The floor beam and floor deflection categories are shown only when the application type
        // is Undefined.
        if (applicationType == TrussApplicationType.Undefined)
        {
            categories.Add(this.SetupFloorBeamDeflectionCategory(displaySettings));
            categories.Add(this.SetupFloorDeflectionCategory(displaySettings));
        }

        // For Floor or Undefined, SetupFLRDeflectionLimits fills a fresh list, which is then
        // appended in the order it was filled.
        if(applicationType == TrussApplicationType.Floor || applicationType == TrussApplicationType.Undefined)
        {
            List<DisplayCategory> FLRdefLimits = new List<DisplayCategory>();
            this.SetupFLRDeflectionLimits(displaySettings, FLRdefLimits, TrussApplicationType.Floor);

            foreach(DisplayCategory category in FLRdefLimits)
            {
                categories.Add(category);
            }
        }

        // The header and roof deflection categories are shown only when the application type is
        // Undefined.
        if(applicationType == TrussApplicationType.Undefined)
        {
            categories.Add(this.SetupHeaderDeflectionCategory(displaySettings));
            categories.Add(this.SetupRoofDeflectionCategory(displaySettings));
        }

        // Any type other than Floor, Undefined included, gets the roof deflection limits followed
        // by the roof wind deflection limits. Each comes from its own list.
        if (applicationType != TrussApplicationType.Floor)
        {
            List<DisplayCategory> roofDeflectionLimits = new List<DisplayCategory>();
            this.SetupROOFDeflectionLimits(displaySettings, roofDeflectionLimits);

            foreach (DisplayCategory category in roofDeflectionLimits)
            {
                categories.Add(category);
            }

            List<DisplayCategory> roofWindDraftClips = new List<DisplayCategory>();
            this.SetupROOFWindDeflectionLimits(displaySettings, roofWindDraftClips);

            foreach (DisplayCategory category in roofWindDraftClips)
            {
                categories.Add(category);
            }
        }

        // The five top chord categories appear only for expert engineering users and are always
        // added last.
        if (ProfessionalLicense.IsExpertEngineeringUser)
        {
            categories.Add(this.InitializeTopChordEdgeWise(displaySettings));
            categories.Add(this.InitializeTopChordFlatWise(displaySettings));
            categories.Add(this.InitializeTopChordReactionLimitsThreeBy(displaySettings));
            categories.Add(this.InitializeTopChordReactionLimitsFourBy(displaySettings));
            categories.Add(this.InitializeTopChordTrimIt(displaySettings));
        }

        return categories;
	}

    /// <summary>
    /// Initializes the pseudo properties for the general roof loading category
    /// </summary>
    /// <param name="displaySettings">the display settings for the building code plugin</param>
    /// <returns>The initialized general roof loading category</returns>
    protected override DisplayCategory SetupGeneralRoofLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
    {
        // The counter is pre-incremented, so a counter at 3 gives this category the index 4, and
        // the counter stays at 4 for the next category.
        DisplayCategory category = new DisplayCategory("Loading General - Roof Load", (short)(++_categoryCounter));

        var IsConstructionLoad = displaySettings.RegisterPseudoProperty("IsConstructionLoad",
            buildingCodeProperties =>
            {
                // Florida 2013 or later always forces construction loading on: the getter turns
                // the flag on and makes the row read-only. It returns the stored value after the
                // flag is turned on, so the grid shows the same state as the properties.
                bool mustBeEnabled = LoadingUtilsNA.IsFlorida2013BuildingCodeOrLater(buildingCodeProperties.BuildingCodeEng);
                // The cast assumes IBC properties, which MakeDisplayCategories checks before it
                // calls this method.
                bool isEnabled = ((BuildingCodePropertiesIBC)buildingCodeProperties).ASCEProperties.IsConstructionLoadingEnabled;

                if (mustBeEnabled == true && isEnabled == false)
                {
                    SetIsConstructionLoad(buildingCodeProperties, true);
                    isEnabled = ((BuildingCodePropertiesIBC)buildingCodeProperties).ASCEProperties.IsConstructionLoadingEnabled;
                }

                return new YesNo(isEnabled);
            },
            (buildingCodeProperties, value) =>
            {
                SetIsConstructionLoad(buildingCodeProperties, value.Value);
            }
        ).ReadOnlyIf(buildingCodeProperties => LoadingUtilsNA.IsFlorida2013BuildingCodeOrLater(buildingCodeProperties.BuildingCodeEng));
        // The read-only condition uses the same Florida test as the getter, so the forced value
        // cannot be switched off in the grid.
        category.AddAndUpdateProperty(IsConstructionLoad);

        // Shown only while construction loading is enabled, so hiding it leaves the stored
        // unbalanced flag unchanged.
        var IsUnbalancedLiveLoad = displaySettings.RegisterPseudoProperty(
            propertyName: "IsUnbalancedLiveLoad",
            getExpression: buildingCodeProperties =>
            {
                return new YesNo(((BuildingCodePropertiesIBC)buildingCodeProperties).LoadingOptions.UnbalRoofLiveLoads);
            },
            setExpression: (buildingCodeProperties, value) =>
            {
                ((BuildingCodePropertiesIBC)buildingCodeProperties).LoadingOptions.UnbalRoofLiveLoads = value.Value;
            }).BrowsableIf(buildingCodeProperties => ((BuildingCodePropertiesIBC)buildingCodeProperties).ASCEProperties.IsConstructionLoadingEnabled);
        category.AddAndUpdateProperty(IsUnbalancedLiveLoad);

        // Shown only while construction loading is enabled. Writes go through
        // SetRoofTopChordLiveLoad instead of a plain assignment.
        var topChordLiveLoad = displaySettings.RegisterPseudoProperty(
            propertyName: "RoofTopChordLiveLoadNA",
            getExpression: buildingCodeProperties =>
            {
                // The value is wrapped with the shared MinPressure and MaxPressure bounds, the
                // same pair used by the other chord loads here.
                return new AreaLoad(buildingCodeProperties.RoofTopChordLiveLoad, DisplayBuildingCodeSettingsNA.MinPressure, DisplayBuildingCodeSettingsNA.MaxPressure);
            },
            setExpression: SetRoofTopChordLiveLoad
        ).BrowsableIf(istrussModelPropertyConstructionType => ((BuildingCodePropertiesIBC)istrussModelPropertyConstructionType).ASCEProperties.IsConstructionLoadingEnabled);
        category.AddAndUpdateProperty(topChordLiveLoad);

        // Unlike the top chord live load, this row has no visibility condition.
        var topChordDeadLoad = displaySettings.RegisterPseudoProperty(
            propertyName: "RoofTopChordDeadLoadNA",
            getExpression: buildingCodeProperties =>
            {
                return new AreaLoad(buildingCodeProperties.RoofTopChordDeadLoad, DisplayBuildingCodeSettingsNA.MinPressure, DisplayBuildingCodeSettingsNA.MaxPressure);
            },
            setExpression: SetRoofTopChordDeadLoad
        );
        category.AddAndUpdateProperty(topChordDeadLoad);

        var bottomChordLiveLoad = displaySettings.RegisterPseudoProperty(
            propertyName: "RoofBottomChordLiveLoadNA",
            getExpression: buildingCodeProperties =>
            {
                return new AreaLoad(buildingCodeProperties.RoofBottomChordLiveLoad, DisplayBuildingCodeSettingsNA.MinPressure, DisplayBuildingCodeSettingsNA.MaxPressure);
            },
            setExpression: (buildingCodeProperties, value) =>
            {
                buildingCodeProperties.RoofBottomChordLiveLoad = value.Value;
            }
        );
        category.AddAndUpdateProperty(bottomChordLiveLoad);

        var bottomChordDeadLoad = displaySettings.RegisterPseudoProperty(
            propertyName: "RoofBottomChordDeadLoadNA",
            getExpression: buildingCodeProperties =>
            {
                return new AreaLoad(buildingCodeProperties.RoofBottomChordDeadLoad, DisplayBuildingCodeSettingsNA.MinPressure, DisplayBuildingCodeSettingsNA.MaxPressure);
            },
            setExpression: SetRoofBottomChordDeadLoad
        );
        category.AddAndUpdateProperty(bottomChordDeadLoad);

        var massDeadLoad = displaySettings.RegisterPseudoProperty(
            propertyName: "RoofMassDeadLoadNA",
            getExpression: buildingCodeProperties =>
            {
                // Bounds come from Ranges, which reads the held properties' InputRanges, rather
                // than from the shared pressure limits.
                return new AreaLoad(buildingCodeProperties.RoofMassDeadLoad, Ranges.RoofMassDeadLoadMin, Ranges.RoofMassDeadLoadMax);
            },
            setExpression: (buildingCodeProperties, value) =>
            {
                buildingCodeProperties.RoofMassDeadLoad = value.Value;
            })
            .BrowsableIf(istrussModelPropertyConstructionType => LormeNix.Settings.ApplicationSettings.IsEORVertical && LoadingUtilsNA.IsASCE710OrLater(istrussModelPropertyConstructionType));
        category.AddAndUpdateProperty(massDeadLoad);

        var applySheathingLoad = displaySettings.RegisterPseudoProperty(
            propertyName: "ApplySheathingDeadLoad",
            getExpression: buildingCodeProperties =>
            {
                // Goes through MappingHelperGet with an IBC-typed getter and passes Yes as the
                // helper's second value, in place of a direct cast.
                return MappingHelperGet(buildingCodeProperties, (BuildingCodePropertiesIBC buildingCodePropertiesIBC) =>
                new YesNo(buildingCodePropertiesIBC.ApplySheathingLoad), new YesNo(true));
            },
            setExpression: (buildingCodeProperties, value) =>
            {
                // MappingHelperSet receives the IBC-typed assignment together with the edited
                // value.
                MappingHelperSet(buildingCodeProperties, (BuildingCodePropertiesIBC buildingCodePropertiesIBC, YesNo v) =>
                buildingCodePropertiesIBC.ApplySheathingLoad = v.Value, value);
            }
        );
        category.AddAndUpdateProperty(applySheathingLoad);

        // The category holds its rows in the order they were added above.
        return category;
    }
}
