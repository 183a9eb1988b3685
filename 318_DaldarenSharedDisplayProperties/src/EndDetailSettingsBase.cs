using System;
using System.Runtime.Serialization;

using Daldaren.Investor;
using Daldaren.Shared;
using Daldaren.Materials;
using Daldaren.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.SuiteHelpers;

using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.TrussBase.Interfaces;
using LormeNix.EntityTypes;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
  /* these are shared by AttachedEndSettings and CutEndSettings */
  [Serializable]
  public abstract class EndDetailSettingsBase : CustomizableDetailSettings, IEndDetailSettings
  {
    #region Fields
    /// <summary> Holds details of the legDown end vertical plies </summary>
    protected EndVerticalPlyCount _legDownEndVerticalPlies;
    /// <summary> Holds details about additional end vertical plies </summary>
    protected AdditionalEndVerticalPlyCount _additionalLegDownEndVerticalPlies;
    /// <summary> Holds details of the additional vertical style </summary>
    protected AdditionalVerticalStyleType _additionalVerticalStyle;
    /// <summary> Holds details of the distance between plies when overlapping </summary>
    protected float _overlapDistance;

    /// <summary> wood or steel end vertical material </summary>
    NonDesignMaterialSelection _endMemberMaterial;
    /// <summary> Stores the actual material. Flagged with [NonSerialized] so it does not persist </summary>
    [NonSerialized]
    ITrussMemberMaterial _selectedEndMemberMaterial;

    /// <summary> A float representing a custom legdown BC (quick property).</summary>
    protected float _legdownBCAdjustment;
    #endregion
    #region Abstract Properties
    /// <summary> Gets whether the instance has a leg down relevant end </summary>
    public abstract bool IsLegDown
    {
      get;
    }
    #endregion
    #region Constructors
    /// <summary> Creates a copy of the instance </summary>
    public override abstract IRoofTrussDetailProperty Copy();

    /// <summary> Constructor </summary>
    protected EndDetailSettingsBase() : base()
    {
      _legDownEndVerticalPlies = EndVerticalPlyCount.One;
      _additionalLegDownEndVerticalPlies = AdditionalEndVerticalPlyCount.One;
      _additionalVerticalStyle = AdditionalVerticalStyleType.Full;
      // Stored in internal distance units, so the default is one inch whatever units the user
      // displays.
      _overlapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, Units.LengthUnits.Inches);

      // Set the default for End vertical material to No Preference.
      _endMemberMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Truss, Facilities.RootOrganization.Id);
      _selectedEndMemberMaterial = null;
      // Readjust to account for top chord thickness
      _legdownBCAdjustment = 0.0f;
    }

    /// <summary> Copy constructor </summary>
    /// <param name="src"> Source instance </param>
    protected EndDetailSettingsBase(EndDetailSettingsBase src)
      : base(src)
    {
      _legDownEndVerticalPlies = src.LegDownEndVerticalPlies;
      _additionalLegDownEndVerticalPlies = src.AdditionalLegDownEndVerticalPlies;
      _additionalVerticalStyle = src.AdditionalVerticalStyle;
      _overlapDistance = src.OverlapDistance;
      // The selection is rebuilt rather than shared so editing the copy's material does not alter
      // the source; a null source material stays null here and is only defaulted when the getter
      // is read.
      _endMemberMaterial = (src.EndMemberMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(src.EndMemberMaterial);
      // The resolved material is shared by reference and is not serialized, so after
      // deserialization it is null until set again.
      _selectedEndMemberMaterial = src.SelectedEndMemberMaterial;
      _legdownBCAdjustment = src.LegDownBCAdjustment;
    }
    #endregion
    #region Simple Properties
    /// <summary> How many end verticals plies should be used if this is a leg down end </summary>
    public virtual EndVerticalPlyCount LegDownEndVerticalPlies
    {
      get
      {
        return this._legDownEndVerticalPlies;
      }
      set
      {
        this._legDownEndVerticalPlies = value;
      }
    }

    /// <summary> How many end verticals plies should be used if this is a leg down end </summary>
    public virtual AdditionalEndVerticalPlyCount AdditionalLegDownEndVerticalPlies
    {
      get
      {
        return this._additionalLegDownEndVerticalPlies;
      }
      set
      {
        this._additionalLegDownEndVerticalPlies = value;
      }
    }

    /// <summary> Setting for additional end vertical plies </summary>
    public AdditionalVerticalStyleType AdditionalVerticalStyle
    {
      get
      {
        return this._additionalVerticalStyle;
      }
      set
      {
        this._additionalVerticalStyle = value;
      }
    }

    /// <summary> Sets the distance between plies when overlapping </summary>
    public float OverlapDistance
    {
      get
      {
        return this._overlapDistance;
      }
      set
      {
        this._overlapDistance = value;
      }
    }

    /// <summary> gets/sets the selected end member material </summary>
    public NonDesignMaterialSelection EndMemberMaterial
    {
      get
      {
        // Lazily restores the No Preference default, so this getter never returns null even after
        // a setter stored null or a deserialized field was empty.
        if (this._endMemberMaterial == null)
        {
          this._endMemberMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Truss, Facilities.RootOrganization.Id);
        }
        return this._endMemberMaterial;
      }
      set
      {
        this._endMemberMaterial = value;
      }
    }

    /// <summary> Gets/Sets the selected end member material </summary>
    public ITrussMemberMaterial SelectedEndMemberMaterial
    {
      get
      {
        return this._selectedEndMemberMaterial;
      }
      set
      {
        this._selectedEndMemberMaterial = value;
      }
    }

    /// <summary> Updates the materials list based upon changes to the members material </summary>
    /// <param name="materials"> Truss Type Materials </param>
    /// <param name="useLeftEndMaterials"> Use left end Materials, else right </param>
    /// <param name="facilityId">the facility for which to pull valid materials</param>
    public virtual void UpdateMemberMaterialSelections(TrussTypeMaterialProperties materials, bool useLeftEndMaterials, Guid facilityId)
    {
      // Only the end vertical selection is copied; useLeftEndMaterials is not read, so left and
      // right ends get the same material.
      EntityTypeMember entityType = EntityTypeMember.EndVertical;
      MaterialSelectionBase mat = materials.GetSelectedMaterialForMemberType(entityType);
      NonDesignMaterialSelection ndmat = NonDesignMaterialSelection.NewInstance(mat.ApplicationCategory, facilityId);
      // Builds an empty selection for the requested facility first, then layers on the truss
      // type's consider list, inventory material and flat flag, so the result belongs to
      // facilityId rather than to the source selection's facility.
      this.EndMemberMaterial = NonDesignMaterialSelection.NewInstance(ndmat, mat.SelectedInventoryConsiderList, mat.SelectedInventoryMaterial, mat.SelectedMaterialIsFlat);
    }

    /// <summary> Updates the materials list based upon changes to the members material </summary>
    /// <param name="member"> Member to update </param>
    /// <returns> The selected material </returns>
    public virtual NonDesignMaterialSelection SelectedMemberMaterial(EntityTypeMember member)
    {
      // Any member other than an end vertical yields null, so callers must handle null for every
      // other member type.
      if (member == EntityTypeMember.EndVertical)
      {
        return this.EndMemberMaterial;
      }

      return null;
    }

    /// <summary>    If Leg Down like top chord size is once less that rest of top chord then this
    ///              is the adjust value in inches to be added to the BC to compensate.    </summary>
    public float LegDownBCAdjustment
    {
      get
      {
        return _legdownBCAdjustment;
      }
      set
      {
        _legdownBCAdjustment = value;
      }
    }
    #endregion
    public override void InitializeDefaultValues()
    {
      // no-op
    }
    #region serialization functions

    /// <summary> Special Constructor for serialization purposes. </summary>
    /// <param name="info">The serialization information.</param>
    /// <param name="context">The context.</param>
    protected EndDetailSettingsBase(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary> Gets the object data. </summary>
    /// <param name="info">The serialization information.</param>
    /// <param name="context">The context.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }

    /// <summary> Sends the deserialization callback. </summary>
    /// <param name="sender">Sender.</param>
    public override void OnDeserialization(object sender)
    {
      base.OnDeserialization(sender);
      // The getter is read rather than the field, so a null material left by deserialization
      // becomes a fresh No Preference selection before interning; interning lets equal selections
      // share one instance, which SameProperties relies on because it compares materials by
      // reference.
      this._endMemberMaterial = NonDesignMaterialSelection.Intern(this.EndMemberMaterial);
    }
    #endregion

    #region equality overrides
    /// <summary>
    /// Materials are compared by reference, not by value, so two settings with separately built but
    /// identical selections count as different unless both selections came through interning.
    /// Distances use Units.EqualWithinTolerance so float rounding does not make copies unequal.
    /// </summary>
    private protected override bool SameProperties(CustomizableDetailSettings other)
    {
      EndDetailSettingsBase x = other as EndDetailSettingsBase;
      return x != null &&
      // parent classes
      base.SameProperties(x) &&
      // this class
      this._legDownEndVerticalPlies == x._legDownEndVerticalPlies &&
      this._additionalLegDownEndVerticalPlies == x._additionalLegDownEndVerticalPlies &&
      this._additionalVerticalStyle == x._additionalVerticalStyle &&
      Units.EqualWithinTolerance(this._overlapDistance, x._overlapDistance) &&
      ReferenceEquals(this._endMemberMaterial, x._endMemberMaterial) &&
      ReferenceEquals(this._selectedEndMemberMaterial, x._selectedEndMemberMaterial) &&
      Units.EqualWithinTolerance(this._legdownBCAdjustment, x._legdownBCAdjustment);
    }
    #endregion
  }

  /// <summary> Properties shared by AttachedEndDisplaySettings and CutEndDisplaySettings </summary>
  [Serializable]
  public abstract class DisplayEndDetailSettingsBase : DisplayCustomizableDetailSettings, IDisplayDescriptiveEndTrussDetailProperty
  {
    // Private fields
    DisplayMemberMaterialProperties _memberMaterialDisplayProperties;
    Strings.ID _materialsCategoryName = Strings.ID.END_MATERIAL;
    /// <summary>Default constant used for sorting</summary>
    public const int DefaultCategorySortHint = 0;
    private int _categorySortHint;

    private bool _hideAdditionalLegDownEndVerticalPlies;

    #region Abstract Properties

    /// <summary> Whether this is a leg down or not </summary>
    [System.ComponentModel.Browsable(false)]
		public abstract bool DisplayLegDownProps {get;}

    /// <summary> Gets the SettingsID. </summary>
    public abstract Guid SettingsID { get; }
    #endregion

    private EndDetailSettingsBase ContainedProperties
    {
      // The cast yields null when the wrapped settings are not EndDetailSettingsBase, and the
      // display properties below would then throw on access.
      get { return _containedProperties as EndDetailSettingsBase; }
      set { _containedProperties = value as EndDetailSettingsBase; }
    }

    /// <summary> Properties for the selected member material </summary>
    [System.ComponentModel.Browsable(false)]
    public DisplayMemberMaterialProperties MemberMaterialDisplayProperties
    {
      get
      {
        return this._memberMaterialDisplayProperties;
      }
      set
      {
        this._memberMaterialDisplayProperties = value;
      }
    }

    #region constructors
    /// <summary> Default constructor </summary>
    public DisplayEndDetailSettingsBase() : base()
    {}

    /// <summary> Constructor </summary>
    /// <param name="properties"> Source settings </param>
    public DisplayEndDetailSettingsBase(CustomizableDetailSettings properties) : base(properties)
    {
      this.Initialize();
    }

    /// <summary> Initializes the instance </summary>
    private void Initialize()
    {// noop
    }
    #endregion


    protected override void OnFacilitySet()
    {
      base.OnFacilitySet();

      if (MemberMaterialDisplayProperties != null)
        MemberMaterialDisplayProperties.RecursivelySetFacilityAccessor(this.FacilityAccessor);
    }

    #region TypeDescriptor methods
    public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
    {
      // Composite properties are added once, on the first query; if the material display
      // properties are set after that first query they never join the grid.
      if (this.CompositeProperties.Count == 0)
      {
        if (MemberMaterialDisplayProperties != null)
          this.CompositeProperties.Add(MemberMaterialDisplayProperties);
      }

      return base.GetProperties();
    }

    public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
    {
      if (this.CompositeProperties.Count == 0)
      {
        if (MemberMaterialDisplayProperties != null)
          this.CompositeProperties.Add(MemberMaterialDisplayProperties);
      }

      return base.GetProperties(attributes);
    }
    #endregion

    #region Browsable Properties
    /// <summary> Does the setting have the additional vertical style </summary>
    [System.ComponentModel.Browsable(false)]
    public bool DisplayAdditionalVerticalStyleProp
    {
      // Visible only for leg down ends that have at least one additional ply; with no additional
      // plies there is nothing to style. DisplayOverlapDistanceProp builds on this, so hiding the
      // style also hides the overlap distance.
      get
      {
        // alway hide
        if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AtmiTB12))
        {
          return false;
        }

        // Because of this function, we don't want to have a simple Style Prop, but a 
        // function that handles it, and a style prop.
        return (this.DisplayLegDownProps &&
          this.ContainedProperties.AdditionalLegDownEndVerticalPlies != AdditionalEndVerticalPlyCount.None &&
          this.ContainedProperties.IsLegDown);
      }
    }

    /// <summary> Gets whether the distance setting is displayed or not </summary>
    [System.ComponentModel.Browsable(false)]
    public bool DisplayOverlapDistanceProp
    {
      get
      {
        // The overlap distance only matters when additional plies overlap, so it shows only with
        // the Overlap style and only when the style itself is visible.
        return this.DisplayAdditionalVerticalStyleProp && this.ContainedProperties.AdditionalVerticalStyle == AdditionalVerticalStyleType.Overlap;
      }
    }

    /// <summary> Gets whether the legdown BC Adjustment is displayed or not </summary>
    [System.ComponentModel.Browsable(false)]
    public bool DisplayLegDownBCAdjustmentProp
    {
      get
      {
        return this.DisplayLegDownProps && this.ContainedProperties.IsLegDown;
      }
    }

    /// <summary> Gets the category Sort Hint </summary>
    [System.ComponentModel.Browsable(false)]
    public override int CategorySortHint
    {
      get
      {
        return this._categorySortHint;
      }
      set
      {
        this._categorySortHint = value;
      }
    }
    #endregion

    #region Friendly Properties
    /// <summary> Gets/Sets the name of the material category this is a member of </summary>
    [System.ComponentModel.Browsable(false)]
    public Strings.ID MaterialsCategoryName
    {
      get
      {
        return _materialsCategoryName;
      }

      set
      {
        _materialsCategoryName = value;
      }
    }

    /// <summary> Gets the name of the material category this is a member of </summary>
    [System.ComponentModel.Browsable(false)]
    public virtual string DisplayMaterialsCategory
    {
      get
      {
        return Strings.Text(this.MaterialsCategoryName);
      }
    }

    /// <summary> Gets the sort hint for the material category </summary>
    [System.ComponentModel.Browsable(false)]
    public int MaterialsCategorySortHint
    {
      get
      {
        return this.CategorySortHint;
      }
    }

    /// <summary> Whether or not this setting should expose dynamic member materials </summary>
    protected virtual bool ShouldDisplayDynamicMemberMaterials
    {
      get
      {
        // Under AtmiTB12 the dynamic materials path is treated as active even without material
        // display properties, which hides the single end member material entry.
        return this.MemberMaterialDisplayProperties != null || (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AtmiTB12));
      }
    }

    /// <summary> Gets whether the Material property should be displayed </summary>
    [System.ComponentModel.Browsable(false)]
    public virtual bool ShouldDisplayEndMemberMaterial
    {
      get
      {
        // The plain material entry appears only when dynamic materials are off, the object is
        // viewed as properties, and the NowoodTrusses configuration is not current.
        return !this.ShouldDisplayDynamicMemberMaterials &&
          this.ViewedAsProperties &&
          !(ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NowoodTrusses));
      }
    }

    /// <summary> Gets whether the Additional Ply Count property should be displayed </summary>
    [System.ComponentModel.Browsable(false)]
    public bool ShouldDisplayAdditionalLegDownEndVerticalPlies
    {
      get
      {
        return DisplayLegDownProps && !HideAdditionalLegDownEndVerticalPlies;
      }
    }

    /// <summary>Hide the AAP field</summary>
    [System.ComponentModel.Browsable(false)]
    public bool HideAdditionalLegDownEndVerticalPlies
    {
      get
      {
        return _hideAdditionalLegDownEndVerticalPlies;
      }
      set
      {
        _hideAdditionalLegDownEndVerticalPlies = value;
      }
    }


    /// <summary> Gets the help Text for the instance </summary>
    [System.ComponentModel.Browsable(false)]
		public virtual string DisplayHelpText
		{
			get
			{
				return string.Empty;
			}
		}

    /// <summary> Retrieves the parent display properties, which can be used to efficiently kick off a "populate" action </summary>
    [System.ComponentModel.Browsable(false)]
    public virtual DisplayPropertiesBase ParentDisplayProps
    {
      get
      {
        return null;
      }
    }

    /// <summary>Modifies the local settings based on the passed in EndDetailSettings object.</summary>
    /// <param name="settings">Settings to pull data from to update our local settings.</param>
    public virtual void UpdateLocalProperties(EndDetailSettingsBase settings)
    {}

    #region Display Labels
    [System.ComponentModel.Browsable(false)]
    public string LegDownEndVerticalPliesDisplayName
    {
      get
      {
        // Display names are padded according to the category sort hint so entries sort within
        // their category; SortHint values 1, 2, 4, 5, 6 and 7 fix the order of the entries inside
        // it.
        return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.CUTEND_LEGDOWN_END_VERTICAL_PLIES, this.CategorySortHint);
      }
    }

    [System.ComponentModel.Browsable(false)]
    public string AdditionalLegDownEndVerticalPliesDisplayName
    {
      get
      {
        return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.CUTEND_LEGDOWN_END_VERTICAL_ADDITIONAL_PLIES, this.CategorySortHint);
      }
    }

    [System.ComponentModel.Browsable(false)]
    public string AdditionalVerticalStyleDisplayName
    {
      get
      {
        return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.CUTEND_LEGDOWN_END_VERTICAL_STYLE, this.CategorySortHint);
      }
    }

    [System.ComponentModel.Browsable(false)]
    public string OverlapDistanceDisplayName
    {
      get
      {
        return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.CUTEND_LEGDOWN_VERTICAL_OVERLAP_DISTANCE, this.CategorySortHint);
      }
    }
    [System.ComponentModel.Browsable(false)]
    public string EndMemberMaterialDisplayName
    {
      get
      {
        return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.CUTEND_MEMBER_MATERIAL, this.CategorySortHint);
      }
    }

    [System.ComponentModel.Browsable(false)]
    public string LegDownBCAdjustmentDisplayName
    {
      get
      {
        return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.CUTEND_LEGDOWN_BC_ADJUST, this.CategorySortHint);
      }
    }
    #endregion
    #endregion


    #region Friendly Members

    /// <summary> visible property that sets/retrieves the leg down end vertical plies  </summary>
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [LormeNix.DisplayProperties.DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
    [LormeNix.DisplayProperties.SortHint(1)]
    [LormeNix.DisplayProperties.DynamicDisplayName("LegDownEndVerticalPliesDisplayName")]
    [LormeNix.DisplayProperties.LocDescription(Strings.ID.CUTEND_LEGDOWN_END_VERTICAL_PLIES_TIP)]
    [LormeNix.DisplayProperties.DynamicBrowsableAttribute("DisplayLegDownProps")]
    public LormeNix.DisplayProperties.EnumPicker DisplayLegDownEndVerticalPlies
    {
      get
      {
        return new EnumPicker(this.ContainedProperties.LegDownEndVerticalPlies);
      }
      set
      {
        // Each setter writes to the wrapped settings and then calls UpdateLocalProperties so
        // derived local state follows the change; RefreshProperties.All makes the grid re-evaluate
        // which dependent entries are visible.
        this.ContainedProperties.LegDownEndVerticalPlies = (EndVerticalPlyCount)(value.CurrentData);
        this.UpdateLocalProperties(this.ContainedProperties);
      }
    }

    /// <summary> visible property that sets/retrieves the leg down end other vertical plies  </summary>
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [LormeNix.DisplayProperties.DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
    [LormeNix.DisplayProperties.SortHint(2)]
    [LormeNix.DisplayProperties.DynamicDisplayName("AdditionalLegDownEndVerticalPliesDisplayName")]
    [LormeNix.DisplayProperties.LocDescription(Strings.ID.CUTEND_LEGDOWN_END_VERTICAL_ADDITIONAL_PLIES_TIP)]
    [LormeNix.DisplayProperties.DynamicBrowsableAttribute("ShouldDisplayAdditionalLegDownEndVerticalPlies")]
    public LormeNix.DisplayProperties.EnumPicker DisplayAdditionalLegDownEndVerticalPlies
    {
      get
      {
        return new EnumPicker(this.ContainedProperties.AdditionalLegDownEndVerticalPlies);
      }
      set
      {
        this.ContainedProperties.AdditionalLegDownEndVerticalPlies = (AdditionalEndVerticalPlyCount)(value.CurrentData);
        this.UpdateLocalProperties(this.ContainedProperties);
      }
    }

    /// <summary> visible property that sets/retrieves the legdown BC Adjustment </summary>
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [LormeNix.DisplayProperties.DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
    [LormeNix.DisplayProperties.SortHint(4)]
    [LormeNix.DisplayProperties.DynamicDisplayName("LegDownBCAdjustmentDisplayName")]
    [LormeNix.DisplayProperties.LocDescription(Strings.ID.CUTEND_LEGDOWN_BC_ADJUST_TIP)]
    [LormeNix.DisplayProperties.DynamicBrowsableAttribute("DisplayLegDownBCAdjustmentProp")]
    public Distance DisplayLegDownBCAdjustment
    {
      get
      {
        // The grid limits the bottom chord adjustment to between minus ten and plus ten inches,
        // converted to internal units.
        return new Distance(
          this.ContainedProperties.LegDownBCAdjustment,
          UnitsFactory.DefaultInstance.DistanceToInternal(-10.0f, Units.LengthUnits.Inches),
          UnitsFactory.DefaultInstance.DistanceToInternal(10.00f, Units.LengthUnits.Inches));
      }
      set
      {
        this.ContainedProperties.LegDownBCAdjustment = value.Value;
        this.UpdateLocalProperties(this.ContainedProperties);
      }
    }

    /// <summary> visible property that sets/retrieves the leg down additional vertical style </summary>
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [LormeNix.DisplayProperties.DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
    [LormeNix.DisplayProperties.SortHint(5)]
    [LormeNix.DisplayProperties.DynamicDisplayName("AdditionalVerticalStyleDisplayName")]
    [LormeNix.DisplayProperties.LocDescription(Strings.ID.CUTEND_LEGDOWN_END_VERTICAL_STYLE_TIP)]
    [LormeNix.DisplayProperties.DynamicBrowsableAttribute("DisplayAdditionalVerticalStyleProp")]
    public LormeNix.DisplayProperties.EnumPicker DisplayAdditionalVerticalStyle
    {
      get
      {
        return new EnumPicker(this.ContainedProperties.AdditionalVerticalStyle);
      }
      set
      {
        this.ContainedProperties.AdditionalVerticalStyle = (AdditionalVerticalStyleType)(value.CurrentData);
        this.UpdateLocalProperties(this.ContainedProperties);
      }
    }

    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [LormeNix.DisplayProperties.DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
    [LormeNix.DisplayProperties.SortHint(6)]
    [LormeNix.DisplayProperties.DynamicDisplayName("OverlapDistanceDisplayName")]
    [LormeNix.DisplayProperties.LocDescription(Strings.ID.CUTEND_LEGDOWN_VERTICAL_OVERLAP_DISTANCE_TIP)]
    [LormeNix.DisplayProperties.DynamicBrowsableAttribute("DisplayOverlapDistanceProp")]
    public Distance DisplayOverlapDistance
    {
      get
      {
        // The overlap distance is limited to between zero and ten inches; negative overlap is not
        // offered.
        return new Distance(ContainedProperties.OverlapDistance,
          UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, Units.LengthUnits.Inches),
          UnitsFactory.DefaultInstance.DistanceToInternal(10.00f, Units.LengthUnits.Inches));
      }
      set
      {
        this.ContainedProperties.OverlapDistance = value.Value;
        this.UpdateLocalProperties(this.ContainedProperties);
      }
    }

    /// <summary> visible property that sets/retrieves the End Vertical Member Material </summary>
    [LormeNix.DisplayProperties.SortHint(7)]
    [LormeNix.DisplayProperties.DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
    [LormeNix.DisplayProperties.DynamicDisplayName("EndMemberMaterialDisplayName")]
    [LormeNix.DisplayProperties.LocDescription(Strings.ID.CUTEND_MEMBER_MATERIAL_TIP)]
    [LormeNix.DisplayProperties.DynamicBrowsableAttribute("ShouldDisplayEndMemberMaterial")]
    public DisplayNonDesignMaterial DisplayEndMemberMaterial
    {
      get
      {
        return new DisplayNonDesignMaterial(this.ContainedProperties.EndMemberMaterial, this.FacilityAccessor);
      }
      set
      {
        // Stores the selection itself, not a copy, so later changes to that selection object show
        // through these settings.
        this.ContainedProperties.EndMemberMaterial = value.MaterialSelection;
        this.UpdateLocalProperties(this.ContainedProperties);
      }
    }
    #endregion

		[System.ComponentModel.Browsable(false)]
		public ushort CategoryHint
		{
			get
			{
				// Always reports zero and ignores assignments.
				return 0;
			}
			set
			{
			}
		}
  }
}
