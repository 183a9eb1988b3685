using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.Engineering.Loading.Display
{
  /// <summary>
  /// Summary description for DisplayWindLoadProperties
  /// </summary>
  public class DisplayWindLoadProperties : DisplayPropertiesBase
  {
    // the contained prop
    private WindLoadProperties containedProps;
    // the parent collection name
    private string parentCollectionName;

    /// <summary>
    /// Gets a reference to the <see cref="WindLoadProperties"/>.
    /// </summary>
    [Browsable( false )]
    public WindLoadProperties ContainedProps
    {
      get
      {
        return this.containedProps;
      }
    }

    /// <summary>
    /// Returns the string representation of the parent collection name.
    /// </summary>
    [Browsable( false )]
    private string ParentCollectionName
    {
      get
      {
        return this.parentCollectionName;
      }
    }

    /// <summary>
    /// Initializes a new instance of <see cref="DisplayWindLoadProperties"/> class.
    /// </summary>
    /// <param name="props">The props to display.</param>
    /// <param name="parentCollName">The parent's name.</param>
    public DisplayWindLoadProperties( WindLoadProperties props, string parentCollName )
    {
      this.containedProps = props;
      // The parent collection name chooses AS or NZ behaviour by comparing it against localized
      // strings, so it must match the text for the current language.
      this.parentCollectionName = parentCollName;
    }

    #region OverridenProperties

    /// <summary>
    /// Gets the name used as the tree node title. Overriden from the base DisplayProperties class.
    /// </summary>
    [Browsable( false )]
    public override string DisplayPropertyName
    {
      get
      {
        // The tree node title is the raw enum name of the classification, not localized text.
        return this.ContainedProps.WindClassification.ToString();
      }
    }

    /// <summary>
    /// Gets the type name of this <see cref="DisplayPropertiesBase"/> object.
    /// </summary>
    [Browsable( false )]
    public override string DisplayPropertyTypeName
    {
      get
      {
        return typeof( DisplayWindLoadProperties ).ToString();
      }
    }
    #endregion

    /// <summary>
    /// Whether to display the wind load properties
    /// </summary>
    [Browsable( false )]
    public virtual bool DisplayRegionWindLoadProps
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Whether or not the wind load props are read only 
    /// </summary>
    [Browsable( false )]
    public virtual bool ReadOnlyRegionWindLoadProps
    {
      get
      {
        // Read-only state comes from the contained props, unlike the snow wrapper whose default is
        // always editable.
        return this.ContainedProps.ReadOnly;
      }
    }

    /// <summary>
    /// Whether to display the wind region property for this class.
    /// </summary>
    [Browsable( false )]
    public virtual bool ShowWindRegionType
    {
      get
      {
        // The wind region row is hidden only for the NZ collection; any other name, including an
        // unrecognised one, shows it.
        if ( this.parentCollectionName == Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_NewZealandWindLoad_LibName ) )
        {
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Control editing of wind props.
    /// </summary>
    protected virtual bool EditWind { get { return true; } }

    #region Wind Classification Properties
    /// <summary>
    /// DisplayName passthrough for wind classification.
    /// </summary>
    [Browsable( false )]
    public virtual string WindClassificationName
    {
      get
      {
        if ( this.parentCollectionName == Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_NewZealandWindLoad_LibName ) )
        {
          return Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_WindZone_Name );
        }
        return Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_WindClassification_Name );
      }
    }

    /// <summary>
    /// Description passthrough for wind classification.
    /// </summary>
    [Browsable( false )]
    public virtual string WindClassificationDesc
    {
      get
      {
        if ( this.parentCollectionName == Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_NewZealandWindLoad_LibName ) )
        {
          return Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_WindZone_Descr );
        }
        return Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_WindClassification_Descr );
      }
    }

    /// <summary>
    /// Returns an EnumPicker populated with all Australia's wind classification objects with the correct one selected.
    /// </summary>
    /// <param name="selectedWindClassification">The object to select in the picker.</param>
    /// <param name="isCommercial">Whether the commercial enums should be included.</param>
    /// <returns>An EnumPicker populated with all Australia's wind classification objects with the correct one selected.</returns>
    public static EnumPicker GetAustraliaWindClassificationsEnumPicker( WindClassificationType selectedWindClassification, bool isCommercial )
    {
      List<Enum> validWindClassifications = new List<Enum>();

      // Commercial pickers offer only UserDefined; non-commercial pickers add the N and C classes
      // in front of it.
      if ( !isCommercial )
      {
        validWindClassifications.Add( WindClassificationType.N1 );
        validWindClassifications.Add( WindClassificationType.N2 );
        validWindClassifications.Add( WindClassificationType.N3 );
        validWindClassifications.Add( WindClassificationType.N4 );
        validWindClassifications.Add( WindClassificationType.N5 );
        validWindClassifications.Add( WindClassificationType.N6 );
        validWindClassifications.Add( WindClassificationType.C1 );
        validWindClassifications.Add( WindClassificationType.C2 );
        validWindClassifications.Add( WindClassificationType.C3 );
        validWindClassifications.Add( WindClassificationType.C4 );
      }
      // UserDefined is always offered, so a picker is never empty.
      validWindClassifications.Add( WindClassificationType.UserDefined );

      return new EnumPicker( selectedWindClassification, validWindClassifications.ToArray() );
    }

    /// <summary>
    /// Returns an EnumPicker populated with all New Zealand's wind classification objects with the correct one selected.
    /// </summary>
    /// <param name="selectedWindClassification">The object to select in the picker.</param>
    /// <returns>An EnumPicker populated with all New Zealand's wind classification objects with the correct one selected.</returns>
    public static EnumPicker GetNewZealandWindClassificationsEnumPicker( WindClassificationType selectedWindClassification )
    {
      Enum[] nzValidWindClassifications = new Enum[]
                                            {
                                              WindClassificationType.None,
                                              WindClassificationType.Low,
                                              WindClassificationType.Medium,
                                              WindClassificationType.High,
                                              WindClassificationType.VeryHigh,
                                              WindClassificationType.ExtraHigh,
                                              WindClassificationType.UserDefined
                                            };

      return new EnumPicker( selectedWindClassification, nzValidWindClassifications );
    }

    /// <summary>
    /// Gives access to the wind classification property.
    /// </summary>
    [SortHintAttribute( 2 )]
    [CategorySortHintAttribute( (object)BuildingCodeStrings.Lateral_Force_Note_EditDesignGravityLoadsCategory, 1 )]
    [DynamicDisplayNameAttribute( "WindClassificationName" )]
    [DynamicDescriptionAttribute( "WindClassificationDesc" )]
    [RefreshPropertiesAttribute( RefreshProperties.All )]
    [DynamicBrowsableAttribute( "DisplayRegionWindLoadProps" )]
    [DynamicReadOnlyAttribute( "ReadOnlyRegionWindLoadProps" )]
    public EnumPicker DisplayWindClassification
    {
      get
      {
        if ( this.parentCollectionName == Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_AustraliaWindLoad_LibName ) )
        {
          return GetAustraliaWindClassificationsEnumPicker( this.ContainedProps.WindClassification, false );
        }
        else if ( this.parentCollectionName == Strings.Text( (Enum)BuildingCodeStrings.WindLoadProps_NewZealandWindLoad_LibName ) )
        {
          return GetNewZealandWindClassificationsEnumPicker( this.ContainedProps.WindClassification );
        }
        // A parent name that matches neither AS nor NZ offers every classification.
        return new EnumPicker( this.ContainedProps.WindClassification );
      }
      set
      {
        // The cast assumes the picker holds a WindClassificationType.
        this.ContainedProps.WindClassification = (WindClassificationType)value.CurrentData;
        PostWindClassificationUpdate();
      }
    }

    /// <summary>
    /// Gives access to the design wind speed property.
    /// </summary>
    [SortHintAttribute( 4 )]
    [CategorySortHintAttribute( (object)BuildingCodeStrings.Lateral_Force_Note_EditDesignGravityLoadsCategory, 1 )]
    [LocDisplayNameAttribute( (object)BuildingCodeStrings.ASNZSWindLoadProps_DesignWindSpeed_Name )]
    [LocDescriptionAttribute( (object)BuildingCodeStrings.ASNZSWindLoadProps_DesignWindSpeed_Description )]
    [RefreshPropertiesAttribute( RefreshProperties.All )]
    [DynamicBrowsableAttribute( "DisplayRegionWindLoadProps" )]
    [DynamicReadOnlyAttribute( "ReadOnlyRegionWindLoadProps" )]
    public Speed DisplayDesignWindSpeed
    {
      get
      {
        // Wind speed has a floor of 0 and in practice no upper limit.
        return new Speed( this.ContainedProps.DesignWindSpeed, 0, float.MaxValue );
      }
      set
      {
        this.ContainedProps.DesignWindSpeed = value.Value;
        PostDesignWindSpeedUpdate();
      }
    }

    /// <summary>
    /// Gives access to the wind region type property.
    /// </summary>
    [SortHintAttribute( 6 )]
    [CategorySortHintAttribute( (object)BuildingCodeStrings.Lateral_Force_Note_EditDesignGravityLoadsCategory, 1 )]
    [LocDisplayNameAttribute( (object)BuildingCodeStrings.ASNZSWindLoadProps_WindRegion_Name )]
    [LocDescriptionAttribute( (object)BuildingCodeStrings.ASNZSWindLoadProps_WindRegion_Description )]
    [DynamicBrowsableAttribute( "ShowWindRegionType" )]
    [DynamicReadOnlyAttribute( "ReadOnlyRegionWindLoadProps" )]
    public EnumPicker DisplayWindRegionType
    {
      get
      {
        return new EnumPicker( this.ContainedProps.WindRegion );
      }
      set
      {
        this.ContainedProps.WindRegion = (WindRegionType)value.CurrentData;
        PostWindRegionTypeUpdate();
      }
    }
    #endregion

    #region PostUpdate Methods

    /// <summary>
    /// Triggers things after the Wind Classification updates.
    /// </summary>
    protected virtual void PostWindClassificationUpdate()
    {
    }

    /// <summary>
    /// Triggers things after the DesignWindSpeed updates.
    /// </summary>
    protected virtual void PostDesignWindSpeedUpdate()
    {
    }

    /// <summary>
    /// Triggers things after the WindRegion updates.
    /// </summary>
    protected virtual void PostWindRegionTypeUpdate()
    {
    }
    #endregion
  }
}
