/*
 * Wraps a BuildingCodePropertiesIBC object for a property grid. Its loads, seismic settings and
 * load duration factors are shown as range-bounded display values, and edits are written straight
 * back to the wrapped object. ResetComposites rebuilds the child display objects: the loading
 * standard display, wall bracing checks and bearing plate stress. GetBaseProperties and
 * ResetComposites both first copy any edited wall bracing checks back into the wrapped object.
 * Floor loads go through mapping helpers into the loading standard properties, while roof and
 * attic loads go to the wrapped object directly. Several helper properties are named by string in
 * DynamicBrowsable and DynamicDescription attributes, so those names must stay in step.
 */
using UnitDisplayTypes = LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.ASCE.Display;
using System;

namespace LormeNix.Engineering.BuildingCode.Display
{
  /// <summary>
  /// Building code properties that are permanent, and can be set independently of the properties of a specific TrussDefinition.
  /// </summary>
  [Serializable]
  public class DisplayBuildingCodePropertiesIBC : DisplayBuildingCodeProperties
  {
    #region Constants
    /// <summary>
    /// Precision passed to every DecimalQuantity in the LDF region.
    /// </summary>
    const int decimalPlaces = 3;
    /// <summary>
    /// Min/max pairs that bound the LDF editors below; the legacy descriptions also quote one limit
    /// from each pair.
    /// </summary>
    public const float LDFDeadMin = 0.9f;
    public const float LDFDeadMax = 1f;
    public const float LDFLiveMin = 1f;
    public const float LDFLiveMax = 1.25f;
    public const float LDFRoofLiveMin = 1f;
    public const float LDFRoofLiveMax = 1.25f;
    /// <summary>
    /// Used as the upper bound of LDFRoofLive instead of LDFRoofLiveMax, so that editor accepts up
    /// to 1.33. LegacyLDFRoofLiveDescription still quotes LDFRoofLiveMax.
    /// </summary>
    public const float LDFRoofLiveMaxLegacy = 1.33f;
    public const float LDFSnowMin = 1f;
    public const float LDFSnowMax = 1.15f;
    public const float LDFWindMin = 1f;
    public const float LDFWindMax = 1.6f;
    public const float LDFSeismicMin = 1f;
    public const float LDFSeismicMax = 1.6f;
    #endregion

    #region Constructors

    /// <summary>
    /// All state lives in the base class; ContainedPropertiesIBC casts the wrapped object back to
    /// this type.
    /// </summary>
    public DisplayBuildingCodePropertiesIBC(BuildingCodePropertiesIBC props) : base(props) { }

    #endregion

    #region Methods
    /// <summary>
    /// Rebuilds the child display list in a fixed order: the loading standard display if there is
    /// one, then wall bracing checks if present, then bearing plate stress, which is always added.
    /// </summary>
    protected override void ResetComposites()
    {
      // Copy the edited wall bracing object back before the clear, otherwise changes made through
      // the old display would be lost. Only the first DisplayWallBracingChecks entry is read.
      foreach(DisplayPropertiesBase entry in CompositeProperties)
      {
        if(entry is DisplayWallBracingChecks)
        {
          ContainedPropertiesIBC.WallChecks = ((entry as DisplayWallBracingChecks).GetBaseProperties() as Engineering.BuildingCode.ASCE.WallBracingChecks);
          break;
        }
      }

      CompositeProperties.Clear();

      // If the loading standard is null, nothing is added for it and ass stays null, so the
      // SnowDOL hand-off and the wall bracing link below are both skipped.
      LoadingStandardProperties ls = ContainedProperties.LoadingStandardProperties;
      DisplayASCEJobSettings ass = null;

      if(ls != null)
      {
        // The loading standard builds its own display object. Only an ASCE job settings display
        // receives the snow load duration options.
        DisplayPropertiesBase lsdp = ls.CreateDisplayProperties();
        CompositeProperties.Add(lsdp);
        if(lsdp is DisplayASCEJobSettings)
        {
          ass = (lsdp as DisplayASCEJobSettings);
          ass.SnowDOL = ContainedPropertiesIBC.LoadingOptions.SnowDOL;
        }
      }

      if(ContainedPropertiesIBC.WallChecks != null)
      {
        // The second argument is true exactly when IsIBCSettings is false.
        DisplayWallBracingChecks wbc = new DisplayWallBracingChecks(ContainedPropertiesIBC.WallChecks, !ContainedPropertiesIBC.IsIBCSettings);

        CompositeProperties.Add(wbc);

        // The ASCE display gets a reference to the same wall bracing display that was added to the
        // list, so both see one instance.
        if(ass != null)
        {
          ass.WallBracingChecks = wbc;
        }
      }

      // Always added last, built from the current bearing plate stress and the code of the wrapped
      // properties.
      CompositeProperties.Add(new BearingPlateStressDisplayProperties(
        ContainedPropertiesIBC.BearingPlateStress,
        ContainedProperties.Code));
    }

    /// <summary>
    /// Copies the first wall bracing display's edited object back into WallChecks before returning
    /// the wrapped properties. Callers should go through this method after edits rather than read
    /// ContainedProperties.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override PropertiesBase GetBaseProperties()
    {
      foreach(DisplayPropertiesBase entry in CompositeProperties)
      {
        if(entry is DisplayWallBracingChecks)
        {
          ContainedPropertiesIBC.WallChecks = ((entry as DisplayWallBracingChecks).GetBaseProperties() as Engineering.BuildingCode.ASCE.WallBracingChecks);
          break;
        }
      }

      return ContainedProperties;
    }
    #endregion

    #region Properties
    /// <summary>
    /// An as-cast that yields null if the wrapped object is not a BuildingCodePropertiesIBC; many
    /// members below dereference it without a check.
    /// </summary>
    private Engineering.BuildingCode.BuildingCodePropertiesIBC ContainedPropertiesIBC { get { return ContainedProperties as Engineering.BuildingCode.BuildingCodePropertiesIBC; } }

    /// <summary>
    /// Both the display name and the type name return the wrapped object's Name.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return ContainedProperties.Name; }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return ContainedProperties.Name; }
    }

    /// <summary>
    /// True for every loading standard type other than ASCE705.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsNotASCE705Loading { get { return !(ContainedProperties.LoadingStandardType == LoadingStandardType.ASCE705); } }

    /// <summary>
    /// Named by DisplaySeismicDesignCategory's DynamicBrowsable. It is shown when seismic is
    /// considered, or when a wall bracing display exists and its checks have ConsiderWallBracing
    /// set. With no wall bracing entry, only ConsiderSeismic counts.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool BrowsableDesignCategory
    {
      get
      {
        bool considerWallBracing = false;
        foreach(DisplayPropertiesBase entry in CompositeProperties)
        {
          if(entry is DisplayWallBracingChecks)
          {
            considerWallBracing = ((entry as DisplayWallBracingChecks).GetBaseProperties() as WallBracingChecks).ConsiderWallBracing;
            break;
          }
        }

        return ContainedProperties.ConsiderSeismic || considerWallBracing;
      }
    }

    /// <summary>
    /// Stricter than BrowsableDesignCategory: wall bracing only counts when IsIBCSettings is false.
    /// Example: with ConsiderSeismic false, ConsiderWallBracing true and IsIBCSettings true, the
    /// design category is shown but the soil classification is hidden.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool BrowsableSoilClassification
    {
      get
      {
        bool considerWallBracing = false;
        foreach(DisplayPropertiesBase entry in CompositeProperties)
        {
          if(entry is DisplayWallBracingChecks)
          {
            // Stop at the first wall bracing entry if bracing is off, leaving considerWallBracing
            // false.
            if(!((entry as DisplayWallBracingChecks).GetBaseProperties() as WallBracingChecks).ConsiderWallBracing)
            {
              break;
            }

            considerWallBracing = !ContainedPropertiesIBC.IsIBCSettings;
            break;
          }
        }

        return ContainedProperties.ConsiderSeismic || considerWallBracing;
      }
    }

    /// <summary>
    /// Each legacy description formats the shared LoadDurationFactor_Description template with one
    /// limit. Dead and floor live quote their minimum; roof live, snow, wind and seismic quote
    /// their maximum.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public string LegacyLDFDeadDescription { get { return string.Format(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.LoadDurationFactor_Description), LDFDeadMin); } }

    [System.ComponentModel.Browsable(false)]
    public string LegacyLDFFloorLiveDescription { get { return string.Format(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.LoadDurationFactor_Description), LDFLiveMin); } }

    [System.ComponentModel.Browsable(false)]
    public string LegacyLDFRoofLiveDescription { get { return string.Format(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.LoadDurationFactor_Description), LDFRoofLiveMax); } }

    [System.ComponentModel.Browsable(false)]
    public string LegacyLDFSnowDescription { get { return string.Format(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.LoadDurationFactor_Description), LDFSnowMax); } }

    [System.ComponentModel.Browsable(false)]
    public string LegacyLDFWindDescription { get { return string.Format(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.LoadDurationFactor_Description), LDFWindMax); } }

    [System.ComponentModel.Browsable(false)]
    public string LegacyLDFSeismicDescription { get { return string.Format(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.LoadDurationFactor_Description), LDFSeismicMax); } }

    /// <summary>
    /// Named by every LDF property's DynamicBrowsable, so the whole LDF region is hidden when
    /// IsMiveLor is set.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool ShowLegacyLDFSection { get { return !Settings.ApplicationSettings.IsMiveLor; } }

    /// <summary>
    /// Appends the minimum live load note to the base description, separated by a space.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string DeflectionRatioDescription { get { return base.DeflectionRatioDescription + " " + LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.BuildingCodeSettingsMinLiveLoad); } }

    [System.ComponentModel.Browsable(false)]
    public override string CantileverDeflectionRatioDescription { get { return base.CantileverDeflectionRatioDescription + " " + LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.BuildingCodeSettingsMinLiveLoad); } }

    /// <summary>
    /// DefaultIBC() is called on every access and ignores the wrapped properties, so the bounds do
    /// not vary per job. Most load getters read Ranges twice per call.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override BuildingCodeSettingRanges Ranges { get { return BuildingCodeSettingRangesIBC.DefaultIBC(); } }
    #endregion

    #region Properties - used by BuildingCodeSettingsControl for UI
    #region Floor
    /// <summary>
    /// Floor loads live on the loading standard properties, not the wrapped object.
    /// MappingHelperGet reads them typed as ASCEProperties, with float.NaN passed as the fallback
    /// value. The setter writes through MappingHelperSet with an assignment lambda.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Floor_Live_Load)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, (ushort)20)]
    [LocDescription(BuildingCodeStrings.Description_Floor_Live_Load_IBC)]
    [SortHint((UInt16)1)]
    public UnitDisplayTypes.AreaLoad FloorTopLiveLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperGet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
            ContainedProperties.LoadingStandardProperties, d => d.FloorTopChordLiveLoad, float.NaN),
          Ranges.FloorLiveLoadMin,
          Ranges.FloorLiveLoadMax);
      }
      set
      {
        LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperSet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
          ContainedProperties.LoadingStandardProperties, (d, v) => d.FloorTopChordLiveLoad = v, value.Value);
      }
    }

    /// <summary>
    /// Same mapping pattern as FloorTopLiveLoad, for the floor top chord dead load.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Floor_Dead_Load)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, (ushort)20)]
    [LocDescription(BuildingCodeStrings.Description_Floor_Dead_Load_IBC)]
    [SortHint((UInt16)3)]
    public UnitDisplayTypes.AreaLoad FloorTopChordDeadLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperGet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
            ContainedProperties.LoadingStandardProperties, d => d.FloorTopChordDeadLoad, float.NaN),
          Ranges.FloorTopChordDeadLoadMin,
          Ranges.FloorTopChordDeadLoadMax);
      }
      set
      {
        LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperSet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
          ContainedProperties.LoadingStandardProperties, (d, v) => d.FloorTopChordDeadLoad = v, value.Value);
      }
    }

    /// <summary>
    /// Same mapping pattern, for the floor bottom chord dead load.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Floor_Bottom_Chord_Dead_Load)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, (ushort)20)]
    [LocDescription(BuildingCodeStrings.Description_Floor_Bottom_Chord_Dead_Load_IBC)]
    [SortHint((UInt16)4)]
    public UnitDisplayTypes.AreaLoad FloorBottomChordDeadLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperGet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
            ContainedProperties.LoadingStandardProperties, d => d.FloorBottomChordDeadLoad, float.NaN),
          Ranges.FloorBottomChordDeadLoadMin,
          Ranges.FloorBottomChordDeadLoadMax);
      }
      set
      {
        LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperSet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
          ContainedProperties.LoadingStandardProperties, (d, v) => d.FloorBottomChordDeadLoad = v, value.Value);
      }
    }

    /// <summary>
    /// Same mapping pattern, but only shown when BrowsableMassDeadLoad is true.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsFloorDeadLoadMassDisplayName)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, (ushort)20)]
    [LocDescription(BuildingCodeStrings.BuildingCodeSettingsFloorDeadLoadMassDescription)]
    [DynamicBrowsable("BrowsableMassDeadLoad")]
    [SortHint((UInt16)5)]
    public UnitDisplayTypes.AreaLoad FloorMassDeadLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperGet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
            ContainedProperties.LoadingStandardProperties, d => d.FloorMassDeadLoad, float.NaN),
          Ranges.FloorMassDeadLoadMin,
          Ranges.FloorMassDeadLoadMax);
      }
      set
      {
        LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.MappingHelperSet<float, Engineering.BuildingCode.ASCE.ASCEProperties>(
          ContainedProperties.LoadingStandardProperties, (d, v) => d.FloorMassDeadLoad = v, value.Value);
      }
    }
    #endregion

    #region Roof
    /// <summary>
    /// RefreshProperties.All makes the property grid re-read every property after an edit, so
    /// dependent visibility and values update.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Roof_Top_Chord_Live_Load)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, (ushort)10)]
    [LocDescription(BuildingCodeStrings.Description_Roof_Top_Chord_Live_Load_IBC)]
    [SortHint((UInt16)1)]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    public UnitDisplayTypes.AreaLoad TopChordLiveLoad
    {
      get
      {
        // The minimum is taken into a local before building the AreaLoad; the maximum is read
        // inline.
        float minimum = Ranges.RoofTopChordLiveLoadMin;

        return new UnitDisplayTypes.AreaLoad(
          ContainedProperties.RoofTopChordLiveLoad,
          minimum,
          Ranges.RoofTopChordLiveLoadMax);
      }
      set
      {
        ContainedProperties.RoofTopChordLiveLoad = value.Value;
      }
    }

    /// <summary>
    /// Read from and written to the wrapped object directly, bounded by the roof top chord dead
    /// load range.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Roof_Top_Chord_Dead_Load)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, (ushort)10)]
    [LocDescription(BuildingCodeStrings.Description_Roof_Top_Chord_Dead_Load_IBC)]
    [SortHint((UInt16)2)]
    public UnitDisplayTypes.AreaLoad RoofTopChordDeadLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          ContainedProperties.RoofTopChordDeadLoad,
          Ranges.RoofTopChordDeadLoadMin,
          Ranges.RoofTopChordDeadLoadMax);
      }
      set
      {
        ContainedProperties.RoofTopChordDeadLoad = value.Value;
      }
    }

    /// <summary>
    /// Also refreshes the whole grid after an edit, like TopChordLiveLoad.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Roof_Bottom_Chord_Live_Load)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, (ushort)10)]
    [LocDescription(BuildingCodeStrings.Description_Roof_Bottom_Chord_Live_Load_IBC)]
    [SortHint((UInt16)20)]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    public UnitDisplayTypes.AreaLoad BottomChordLiveLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          ContainedProperties.RoofBottomChordLiveLoad,
          Ranges.RoofBottomChordLiveLoadMin,
          Ranges.RoofBottomChordLiveLoadMax);
      }
      set
      {
        ContainedProperties.RoofBottomChordLiveLoad = value.Value;
      }
    }

    /// <summary>
    /// Read from and written to the wrapped object directly, bounded by the roof bottom chord dead
    /// load range.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Roof_Bottom_Chord_Dead_Load)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, (ushort)10)]
    [LocDescription(BuildingCodeStrings.Description_Roof_Bottom_Chord_Dead_Load_IBC)]
    [SortHint((UInt16)21)]
    public UnitDisplayTypes.AreaLoad RoofBottomChordDeadLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          ContainedProperties.RoofBottomChordDeadLoad,
          Ranges.RoofBottomChordDeadLoadMin,
          Ranges.RoofBottomChordDeadLoadMax);
      }
      set
      {
        ContainedProperties.RoofBottomChordDeadLoad = value.Value;
      }
    }

    /// <summary>
    /// Shown only when BrowsableMassDeadLoad is true, like FloorMassDeadLoad.
    /// </summary>
    [SortHint((UInt16)25)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, (ushort)10)]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsRoofMassDisplayName)]
    [LocDescription(BuildingCodeStrings.BuildingCodeSettingsRoofMassDescription)]
    [DynamicBrowsable("BrowsableMassDeadLoad")]
    public UnitDisplayTypes.AreaLoad RoofMassDeadLoad
    {
      get
      {
        return new UnitDisplayTypes.AreaLoad(
          ContainedProperties.RoofMassDeadLoad,
          Ranges.RoofMassDeadLoadMin,
          Ranges.RoofMassDeadLoadMax);
      }
      set
      {
        ContainedProperties.RoofMassDeadLoad = value.Value;
      }
    }

    /// <summary>
    /// Named by the two mass dead load properties' DynamicBrowsable. Both the IsEORVertical setting
    /// and the IsASCE710OrLater check on the wrapped properties must hold.
    /// </summary>
    private bool BrowsableMassDeadLoad { get { return Settings.ApplicationSettings.IsEORVertical && LormeNix.BuildingCode.NorthAmerica.LoadingUtilsNA.IsASCE710OrLater(ContainedPropertiesIBC); } }
    #endregion

    #region Attic
    /// <summary>
    /// Attic loads sit in the piggyback category at sort position 30. Each reads and writes the
    /// wrapped object directly with its own range.
    /// </summary>
    [SortHint((UInt16)1)]
    [CategorySortHint(BuildingCodeStrings.BuildingCodeSettingsPiggyBackCategoryDisplayName, (UInt16)30)]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsPiggyBackFloorTopLiveLoad)]
    [LocDescription(BuildingCodeStrings.BuildingCodeSettingsPiggyBackFloorTopLiveLoadDescription)]
    public UnitDisplayTypes.AreaLoad AtticFloorLiveLoad
    {
      get { return new UnitDisplayTypes.AreaLoad(ContainedProperties.AtticFloorLiveLoad, Ranges.AtticFloorLiveLoadMin, Ranges.AtticFloorLiveLoadMax); }
      set { ContainedProperties.AtticFloorLiveLoad = value.Value; }
    }

    [SortHint((UInt16)2)]
    [CategorySortHint(BuildingCodeStrings.BuildingCodeSettingsPiggyBackCategoryDisplayName, (UInt16)30)]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsPiggyBackFloorTopDeadLoad)]
    [LocDescription(BuildingCodeStrings.BuildingCodeSettingsPiggyBackFloorTopDeadLoadDescription)]
    public UnitDisplayTypes.AreaLoad AtticFloorDeadLoad
    {
      get { return new UnitDisplayTypes.AreaLoad(ContainedProperties.AtticFloorDeadLoad, Ranges.AtticFloorDeadLoadMin, Ranges.AtticFloorDeadLoadMax); }
      set { ContainedProperties.AtticFloorDeadLoad = value.Value; }
    }

    [SortHint((UInt16)3)]
    [CategorySortHint(BuildingCodeStrings.BuildingCodeSettingsPiggyBackCategoryDisplayName, (UInt16)30)]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsPiggyBackCeilingDeadLoad)]
    [LocDescription(BuildingCodeStrings.BuildingCodeSettingsPiggyBackCeilingDeadLoadDescription)]
    public UnitDisplayTypes.AreaLoad AtticCeilingDeadLoad
    {
      get { return new UnitDisplayTypes.AreaLoad(ContainedProperties.AtticCeilingDeadLoad, Ranges.AtticCeilingDeadLoadMin, Ranges.AtticCeilingDeadLoadMax); }
      set { ContainedProperties.AtticCeilingDeadLoad = value.Value; }
    }

    [SortHint((UInt16)4)]
    [CategorySortHint(BuildingCodeStrings.BuildingCodeSettingsPiggyBackCategoryDisplayName, (UInt16)30)]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsPiggyBackWallDeadLoad)]
    [LocDescription(BuildingCodeStrings.BuildingCodeSettingsPiggyBackWallDeadLoadDescription)]
    public UnitDisplayTypes.AreaLoad AtticWallDeadLoad
    {
      get { return new UnitDisplayTypes.AreaLoad(ContainedProperties.AtticWallDeadLoad, Ranges.AtticWallDeadLoadMin, Ranges.AtticWallDeadLoadMax); }
      set { ContainedProperties.AtticWallDeadLoad = value.Value; }
    }

    #endregion

    #region Seismic
    /// <summary>
    /// Marked ReadOnly in the grid, yet the setter is kept. It goes through SetConsiderSeismic
    /// rather than assigning ConsiderSeismic.
    /// </summary>
    [System.ComponentModel.ReadOnly(true)]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [CategorySortHint(BuildingCodeStrings.Property_Seismic_Category, (ushort)80)]
    [LocDisplayName(BuildingCodeStrings.Property_Seismic_ConsiderSeismicDesc)]
    [LocDescription(BuildingCodeStrings.BuildingCodeSettingsConsiderSeismicAccessibilityDescription)]
    [SortHint((UInt16)0)]
    public YesNo DisplayConsiderSeismicLoad
    {
      get { return new YesNo(ContainedProperties.ConsiderSeismic); }
      set { ContainedPropertiesIBC.SetConsiderSeismic(value.Value); }
    }

    [DynamicBrowsable("BrowsableDesignCategory")]
    [CategorySortHint(BuildingCodeStrings.Property_Seismic_Category, (ushort)80)]
    [LocDisplayName(BuildingCodeStrings.Property_Seismic_SeismicDesignCategory)]
    [LocDescription(BuildingCodeStrings.Property_Seismic_SeismicDesignCategoryDesc)]
    [SortHint((UInt16)10)]
    public StringPicker DisplaySeismicDesignCategory
    {
      // Builds a six-entry picker: A, B and C, then either D0, E and F for IBC settings or D, D1
      // and D2 otherwise.
      get
      {
        System.Collections.Generic.List<StringPickerNode> list = new System.Collections.Generic.List<StringPickerNode>();
        list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.A), IBC.SeismicDesignCategory.A));
        list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.B), IBC.SeismicDesignCategory.B));
        list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.C), IBC.SeismicDesignCategory.C));

        if(ContainedPropertiesIBC.IsIBCSettings)
        {
          list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.D0), IBC.SeismicDesignCategory.D0));
          list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.E), IBC.SeismicDesignCategory.E));
          list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.F), IBC.SeismicDesignCategory.F));
        }
        else
        {
          list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.D), IBC.SeismicDesignCategory.D));
          list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.D1), IBC.SeismicDesignCategory.D1));
          list.Add(new StringPickerNode(LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(IBC.SeismicDesignCategory.D2), IBC.SeismicDesignCategory.D2));
        }

        // The selected index is chosen by position only, pairing D with D0, D1 with E and D2 with
        // F. Both lists must keep this order. Example: a stored D2 gives cur 5, the sixth entry. A
        // category outside the switch leaves cur at -1.
        int cur = -1;

        switch(ContainedPropertiesIBC.SeismicCategory)
        {
          case IBC.SeismicDesignCategory.A: { cur = 0; break; }
          case IBC.SeismicDesignCategory.B: { cur = 1; break; }
          case IBC.SeismicDesignCategory.C: { cur = 2; break; }
          case IBC.SeismicDesignCategory.D:
          case IBC.SeismicDesignCategory.D0: { cur = 3; break; }
          case IBC.SeismicDesignCategory.D1:
          case IBC.SeismicDesignCategory.E: { cur = 4; break; }
          case IBC.SeismicDesignCategory.D2:
          case IBC.SeismicDesignCategory.F: { cur = 5; break; }
        }

        return new StringPicker(list, cur);
      }
      set
      {
        // The chosen entry must be a StringPickerNode; its data holds the enum value given when
        // the list was built.
        ContainedPropertiesIBC.SeismicCategory = (IBC.SeismicDesignCategory)(value.CurrentData as StringPickerNode).data;
      }
    }

    [DynamicBrowsable("BrowsableSoilClassification")]
    [CategorySortHint(BuildingCodeStrings.Property_Seismic_Category, (ushort)80)]
    [LocDisplayName(BuildingCodeStrings.Property_Seismic_SoilClassification)]
    [LocDescription(BuildingCodeStrings.Property_Seismic_SoilClassificationDesc)]
    [SortHint((UInt16)20)]
    public EnumPicker DisplaySoilClassification
    {
      // Shown under BrowsableSoilClassification; the picker is built from the current SeismicSoil
      // value.
      get
      {
        return new EnumPicker(ContainedPropertiesIBC.SeismicSoil);
      }
      set
      {
        // CurrentData is cast straight back to SoilClassification.
        ContainedPropertiesIBC.SeismicSoil = (SoilClassification)(value.CurrentData);
      }
    }
    #endregion

    #region LDF
    /// <summary>
    /// Each LDF editor reads the WoodDry factor of one duration option set, cast to float, bounds
    /// it with the constants above to three decimals, and writes the edited value back.
    /// </summary>
    [SortHint((UInt16)1)]
    [DynamicBrowsable("ShowLegacyLDFSection")]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsLdfDeadDisplayName)]
    [CategorySortHint(BuildingCodeStrings.LoadDurationFactors_CategoryName, (ushort)85)]
    [DynamicDescription("LegacyLDFDeadDescription")]
    public DecimalQuantity LDFDead
    {
      get { return new DecimalQuantity((float)ContainedPropertiesIBC.LoadingOptions.DeadOnlyDOL.WoodDry, LDFDeadMin, LDFDeadMax, decimalPlaces); }
      set { ContainedPropertiesIBC.LoadingOptions.DeadOnlyDOL.WoodDry = value.Value; }
    }

    [SortHint((UInt16)2)]
    [DynamicBrowsable("ShowLegacyLDFSection")]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsLdfLiveFloorDisplayName)]
    [CategorySortHint(BuildingCodeStrings.LoadDurationFactors_CategoryName, (ushort)85)]
    [DynamicDescription("LegacyLDFFloorLiveDescription")]
    public DecimalQuantity LDFLive
    {
      get { return new DecimalQuantity((float)ContainedPropertiesIBC.LoadingOptions.FloorDOL.WoodDry, LDFLiveMin, LDFLiveMax, decimalPlaces); }
      set { ContainedPropertiesIBC.LoadingOptions.FloorDOL.WoodDry = value.Value; }
    }

    [SortHint((UInt16)3)]
    [DynamicBrowsable("ShowLegacyLDFSection")]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsLdfLiveRoofDisplayName)]
    [CategorySortHint(BuildingCodeStrings.LoadDurationFactors_CategoryName, (ushort)85)]
    [DynamicDescription("LegacyLDFRoofLiveDescription")]
    public DecimalQuantity LDFRoofLive
    {
      // Roof live maps to the ConstrDOL option set and uses the legacy upper bound of 1.33.
      get { return new DecimalQuantity((float)ContainedPropertiesIBC.LoadingOptions.ConstrDOL.WoodDry, LDFRoofLiveMin, LDFRoofLiveMaxLegacy, decimalPlaces); }
      set { ContainedPropertiesIBC.LoadingOptions.ConstrDOL.WoodDry = value.Value; }
    }

    [SortHint((UInt16)4)]
    [DynamicBrowsable("ShowLegacyLDFSection")]
    [LocDisplayName(BuildingCodeStrings.LoadDurationFactor_SnowSection_SnowLDF)]
    [CategorySortHint(BuildingCodeStrings.LoadDurationFactors_CategoryName, (ushort)85)]
    [DynamicDescription("LegacyLDFSnowDescription")]
    public DecimalQuantity LDFSnow
    {
      // SnowDOL is also what ResetComposites hands to the ASCE job settings display.
      get { return new DecimalQuantity((float)ContainedPropertiesIBC.LoadingOptions.SnowDOL.WoodDry, LDFSnowMin, LDFSnowMax, decimalPlaces); }
      set { ContainedPropertiesIBC.LoadingOptions.SnowDOL.WoodDry = value.Value; }
    }

    [SortHint((UInt16)5)]
    [DynamicBrowsable("ShowLegacyLDFSection")]
    [LocDisplayName(BuildingCodeStrings.BuildingCodeSettingsLdfWindDisplayName)]
    [CategorySortHint(BuildingCodeStrings.LoadDurationFactors_CategoryName, (ushort)85)]
    [DynamicDescription("LegacyLDFWindDescription")]
    public DecimalQuantity LDFWind
    {
      // Wind maps to WindDOL and is bounded 1 to 1.6.
      get { return new DecimalQuantity((float)ContainedPropertiesIBC.LoadingOptions.WindDOL.WoodDry, LDFWindMin, LDFWindMax, decimalPlaces); }
      set { ContainedPropertiesIBC.LoadingOptions.WindDOL.WoodDry = value.Value; }
    }

    [SortHint((UInt16)6)]
    [DynamicBrowsable("ShowLegacyLDFSection")]
    [LocDisplayName(BuildingCodeStrings.LoadDurationFactor_Seismic)]
    [CategorySortHint(BuildingCodeStrings.LoadDurationFactors_CategoryName, (ushort)85)]
    [DynamicDescription("LegacyLDFSeismicDescription")]
    public DecimalQuantity LDFSeismic
    {
      // Seismic maps to SeismicDOL and is bounded 1 to 1.6.
      get { return new DecimalQuantity((float)ContainedPropertiesIBC.LoadingOptions.SeismicDOL.WoodDry, LDFSeismicMin, LDFSeismicMax, decimalPlaces); }
      set { ContainedPropertiesIBC.LoadingOptions.SeismicDOL.WoodDry = value.Value; }
    }
    #endregion
    #endregion
  }
}
