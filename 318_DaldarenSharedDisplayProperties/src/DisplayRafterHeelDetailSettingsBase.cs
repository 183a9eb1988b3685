/*
 * Presents rafter heel detail settings in a property grid by wrapping a HeelDetailSettings object
 * and exposing picker properties that read from it and write back to it. Each setter changes the
 * wrapped settings and then calls UpdateLocalProperties. Visibility is chained. The heel type
 * picker decides whether the leg-down properties show. Leg-down together with the North America
 * configuration decides whether the kicker web option shows, and that option decides whether the
 * kicker web offset and angle show. TrussTypeRafterHeelDetailSettings extends HeelDetailSettings
 * with an entity type identifier, so heel settings can be tied to one truss type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;

using Daldaren.LocalizedStrings;

using static Daldaren.Shared.Units;

using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.Utilities;

using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
  #region DisplayRafterHeelDetailSettingsBase
  /// <summary>
  /// Abstract display wrapper whose settings object lives in the base class field
  /// _containedProperties. Each constructor fills that field through the base constructor before
  /// Initialize runs.
  /// </summary>
  [Serializable]
  public abstract class DisplayRafterHeelDetailSettingsBase : DisplayEndDetailSettingsBase
  {
    /// <summary>
    /// Category sort hint
    /// </summary>
    private int _categorySortHint;

    #region Properties

    /// <summary>
    /// Contained properties
    /// </summary>
    [Browsable(false)]
    public HeelDetailSettings ContainedProperties
    {
      // The as cast yields null rather than throwing when the stored object is not a
      // HeelDetailSettings. A TrussTypeRafterHeelDetailSettings passes because it derives from
      // HeelDetailSettings.
      get { return _containedProperties as HeelDetailSettings; }
      set { _containedProperties = value; }
    }
    #endregion Properties

    #region Construction

    public DisplayRafterHeelDetailSettingsBase()
      : base(new HeelDetailSettings())
    {
      Initialize();
    }

    /// <summary>
    /// Builds a new HeelDetailSettings from the other wrapper's settings. Because the copy is a
    /// plain HeelDetailSettings, it holds no truss-type identifier even if the source did.
    /// </summary>
    public DisplayRafterHeelDetailSettingsBase(DisplayRafterHeelDetailSettingsBase dispProps)
      : base(new HeelDetailSettings(dispProps.ContainedProperties))
    {
      Initialize();
    }

    /// <summary>
    /// Wraps a copy of the truss-type settings, so the wrapped object keeps its entity type
    /// identifier and edits made through this wrapper go to the copy.
    /// </summary>
    public DisplayRafterHeelDetailSettingsBase(TrussTypeRafterHeelDetailSettings props)
      :
      base(new TrussTypeRafterHeelDetailSettings(props))
    {
      Initialize();
    }

    /// <summary>
    /// Runs after every constructor. The heel picker offers only None and LegDown, so a stored heel
    /// type outside that pair is reset to None and the picker's current value is always one of its
    /// options.
    /// </summary>
    private void Initialize()
    {
      if (!this.HeelTypeOptions.Contains(this.ContainedProperties.EndDetailType))
      {
        this.ContainedProperties.EndDetailType = HeelDetailTypes.None;
      }
      // Set on every construction, regardless of the heel type chosen.
      this.HideAdditionalLegDownEndVerticalPlies = true;
    }
    #endregion Construction

    #region Custom attribute properties
    /// <summary>
    /// Flag that determines if the leg down properties are displayed
    /// </summary>
    [Browsable(false)]
    public override bool DisplayLegDownProps
    {
      // True only for LegDown. It gates the leg method picker directly and, through
      // DisplayKickerWebOption, gates the kicker web properties.
      get { return ContainedProperties.EndDetailType == HeelDetailTypes.LegDown; }
    }
    /// <summary>
    /// Flag that determines if the non-end-vertical heel type is displayed
    /// </summary>
    [Browsable(false)]
    public bool ShouldDisplayNonEndVerticalHeelType
    {
      // Exact inverse of DisplayLegDownProps, so the non-end-vertical heel type picker and the leg
      // method picker are never shown together.
      get { return !(ContainedProperties.EndDetailType == HeelDetailTypes.LegDown); }
    }
    /// <summary>
    /// Determines whether or not to show the end member material
    /// </summary>
    [Browsable (false)]
    public override bool ShouldDisplayEndMemberMaterial
    {
      get {
        // Always false, so the end member material property stays hidden for rafter heels whatever
        // the heel type.
        return false;
      }
    }
    /// <summary>
    /// Returns true if config of NorthAmerica, false otherwise
    /// </summary>
    [Browsable(false)]
    public bool IsNorthAmerica
    {
      get { return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NorthAmerica); }
    }
    /// <summary>
    /// Flag that determines whether to show the kicker web option
    /// </summary>
    [Browsable(false)]
    public bool DisplayKickerWebOption
    {
      get
      {
        // Both conditions must hold. With LegDown selected outside the North America
        // configuration, the kicker web option stays hidden.
        return (DisplayLegDownProps) && IsNorthAmerica;
      }
    }
    /// <summary>
    /// Flag that determines if the kicker web properties are displayed
    /// </summary>
    [Browsable(false)]
    public bool DisplayKickerWebProps
    {
      get
      {
        // Offset and angle show only once the option itself is visible and AddKickerWeb is set.
        // Switching away from LegDown hides them even if AddKickerWeb stays true.
        return DisplayKickerWebOption && ContainedProperties.AddKickerWeb;
      }
    }
    #endregion Custom attribute properties
    #region Getter Only Browsable(false) Custom Attribute Properties
    [Browsable(false)]
    public override string CategoryName { get { return Strings.Text(Strings.ID.kRafterHeelDetailCategoryName); } }
    /// <summary>
    /// The sort hint is assigned from outside this class. It is fed into each padded display name
    /// below and into the DynamicCategorySortHint attributes.
    /// </summary>
    [Browsable(false)]
    public override int CategorySortHint { get { return this._categorySortHint; } set { this._categorySortHint = value; } }
    /// <summary>
    /// Gets the heel detail display name
    /// </summary>
    [Browsable(false)]
    public string HeelDetailDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.kRafterHeelDetail, this.CategorySortHint); } }
    /// <summary>
    /// Gets the heel height type display name
    /// </summary>
    [Browsable(false)]
    public string NonEndVerticalHeelTypeDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.kNonEndVerticalHeelTypeName, this.CategorySortHint); } }
    /// <summary>
    /// Gets the leg method display name
    /// </summary>
    [Browsable(false)]
    public string LegMethodDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.kLegMethod, this.CategorySortHint); } }

    #endregion Getter Only Browsable(false) Custom Attribute Properties

    #region Overridden Functions

    #region DisplayPropertiesBase Overridden Functions
    [Browsable(false)]
    public override PropertiesBase GetBaseProperties()
    {
      return ContainedProperties;
    }

    #region Custom Attribute Properties
    [Browsable (false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.kRafterHeelDetailCategoryName); }
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(Strings.ID.kRafterHeelDetailCategoryName); }
    }
    #endregion end Custom Attribute Properties

    #endregion

    public override SettingCategory SettingDefaultCategory
    {
      get
      {
        return DefaultSettingCategories.RoofTrussDetail;
      }
    }


    [Browsable(false)]
    public override bool Browsable { get { return base.Browsable; } set { base.Browsable = value; } }

    #endregion Overridden Functions

    #region Private properties
    /// <summary>
    /// Gets the heel type options
    /// </summary>
    private List<Enum> HeelTypeOptions
    {
      // Builds a fresh list on every read, keeping only LegDown and None in the order
      // Enum.GetValues yields them. Both the heel picker and Initialize rely on this list.
      get
      {
        List<Enum> enumList = new List<Enum>();
        foreach (Enum val in Enum.GetValues(typeof(HeelDetailTypes)))
        {
          if (val.Equals(HeelDetailTypes.LegDown) || val.Equals(HeelDetailTypes.None))
          {
            enumList.Add(val);
          }
        }
        return enumList;
      }
    }
    #endregion Private Properties

    #region Custom attribute properties
    /// <summary>
    /// Heel type
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID =false)]
    [SortHint(0)]
    [DynamicDisplayName("HeelDetailDisplayName")]
    [LocDescription (Strings.ID.kRafterHeelDetailIdentifier)]
    public EnumPicker DisplayHeelDetail
    {
      get
      {
        // The picker is limited to the two allowed heel types. Because this property refreshes all
        // properties, a change here re-evaluates the leg-down and kicker web visibility flags.
        return new EnumPicker(ContainedProperties.EndDetailType, this.HeelTypeOptions.ToArray()
          );
      }
      set
      {
        // CurrentData is cast straight to HeelDetailTypes, so the picker must hold a value of that
        // enum. UpdateLocalProperties is called after the write so that it sees the new value.
        ContainedProperties.EndDetailType = (HeelDetailTypes)value.CurrentData;
        UpdateLocalProperties(ContainedProperties);
      }
    }
    /// <summary>
    /// Non-End-Vertical heel type
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID =false)]
    [SortHint(15)]
    [DynamicDisplayName("NonEndVerticalHeelTypeDisplayName")]
    [LocDescription (Strings.ID.kNonEndVerticalHeelTypeIdentifier)]
    [DynamicBrowsable("ShouldDisplayNonEndVerticalHeelType")]
    public EnumPicker DisplayNonEndVerticalHeelType
    {
      get
      {
        return new EnumPicker(ContainedProperties.NonEndVerticalHeelType);
      }
      set
      {
        ContainedProperties.NonEndVerticalHeelType = (NonEndVerticalHeelTypes)value.CurrentData;
        UpdateLocalProperties(ContainedProperties);
      }
    }
    /// <summary>
    /// Leg method
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID =false)]
    [SortHint (2000)]
    [DynamicDisplayName("LegMethodDisplayName")]
    [LocDescription (Strings.ID.kLegMethodIdentifier)]
    [DynamicBrowsable("DisplayLegDownProps")]
    public EnumPicker DisplayLegMethod
    {
      get
      {
        return new EnumPicker(ContainedProperties.LegMethod);
      }
      set
      {
        ContainedProperties.LegMethod = (LegMethod)value.CurrentData;
        UpdateLocalProperties(ContainedProperties);
      }
    }
    /// <summary>
    /// Flag that determines whether a kicker web is added
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID =false)]
    [LocDisplayName(Strings.ID.kAddKickerWeb)]
    [LocDescription(Strings.ID.kAddKickerWebIdentifier)]
    [SortHint(2010)]
    [DynamicBrowsable("DisplayKickerWebOption")]
    public YesNo DisplayAddKickerWeb
    {
      get
      {
        // The RefreshProperties attribute on this property makes the grid re-query
        // DisplayKickerWebProps after a toggle, which shows or hides the offset and angle.
        return new YesNo(ContainedProperties.AddKickerWeb);
      }
      set
      {
        ContainedProperties.AddKickerWeb = value.Value;
        UpdateLocalProperties(ContainedProperties);
      }
    }
    /// <summary>
    /// Offset for the kicker web placement
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID =false)]
    [SortHint(2020)]
    [LocDisplayName(Strings.ID.kKickerWebOffset)]
    [LocDescription(Strings.ID.kKickerWebOffsetIdentifier)]
    [DynamicBrowsable("DisplayKickerWebProps")]
    public Distance DisplayKickerWebOffset
    {
      get
      {
        // The other two arguments are 0 and 10 inches converted to internal units, so they are in
        // the same units as the stored KickerWebOffset.
        return new Distance(ContainedProperties.KickerWebOffset, 0, UnitsFactory.DefaultInstance.DistanceToInternal(10, Daldaren.Shared.Units.LengthUnits.Inches));
      }
      set
      {
        ContainedProperties.KickerWebOffset = value.Value;
        UpdateLocalProperties(ContainedProperties);
      }
    }
    /// <summary>
    /// Angle for kicker web placement
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID =false)]
    [SortHint(2030)]
    [LocDisplayName(Strings.ID.kKickerWebAngle)]
    [LocDescription(Strings.ID.kKickerWebAngleIdentifier)]
    [DynamicBrowsable("DisplayKickerWebProps")]
    public Angle DisplayKickerWebAngle
    {
      get
      {
        // Same pattern as the offset: 0 and 90 degrees, converted to internal angle units,
        // accompany the stored angle.
        return new Angle(ContainedProperties.KickerWebAngle, 0, UnitsFactory.DefaultInstance.AngleToInternal(90, AngleUnits.Degrees));
      }
      set
      {
        ContainedProperties.KickerWebAngle = value.Value;
        UpdateLocalProperties(ContainedProperties);
      }
    }
    #endregion Custom attribute properties
	}
	#endregion end DisplayRafterHeelDetailSettingsBase

  #region TrussTypeRafterHeelDetailSettings

  /// <summary>
  /// Heel settings tagged with the entity type they belong to. Each constructor builds its own
  /// EntityTypeIdentifier, so two instances never share one identifier object.
  /// </summary>
  [Serializable]
  public class TrussTypeRafterHeelDetailSettings : HeelDetailSettings, IPersist
  {
    #region Properties
    /// <summary>
    /// Gets the type identifier for the detail
    /// </summary>
    public EntityTypeIdentifier TrussTypeEndDetailIdentifier
    {
      get { return _typeIdentifier; }
      set { _typeIdentifier = value; }
    }
    #endregion Properties

    /// <summary>
    /// Type identifier for the detail
    /// </summary>
    private EntityTypeIdentifier _typeIdentifier;

    #region Construction

    public TrussTypeRafterHeelDetailSettings()
      : base()
    {
      _typeIdentifier = new EntityTypeIdentifier();
    }

    public TrussTypeRafterHeelDetailSettings(EntityTypeIdentifier eType)
      : base()
    {
      // Copies the name, ID and usage category into a new identifier rather than keeping eType, so
      // later edits to eType do not reach this instance.
      _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
    }

    public TrussTypeRafterHeelDetailSettings(EntityTypeIdentifier eType, HeelDetailSettings settings)
      : base(settings)
    {
      _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
    }

    /// <summary>
    /// Creates a TrussTypeRafterHeelDetailSettings from a existing type setting
    /// </summary>
    /// <param name="settings">TrussTypeRafterHeelDetailSettings to create a copy of.</param>
    public TrussTypeRafterHeelDetailSettings(TrussTypeRafterHeelDetailSettings settings)
      : base(settings)
    {
      // Deep copy of the identifier; the heel values themselves come from the base copy
      // constructor.
      _typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName,
                                                 settings.TrussTypeEndDetailIdentifier.EntityTypeID,
                                                 settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
    }

    #endregion Construction

    #region Serializing / Streaming
    /// <summary>
    /// Retrieves the HeelDetailSettings from the stream
    /// </summary>
    private TrussTypeRafterHeelDetailSettings(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }
    #endregion Serializing / Streaming
  }
  #endregion end TrussTypeRafterHeelDetailSettings

}
