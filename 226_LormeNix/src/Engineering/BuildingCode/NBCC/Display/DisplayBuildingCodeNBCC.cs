/*
 * Presents NBCC building-code settings as properties for a PropertyGrid-style editor, reading from
 * and writing to a wrapped BuildingCodePropertiesNBCC instance. Each visible property wraps a
 * stored value in a picker or AreaLoad on every get, and unwraps the edited value on set. AreaLoad
 * bounds come from Ranges, which is looked up again from the current loading standard type on each
 * access. Floor loads and long-term flags go through the loading-standard object via the mapping
 * helpers, while roof and attic loads read and write the contained properties directly. Province
 * and Location are linked: the location list depends on the stored province.
 */
using System;
using System.Linq;
using System.ComponentModel;

using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Attributes;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Geometry.Objects;

namespace LormeNix.Engineering.BuildingCode.NBCC.Display {
  /// <summary>
  /// Attributes on each member control the grid: Browsable(false) hides internal members,
  /// CategorySortHint sets the category and its order, and SortHint sets the order within a
  /// category.
  /// </summary>
  [Serializable]
  public class DisplayBuildingCodeNBCC : DisplayBuildingCodeProperties {
    /// <summary>
    /// The instance passed here becomes base.ContainedProperties, and ContainedPropertiesNBCC later
    /// casts it back to the NBCC type.
    /// </summary>
    public DisplayBuildingCodeNBCC(BuildingCodePropertiesNBCC props) : base(props) { }
    /// <summary>
    /// Clears the list before adding, so calling this more than once leaves exactly the same two
    /// composites instead of adding duplicates.
    /// </summary>
    protected override void ResetComposites() {
      this.CompositeProperties.Clear();
      // The loading-standard object builds its own display wrapper, so the grid shows its
      // properties as a nested composite.
      CompositeProperties.Add(this.ContainedProperties.LoadingStandardProperties.CreateDisplayProperties());
      // The bearing-plate stress display gets both the NBCC stress settings and the code value
      // from the shared contained properties.
      CompositeProperties.Add(new BearingPlateStressDisplayProperties(this.ContainedPropertiesNBCC.BearingPlateStress, base.ContainedProperties.Code));
    }

    /// <summary>
    /// Keeps the base description text and appends one space and the localized NBCC deflection
    /// reference.
    /// </summary>
    [Browsable(false)]
    public override string DeflectionRatioDescription { get { return base.DeflectionRatioDescription + " " + Strings.Text(BuildingCodeStrings.Description_Refer_To_NBCC_Deflection); } }
    [Browsable(false)]
    public override string CantileverDeflectionRatioDescription { get { return base.CantileverDeflectionRatioDescription + " " + Strings.Text(BuildingCodeStrings.Description_Refer_To_NBCC_Deflection); } }
    /// <summary>
    /// Typed view of the base properties. The cast holds only while base.ContainedProperties is a
    /// BuildingCodePropertiesNBCC; any other type throws InvalidCastException.
    /// </summary>
    private BuildingCodePropertiesNBCC ContainedPropertiesNBCC { get { return (BuildingCodePropertiesNBCC)base.ContainedProperties; } }
    /// <summary>
    /// True when the contained properties report no defined location.
    /// </summary>
    [Browsable(false)]
    public bool IsOtherLocationSelected { get { return !this.ContainedPropertiesNBCC.IsLocationDefined; } }
    /// <summary>
    /// Nothing is cached here, so a change to LoadingStandardType changes the min and max bounds
    /// given to every AreaLoad on its next get.
    /// </summary>
    [Browsable(false)]
    public override BuildingCodeSettingRanges Ranges { get { return BuildingCodeSettingRangesNBCC.GetNBCCRanges(this.ContainedProperties.LoadingStandardType); } }
    /// <summary>
    /// Returns the same wrapped properties object that the other members read and write.
    /// </summary>
    [Browsable(false)]
    public override PropertiesBase GetBaseProperties() {
      return base.ContainedProperties;
    }
    /// <summary>
    /// The display name and the type name both return the contained properties' Name.
    /// </summary>
    [Browsable(false)]
    public override string DisplayPropertyName { get { return base.ContainedProperties.Name; } }

    [Browsable(false)]
    public override string DisplayPropertyTypeName { get { return base.ContainedProperties.Name; } }
    /// <summary>
    /// These fixed overrides mark the display as Canadian and enable the continuous-span CVC and
    /// vibration-limit options for the base class.
    /// </summary>
    [Browsable(false)]
    public override bool IsCanadaBuildingCode { get { return true; } }
    [Browsable(false)]
    public override bool BrowsableContinuousSpanCVCCalculation { get { return true; } }
    [Browsable(false)]
    public override bool BrowsableMaximumVibrationLimit { get { return true; } }

    #region Location Data Providers
    /// <summary>
    /// RefreshProperties.All makes the grid re-read every property after an edit. This is needed so
    /// the Location list is rebuilt for a newly chosen province.
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Province)]
    [LocDescription(BuildingCodeStrings.Description_Province_NBCC)]
    [CategorySortHint(BuildingCodeStrings.Property_Specified_Snow_Load, (ushort)1)]
    [SortHint(10)]
    [RefreshProperties(RefreshProperties.All)]
    public StringPicker Province {
      get {
        // Builds a new picker on each get from the provider's province names, with the stored
        // province as the current choice.
        return new StringPicker(this.ContainedPropertiesNBCC.LocationDataProvider.GetProvinceNames().ToList(), this.ContainedPropertiesNBCC.Province);
      }
      set {
        // Stores only the chosen string. The value is cast from CurrentData, so it must be a
        // string or null.
        this.ContainedPropertiesNBCC.Province = (string)value.CurrentData;
      }
    }
    /// <summary>
    /// Shares the snow-load category hint with Province and sorts right after it (11 after 10).
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.Property_Location)]
    [LocDescription(BuildingCodeStrings.Description_Location_NBCC)]
    [CategorySortHint(BuildingCodeStrings.Property_Specified_Snow_Load, (ushort)1)]
    [SortHint(11)]
    [RefreshProperties(RefreshProperties.All)]
    public StringPicker Location {
      get {
        // Location names are filtered by the stored Province. For example, after Province is set,
        // the refresh re-runs this getter and the list shows only that province's locations.
        return new StringPicker(this.ContainedPropertiesNBCC.LocationDataProvider.GetLocationNames(this.ContainedPropertiesNBCC.Province).ToList()
            , this.ContainedPropertiesNBCC.Location);
      }
      set {
        this.ContainedPropertiesNBCC.Location = (string)value.CurrentData;
      }
    }
    #endregion

    #region Floor
    #region Visible
    [LocDisplayName(BuildingCodeStrings.Property_Floor_Live_Load)]
    [LocDescription(BuildingCodeStrings.Description_Floor_Live_Load_NBC)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, 3)]
    [SortHint(1)]
    public AreaLoad FloorTopLiveLoad {
      get {
        // The mapping helper reads FloorTopChordLiveLoad from the loading standard as
        // LoadingStandardPropertiesNBCC, with float.NaN passed as the fallback value. The result
        // is bounded by the floor live-load range.
        return new AreaLoad(BuildingCodeSettingsUtilsNA.MappingHelperGet<float, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d) => d.FloorTopChordLiveLoad, float.NaN), Ranges.FloorLiveLoadMin, Ranges.FloorLiveLoadMax);
      }
      set {
        // Writes the edited float back through the matching helper, so floor values live on the
        // loading-standard object and not on the contained properties.
        BuildingCodeSettingsUtilsNA.MappingHelperSet<float, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d, v) => d.FloorTopChordLiveLoad = v, value.Value);
      }
    }
    [LocDisplayName(BuildingCodeStrings.Property_Floor_Dead_Load)]
    [LocDescription(BuildingCodeStrings.Description_Floor_Dead_Load_NBC)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, 3)]
    [SortHint(3)]
    public AreaLoad FloorTopChordDeadLoad {
      get {
        return new AreaLoad(BuildingCodeSettingsUtilsNA.MappingHelperGet<float, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d) => d.FloorTopChordDeadLoad, float.NaN), Ranges.FloorTopChordDeadLoadMin, Ranges.FloorTopChordDeadLoadMax);
      }
      set {
        BuildingCodeSettingsUtilsNA.MappingHelperSet<float, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d, v) => d.FloorTopChordDeadLoad = v, value.Value);
      }
    }
    [LocDisplayName(BuildingCodeStrings.Property_Floor_Bottom_Chord_Dead_Load)]
    [LocDescription(BuildingCodeStrings.Description_Floor_Bottom_Chord_Dead_Load_NBC)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, 3)]
    [SortHint(4)]
    public AreaLoad FloorBottomChordDeadLoad {
      get {
        return new AreaLoad(BuildingCodeSettingsUtilsNA.MappingHelperGet<float, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d) => d.FloorBottomChordDeadLoad, float.NaN), Ranges.FloorBottomChordDeadLoadMin, Ranges.FloorBottomChordDeadLoadMax);
      }
      set {
        BuildingCodeSettingsUtilsNA.MappingHelperSet<float, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d, v) => d.FloorBottomChordDeadLoad = v, value.Value);
      }
    }
    [LocDisplayName(BuildingCodeStrings.Property_FloorLive_LongTermLoad_NBC)]
    [LocDescription(BuildingCodeStrings.Description_FloorLive_LongTermLoad_NBC)]
    [CategorySortHint(BuildingCodeStrings.Category_Floor, 3)]
    [SortHint(5)]
    public YesNo ConsiderFloorLiveALongTermLoad {
      get {
        // The helper builds a YesNo from ConsiderFloorLiveLongTerm, with YesNo(false) as the
        // fallback, and the result is wrapped in another new YesNo.
        return new YesNo(BuildingCodeSettingsUtilsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d) => new YesNo(d.ConsiderFloorLiveLongTerm), new YesNo(false)));
      }
      set {
        // The setter goes through the bool overload of the helper and passes value.Value, while
        // the getter uses the YesNo overload.
        BuildingCodeSettingsUtilsNA.MappingHelperSet<bool, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d, v) => d.ConsiderFloorLiveLongTerm = v, value.Value);
      }
    }
    #endregion
    #endregion
    #region Roof
    #region Visible
    [LocDisplayName(BuildingCodeStrings.Property_Roof_Top_Chord_Dead_Load)]
    [LocDescription(BuildingCodeStrings.Description_Roof_Top_Chord_Dead_Load_NBCC)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, 4)]
    [SortHint(1)]
    public AreaLoad RoofTopChordDeadLoad {
      // Roof loads bypass the mapping helper and read straight from the contained properties,
      // clamped by the roof ranges from Ranges.
      get { return new AreaLoad(base.ContainedProperties.RoofTopChordDeadLoad, Ranges.RoofTopChordDeadLoadMin, Ranges.RoofTopChordDeadLoadMax); }
      set { base.ContainedProperties.RoofTopChordDeadLoad = value.Value; }
    }
    [LocDisplayName(BuildingCodeStrings.Property_Roof_Bottom_Chord_Live_Load)]
    [LocDescription(BuildingCodeStrings.Description_Roof_Bottom_Chord_Live_Load_NBCC)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, 4)]
    [SortHint(2)]
    public AreaLoad BottomChordLiveLoad {
      // The bottom-chord live load sorts between the roof top-chord dead load and the roof
      // bottom-chord dead load.
      get { return new AreaLoad(base.ContainedProperties.RoofBottomChordLiveLoad, Ranges.RoofBottomChordLiveLoadMin, Ranges.RoofBottomChordLiveLoadMax); }
      set { base.ContainedProperties.RoofBottomChordLiveLoad = value.Value; }
    }
    [LocDisplayName(BuildingCodeStrings.Property_Roof_Bottom_Chord_Dead_Load)]
    [LocDescription(BuildingCodeStrings.Description_Roof_Bottom_Chord_Dead_Load_NBCC)]
    [CategorySortHint(BuildingCodeStrings.Category_Roof, 4)]
    [SortHint(3)]
    public AreaLoad RoofBottomChordDeadLoad {
      get { return new AreaLoad(base.ContainedProperties.RoofBottomChordDeadLoad, Ranges.RoofBottomChordDeadLoadMin, Ranges.RoofBottomChordDeadLoadMax); }
      set { base.ContainedProperties.RoofBottomChordDeadLoad = value.Value; }
    }
    #endregion
    #endregion
    #region Attic
    #region Visible
    [SortHint(1)]
    [LocDisplayName(BuildingCodeStrings.Property_Attic_Floor_Live_Loading)]
    [LocDescription(BuildingCodeStrings.Description_Attic_Floor_Live_Loading)]
    [CategorySortHint(BuildingCodeStrings.Category_Attic, 5)]
    public AreaLoad AtticFloorLiveLoad {
      // Attic loads follow the same direct pattern as roof loads and use the attic ranges for
      // their bounds.
      get { return new AreaLoad(base.ContainedProperties.AtticFloorLiveLoad, Ranges.AtticFloorLiveLoadMin, Ranges.AtticFloorLiveLoadMax); }
      set { base.ContainedProperties.AtticFloorLiveLoad = value.Value; }
    }
    [SortHint(2)]
    [LocDisplayName(BuildingCodeStrings.Property_Attic_Floor_Dead_Loading)]
    [LocDescription(BuildingCodeStrings.Description_Attic_Floor_Dead_Loading)]
    [CategorySortHint(BuildingCodeStrings.Category_Attic, 5)]
    public AreaLoad AtticFloorDeadLoad {
      get { return new AreaLoad(base.ContainedProperties.AtticFloorDeadLoad, Ranges.AtticFloorDeadLoadMin, Ranges.AtticFloorDeadLoadMax); }
      set { base.ContainedProperties.AtticFloorDeadLoad = value.Value; }
    }
    [SortHint(3)]
    [LocDisplayName(BuildingCodeStrings.Property_Attic_Ceiling_Dead_Loading)]
    [LocDescription(BuildingCodeStrings.Description_Attic_Ceiling_Dead_Loading)]
    [CategorySortHint(BuildingCodeStrings.Category_Attic, 5)]
    public AreaLoad AtticCeilingDeadLoad {
      get { return new AreaLoad(base.ContainedProperties.AtticCeilingDeadLoad, Ranges.AtticCeilingDeadLoadMin, Ranges.AtticCeilingDeadLoadMax); }
      set { base.ContainedProperties.AtticCeilingDeadLoad = value.Value; }
    }
    [SortHint(4)]
    [LocDisplayName(BuildingCodeStrings.Property_Attic_Wall_Dead_Loading)]
    [LocDescription(BuildingCodeStrings.Description_Attic_Wall_Dead_Loading)]
    [CategorySortHint(BuildingCodeStrings.Category_Attic, 5)]
    public AreaLoad AtticWallDeadLoad {
      get { return new AreaLoad(base.ContainedProperties.AtticWallDeadLoad, Ranges.AtticWallDeadLoadMin, Ranges.AtticWallDeadLoadMax); }
      set { base.ContainedProperties.AtticWallDeadLoad = value.Value; }
    }
    [LocDisplayName(BuildingCodeStrings.Property_AtticFloorLive_LongTermLoad_NBC)]
    [LocDescription(BuildingCodeStrings.Description_AtticFloorLive_LongTermLoad_NBC)]
    [CategorySortHint(BuildingCodeStrings.Category_Attic, 5)]
    [SortHint(5)]
    public YesNo ConsiderAtticFloorLiveALongTermLoad {
      get {
        // Same pattern as the floor long-term flag, but it reads ConsiderAtticFloorLiveLongTerm
        // and sorts last in the attic category.
        return new YesNo(BuildingCodeSettingsUtilsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d) => new YesNo(d.ConsiderAtticFloorLiveLongTerm), new YesNo(false)));
      }
      set {
        // Writes the flag through the bool helper overload with value.Value.
        BuildingCodeSettingsUtilsNA.MappingHelperSet<bool, LoadingStandardPropertiesNBCC>(base.ContainedProperties.LoadingStandardProperties, (d, v) => d.ConsiderAtticFloorLiveLongTerm = v, value.Value);
      }
    }
    #endregion
    #endregion

    #region Options
    #region Visible
    [LocDisplayName(BuildingCodeStrings.m_sFRAMINGDISPLAY)]
    [LocDescription(BuildingCodeStrings.m_sFRAMINGDESC)]
    [SortHint(7)]
    [CategorySortHint(BuildingCodeStrings.m_sOPTIONSNBCC, 120)]
    public EnumPicker RoofCeilingSupportType {
      // Builds a picker from the stored CeilingType on each get.
      get { return new EnumPicker(this.ContainedPropertiesNBCC.RoofCeilingSupportType); }
      // Reads CurrentData from the edited picker and unboxes it through object into CeilingType.
      // The stored object must unbox to CeilingType, or the cast throws.
      set { this.ContainedPropertiesNBCC.RoofCeilingSupportType = (CeilingType)(object)((StringPicker)value).CurrentData; }
    }
    #endregion
    #endregion
  }
}
