/*
 * Presents a mechanical zone's settings in a property grid by wrapping one
 * SchemedMechZoneProperties instance and exposing its fields as unit-aware Distance, AreaLoad,
 * ConcentratedLoad, YesNo and EnumPicker values. Each getter builds a fresh wrapper around the
 * stored value with fixed lower and upper bounds, and each setter copies the wrapper's Value back
 * into the contained object. Visibility is decided at run time: DynamicBrowsable attributes name
 * the private bool properties below, which combine the current application configuration with
 * values already entered. RefreshProperties.All makes the grid re-query after an edit, so
 * dependent fields appear or vanish at once. The class also reports a fixed settings Guid and
 * stores a library settings accessor.
 */
using System;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.ModeledTruss;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
  /// <summary>
  /// Ties the whole class to the NorthAmerica configuration; the same configuration is checked
  /// again per property through IsNorthAmerica.
  /// </summary>
  [DynamicBrowsableConfig(LormeNix.Settings.Configuration.NorthAmerica)]
  public class DisplaySchemedMechZoneProperties : DisplayPropertiesBase, IJobSettings, IModelInstantiatedSettings
  {
    /// <summary>
    /// The single backing model that every Display property reads from and writes to; replacing it
    /// through ContainedProperties redirects all later edits.
    /// </summary>
    private SchemedMechZoneProperties properties;
    /// <summary>
    /// Only stored and returned by LibrarySettingsAccessor; nothing in this class reads it
    /// otherwise.
    /// </summary>
    private ILibrarySettingsAccessor librarySettingsAccessor;

    /// <summary>
    /// Starts from a new model built by its parameterless constructor, so the grid shows whatever
    /// defaults that constructor sets.
    /// </summary>
    public DisplaySchemedMechZoneProperties()
    {
      this.properties = new SchemedMechZoneProperties();
    }

    /// <summary>
    /// Passes props to a new SchemedMechZoneProperties instead of keeping props itself, so edits
    /// made here land on the new instance rather than on the caller's object.
    /// </summary>
    public DisplaySchemedMechZoneProperties(SchemedMechZoneProperties props)
    {
      this.properties = new SchemedMechZoneProperties(props);
    }

    /// <summary>
    /// Builds the model from the narrower IMechZoneBasics interface, letting any object that
    /// implements it seed the grid.
    /// </summary>
    public DisplaySchemedMechZoneProperties(IMechZoneBasics props)
    {
      this.properties = new SchemedMechZoneProperties(props);
    }

    /// <summary>
    /// Hidden from the grid; the setter stores the given reference as is, so later edits go
    /// straight into that object.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public SchemedMechZoneProperties ContainedProperties
    {
      get { return this.properties; }
      set { this.properties = value; }
    }

    /// <summary>
    /// Re-evaluated on every access rather than cached, so a configuration change is picked up on
    /// the next grid refresh; each Show and Is condition below includes it.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    private bool IsNorthAmerica
    {
      get { return ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NorthAmerica); }
    }

    /// <summary>
    /// True only in the NorthAmerica configuration when a stacked BC type other than No_StackedBC
    /// is chosen; it gates DisplayStackedBCLength.
    /// </summary>
    private bool ShowBCLength
    {
      get { return IsNorthAmerica && ContainedProperties.StackedBCType != MechZoneStackedBCType.No_StackedBC && ContainedProperties.StackedBCType != MechZoneStackedBCType.No_StackedBC; }
    }
    
    /// <summary>
    /// Lower bound shared by the live and dead load fields, so zero load is accepted.
    /// </summary>
    private float AreaLoadMin { get { return 0; } }
    /// <summary>
    /// Upper bound of 500 lb/ft² converted into internal units on each call, so it follows whatever
    /// internal unit UnitsFactory uses.
    /// </summary>
    private float AreaLoadMax { get { return UnitsFactory.DefaultInstance.AreaLoadToInternal( 500, Units.PressureUnits.lb_ft2 ); } }

    /// <summary>
    /// Gates the AC user load and user width fields, which only make sense when the AC load is
    /// entered by hand.
    /// </summary>
    private bool IsACUserDefined
    {
      get { return IsNorthAmerica && ContainedProperties.ACLoadingType == MechZoneACLoadType.UserDefined; }
    }

    /// <summary>
    /// Any AC loading type except None reveals the AC centre line field.
    /// </summary>
    private bool ShowACFields
    {
      get { return IsNorthAmerica && ContainedProperties.ACLoadingType != MechZoneACLoadType.None; }
    }

    /// <summary>
    /// The butt cut is hidden both when the collar tie option is TieOn and when webs are
    /// maintained, so setting MaintainWebs to yes hides both collar tie fields together.
    /// </summary>
    private bool ShowCollarTieButtCut
    {
      get { return IsNorthAmerica && ContainedProperties.CollarTieOption != MechZoneCollarTieOption.TieOn && !ContainedProperties.MaintainWebs; }
    }

    /// <summary>
    /// Maintaining webs hides the collar tie choice entirely.
    /// </summary>
    private bool ShowCollarTieOption
    {
      get { return IsNorthAmerica && !ContainedProperties.MaintainWebs; }
    }
    
    /// <summary>
    /// RefreshProperties.All makes the grid re-read every property after this value changes, which
    /// keeps the dependent Show conditions current.
    /// </summary>
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [CategorySortHint(Strings.ID.ZoneDimensions, 10)]
    [SortHint(15)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.Width)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_Width_Desc)]
    [DynamicBrowsable("IsNorthAmerica")]
    public Distance DisplayWidth
    {
      get
      {
        // The upper limit is given in inches and converted below, like the lower limit.
        const float bigValue = 100f;
        // One inch in internal units is the smallest width offered, so a zero width falls outside
        // the wrapper's range.
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 1, Units.LengthUnits.Inches );
        // Example: the range passed is 1 in to 100 in, both converted with DistanceToInternal,
        // around the stored Width.
        return new Distance(ContainedProperties.Width, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        // Stores value.Value directly; no range check is made here, so any limits depend on the
        // Distance wrapper.
        this.ContainedProperties.Width = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [CategorySortHint(Strings.ID.ZoneDimensions, 10)]
    [SortHint(20)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OverallLength)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_OverallLength_Desc)]
    [DynamicBrowsable("IsNorthAmerica")]
    public Distance DisplayLength
    {
      get
      {
        const float bigValue = 100f;
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 1, Units.LengthUnits.Inches );
        // Same 1 in to 100 in range as the width, applied to the overall Length.
        return new Distance(ContainedProperties.Length, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        this.ContainedProperties.Length = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.ZoneDimensions, 10 )]
    [SortHint(22)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.Height)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_Height_Desc)]
    [DynamicBrowsable("IsNorthAmerica")]
    public Distance DisplayHeight
    {
      get
      {
        const float bigValue = 100f;
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 1, Units.LengthUnits.Inches );
        // Same 1 in to 100 in range, applied to Height.
        return new Distance(ContainedProperties.Height, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        this.ContainedProperties.Height = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [CategorySortHint(Strings.ID.ZoneDimensions, 10)]
    [SortHint(23)]
    [DynamicBrowsable("IsNorthAmerica")]
    public Distance DisplayThresholdHeight
    {
      get
      {
        const float bigValue = 100f;
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 1, Units.LengthUnits.Inches );
        // The lower threshold height uses the same 1 in to 100 in range as the other dimensions.
        return new Distance(ContainedProperties.LowerThresholdHeight, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        this.ContainedProperties.LowerThresholdHeight = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [CategorySortHint(Strings.ID.ZoneDimensions, 10)]
    [SortHint(24)]
    [DynamicBrowsable("IsNorthAmerica")]
    public Distance DisplayThresholdOffset
    {
      get
      {
        const float bigValue = 100f;
        // The lower bound here is 0 in rather than 1 in, so a zero threshold offset falls inside
        // the range passed.
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 0, Units.LengthUnits.Inches );
        return new Distance(ContainedProperties.LowerThresholdOffset, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        this.ContainedProperties.LowerThresholdOffset = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.ZoneOptions, 20 )]
    [SortHint(25)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.MaintainWebs)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_MaintainWebs_Desc)]
    [DynamicBrowsable("IsNorthAmerica")]
    public YesNo DisplayMaintainWebs
    {
      // Wraps the bool in YesNo so the grid offers a yes/no choice; the setter unwraps it through
      // value.Value.
      get { return new YesNo( ContainedProperties.MaintainWebs ); }
      // Changing this flips ShowCollarTieOption and ShowCollarTieButtCut, and the refresh
      // attribute then re-queries both fields.
      set { this.ContainedProperties.MaintainWebs = value.Value; }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.ZoneOptions, 20 )]
    [SortHint(30)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.CollarTieOption)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_CollarTieOption_Desc)]
    [DynamicBrowsable("ShowCollarTieOption")]
    public EnumPicker DisplayCollarTieOption
    {
      get { return new EnumPicker( ContainedProperties.CollarTieOption ); }
      // The value is cast to StringPicker and its CurrentData unboxed to MechZoneCollarTieOption;
      // a different runtime type throws InvalidCastException.
      set { this.ContainedProperties.CollarTieOption = (MechZoneCollarTieOption)((StringPicker)value).CurrentData; }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.ZoneOptions, 20 )]
    [SortHint(35)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.CollarTieButtCut)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_CollarTieButtCut_Desc)]
    [DynamicBrowsable("ShowCollarTieButtCut")]
    public Distance DisplayCollarTieButtCut
    {
      get
      {
        // The butt cut range is narrower than the other distances: 0 in to 6 in.
        const float bigValue = 6f;
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 0, Units.LengthUnits.Inches );
        return new Distance(ContainedProperties.CollarTieButtCutt, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        // The contained member is spelled CollarTieButtCutt, and the assignment must use that
        // exact name.
        this.ContainedProperties.CollarTieButtCutt = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.ZoneOptions, 20 )]
    [SortHint(40)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.Uninhabitable)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_Uninhabitable_Desc)]
    [DynamicBrowsable("IsNorthAmerica")]
    public YesNo DisplayUninhabitable
    {
      // Same YesNo wrapping as MaintainWebs, bound to UnInhabitable.
      get { return new YesNo( ContainedProperties.UnInhabitable ); }
      set { this.ContainedProperties.UnInhabitable = value.Value; }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.StackedBCOptions, 30 )]
    [SortHint(45)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BitType)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_StackedBC_Desc)]
    [DynamicBrowsable("IsNorthAmerica")]
    public EnumPicker DisplayStackedBCType
    {
      get { return new EnumPicker( ContainedProperties.StackedBCType ); }
      // Choosing No_StackedBC here makes ShowBCLength false, and the refresh hides the BC length
      // field.
      set { this.ContainedProperties.StackedBCType = (MechZoneStackedBCType)((StringPicker)value).CurrentData; }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.StackedBCOptions, 30 )]
    [SortHint(50)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BCLength)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_StackedBCLength_Desc)]
    [DynamicBrowsable("ShowBCLength")]
    public Distance DisplayStackedBCLength
    {
      get
      {
        const float bigValue = 100f;
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 1, Units.LengthUnits.Inches );
        // Stacked BC length uses the same 1 in to 100 in range as the zone dimensions.
        return new Distance(ContainedProperties.StackedBCLength, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        this.ContainedProperties.StackedBCLength = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.Loading, 40 )]
    [SortHint(55)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.LiveLoad)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.LiveLoadCapitalized)]
    [DynamicBrowsable("IsNorthAmerica")]
    public AreaLoad DisplayLiveLoad
    {
      // Uses the shared bounds, so live load runs from 0 to 500 lb/ft² in internal units.
      get { return new AreaLoad(ContainedProperties.FloorLiveLoad, AreaLoadMin, AreaLoadMax); }
      set { ContainedProperties.FloorLiveLoad = value.Value; }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.Loading, 40 )]
    [SortHint(60)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DeadLoad)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DeadLoadCapitalized)]
    [DynamicBrowsable("IsNorthAmerica")]
    public AreaLoad DisplayDeadLoad
    {
      // Same 0 to 500 lb/ft² bounds as the live load.
      get { return new AreaLoad(ContainedProperties.FloorDeadLoad, AreaLoadMin, AreaLoadMax); }
      set { ContainedProperties.FloorDeadLoad = value.Value; }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.Loading, 40 )]
    [SortHint(65)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.ACUnitLoad)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_AC_LoadingType_Desc)]
    [DynamicBrowsable("IsNorthAmerica")]
    public EnumPicker DisplayACLoadingType
    {
      get { return new EnumPicker( ContainedProperties.ACLoadingType ); }
      // Drives both ShowACFields and IsACUserDefined: None hides all the AC fields, UserDefined
      // also shows user load and width.
      set { this.ContainedProperties.ACLoadingType = (MechZoneACLoadType)((StringPicker)value).CurrentData; }
    }

    /// <summary>
    /// Has neither DynamicBrowsable nor RefreshProperties, so its visibility is not tied to any
    /// private condition above, and editing it does not by itself force a re-query.
    /// </summary>
    [CategorySortHint( Strings.ID.Loading, 40 )]
    [SortHint(67)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.AC_AppliedLocation)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_AC_AppliedLocation_Desc)]
    public EnumPicker DisplayACAppliedLocation
    {
      get { return new EnumPicker( ContainedProperties.AC_AppliedLocation ); }
      set { this.ContainedProperties.AC_AppliedLocation = (MechZoneACAppliedLocation)((StringPicker)value).CurrentData; }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.Loading, 40 )]
    [SortHint(70)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.ACCenterLine)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.ACCenterLineColon)]
    [DynamicBrowsable("ShowACFields")]
    public Distance DisplayACCenterLine
    {
      get
      {
        const float bigValue = 100f;
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 1, Units.LengthUnits.Inches );
        // The centre line location uses the 1 in to 100 in range.
        return new Distance(ContainedProperties.AC_CenterlineLocation, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        this.ContainedProperties.AC_CenterlineLocation = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.Loading, 40 )]
    [SortHint(75)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.ACUserLoad)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_AC_UserLoad_Desc)]
    [DynamicBrowsable("IsACUserDefined")]
    public ConcentratedLoad DisplayACUserLoad
    {
      get
      {
        // The force upper limit is given in pounds: the range runs from 0 lb to 9999 lb, both
        // converted with ForceToInternal.
        const float bigValue = 9999f;
        float smallValue = UnitsFactory.DefaultInstance.ForceToInternal( 0, Units.ForceUnits.lb );
        return new ConcentratedLoad(ContainedProperties.AC_UserLoad, smallValue, UnitsFactory.DefaultInstance.ForceToInternal( bigValue, Units.ForceUnits.lb ));
      }
      set
      {
        // As with the distances, the raw value is stored with no range check in this setter.
        this.ContainedProperties.AC_UserLoad = value.Value;
      }
    }

    [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
    [CategorySortHint( Strings.ID.Loading, 40 )]
    [SortHint(80)]
    [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.ACUserWidth)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.Truss_DisplayMechZoneProps_AC_UserWidth_Desc)]
    [DynamicBrowsable("IsACUserDefined")]
    public Distance DisplayACUserWidth
    {
      get
      {
        const float bigValue = 100f;
        float smallValue = UnitsFactory.DefaultInstance.DistanceToInternal( 1, Units.LengthUnits.Inches );
        // User width uses the same 1 in to 100 in range as the other distances.
        return new Distance(ContainedProperties.AC_UserWidth, smallValue, UnitsFactory.DefaultInstance.DistanceToInternal( bigValue, Units.LengthUnits.Inches ));
      }
      set
      {
        this.ContainedProperties.AC_UserWidth = value.Value;
      }
    }

    #region IDisplayProperties Methods
    /// <summary>
    /// Returns the type name, so every instance shows the same localized label rather than a
    /// per-zone name.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName { get { return DisplayPropertyTypeName; } }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName { get { return Strings.Text(Strings.ID.SchemedMechanicalZoneLabel); } }

    [System.ComponentModel.Browsable(false)]
    public override SettingCategory SettingDefaultCategory { get { return DefaultSettingCategories.Roof_Truss; } }

    /// <summary>
    /// Hands out the contained model itself, so changes made by the caller show up in this grid.
    /// </summary>
    public override PropertiesBase GetBaseProperties()
    {
      return this.ContainedProperties;
    }

    public override System.Drawing.Image GetDisplayImage()
    {
      // Loads the icon through a fixed resource key; renaming that resource would break this
      // lookup.
      return ImageArchiveCustom.GetCommonImage( "truss.inputMechZone.ico" );
    }

    #endregion

    #region IJobSettings Methods
    /// <summary>
    /// Parses the same constant string on every call, so every instance and every call yields equal
    /// Guid values.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public Guid SettingsID { get { return new Guid("45697D1E-945E-48CB-B721-E8093E25A302"); } }
    #endregion

    #region IModelInstantiatedSettings Methods
    /// <summary>
    /// Just stores and returns the accessor; no other member of this class uses it.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public ILibrarySettingsAccessor LibrarySettingsAccessor
    {
      set { this.librarySettingsAccessor = value; }
      get { return this.librarySettingsAccessor; }
    }
    #endregion
  }
}
