using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.ComponentModel;

namespace LormeNix.Engineering.Loading.Display
{
  // The display property attributes and types of LormeNix.DisplayProperties.dll, not the namespace LormeNix.Engineering.DisplayProperties.
  using DisplayProperties = LormeNix.DisplayProperties;

  /// <summary>
  /// Summary description for DisplayRegionGroundSnowLoadProps
  /// </summary>
  public abstract class DisplayRegionGroundSnowLoadingProperties : DisplayPropertiesBase
  {
    // the contained prop
    private RegionGroundSnowLoadingProperties containedProps;

    /// <summary>
    /// DisplayName for Ground Snow Load.
    /// </summary>
    public abstract string GroundSnowLoadDisplayName { get; }

    /// <summary>
    /// Description of Ground Snow Load.
    /// </summary>
    public abstract string GroundSnowLoadDesrciption { get; }

    /// <summary>
    /// Gets a reference to the <see cref="RegionGroundSnowLoadingProperties"/>.
    /// </summary>
    [Browsable( false )]
    public RegionGroundSnowLoadingProperties ContainedProps
    {
      get
      {
        return this.containedProps;
      }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="props">The ground snow load props to display.</param>
    public DisplayRegionGroundSnowLoadingProperties( RegionGroundSnowLoadingProperties props )
      : base()
    {
      // The props are held by reference, not copied, so the property setters below write straight
      // into the caller's object.
      this.containedProps = props;
    }

    /// <summary>
    /// Whether to display the region ground snow load properties
    /// </summary>
    [Browsable( false )]
    public virtual bool DisplayRegionGroundSnowLoadProps
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Whether or not the ground snow load props are read only 
    /// </summary>
    [Browsable( false )]
    public virtual bool ReadOnlyRegionGroundSnowLoadProps
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Whether or not the ground snow load props are read only 
    /// </summary>
    [Browsable( false )]
    public virtual bool ReadOnlySnowRegionType
    {
      get
      {
        // The read-only switches for snow region type, region, altitude and ground snow all
        // default to the shared switch, so a subclass can lock them together or override each one
        // separately.
        return this.ReadOnlyRegionGroundSnowLoadProps;
      }
    }

    /// <summary>
    /// Whether or not the ground snow load props are read only 
    /// </summary>
    [Browsable( false )]
    public virtual bool ReadOnlyRegion
    {
      get
      {
        return this.ReadOnlyRegionGroundSnowLoadProps;
      }
    }
    
    /// <summary>
    /// Whether or not the ground snow load props are read only 
    /// </summary>
    [Browsable( false )]
    public virtual bool ReadOnlyAltitude
    {
      get
      {
        return this.ReadOnlyRegionGroundSnowLoadProps;
      }
    }

    /// <summary>
    /// Whether or not the ground snow load props are read only 
    /// </summary>
    [Browsable( false )]
    public virtual bool ReadOnlyGroundSnow
    {
      get
      {
        return this.ReadOnlyRegionGroundSnowLoadProps;
      }
    }

    /// <summary>
    /// Control editing of groundSnowSnowprops.
    /// </summary>
    protected virtual bool EditGroundSnow { get { return true; } }

    /// <summary>
    /// DisplayName for Terrain Category.
    /// </summary>
    [Browsable( false )]
    public virtual string TerrainCategoryDisplayName
    {
      get
      {
        return Strings.Text( (Enum)BuildingCodeStrings.RegionSnowLoadProps_TerrainCategory_Name );
      }
    }

    /// <summary>
    /// Description of Terrain Category.
    /// </summary>
    [Browsable( false )]
    public virtual string TerrainCategoryDescription
    {
      get
      {
        return Strings.Text( (Enum)BuildingCodeStrings.RegionSnowLoadProps_TerrainCategory_Descr );
      }
    }

    /// <summary>
    /// DisplayName for Snow Region Type.
    /// </summary>
    [Browsable( false )]
    public virtual string SnowRegionTypeDisplayName
    {
      get
      {
        return Strings.Text( (Enum)BuildingCodeStrings.RegionSnowLoadProps_SnowRegionType_Name );
      }
    }

    /// <summary>
    /// Description of Snow Region Type.
    /// </summary>
    [Browsable( false )]
    public virtual string SnowRegionTypeDescription
    {
      get
      {
        return Strings.Text( (Enum)BuildingCodeStrings.RegionSnowLoadProps_SnowRegionType_Descr );
      }
    }

    /// <summary>
    /// Sort hint for snow region type..
    /// </summary>
    [Browsable( false )]
    public virtual int SortHintSnowRegionType
    {
      get
      {
        // Together with the fixed hints 2 and 4 and the terrain hint 8, this keeps the order
        // region, altitude, terrain category, snow region type, ground snow.
        return 9;
      }
    }

    /// <summary>
    /// Sort hint for terrain Category.
    /// </summary>
    [Browsable( false )]
    public virtual int SortHintTerrainCategory
    {
      get
      {
        return 8;
      }
    }

    /// <summary>
    /// Sort hint for ground snow load.
    /// </summary>
    [Browsable( false )]
    public virtual int SortHintGroundSnowLoad
    {
      get
      {
        return 10;
      }
    }

    /// <summary>
    /// Whether to display the terrain category
    /// </summary>
    [Browsable( false )]
    public virtual bool ShowTerrainCategory
    {
      get
      {
        // Terrain category and snow region type are shown whenever the region group is shown,
        // unless a subclass overrides this.
        return this.DisplayRegionGroundSnowLoadProps;
      }
    }

    /// <summary>
    /// Whether to display the snow region type
    /// </summary>
    [Browsable( false )]
    public virtual bool ShowSnowRegionType
    {
      get
      {
        return this.DisplayRegionGroundSnowLoadProps;
      }
    }

    #region Editable Region Properties
    /// <summary>
    /// Gives access to the Ground Snow Loading Region Type property.
    /// </summary>
    [DisplayProperties.SortHintAttribute( 2 )]
    [DisplayProperties.CategorySortHintAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_GroundSnowValues_CategoryName, 50 )]
    [LocDisplayNameAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_Region_Name )]
    [LocDescriptionAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_Region_Descr )]
    [RefreshPropertiesAttribute( RefreshProperties.All )]
    [DynamicBrowsableAttribute( "DisplayRegionGroundSnowLoadProps" )]
    [DynamicReadOnlyAttribute( "ReadOnlyRegion" )]
    public EnumPicker DisplayRegion
    {
      get
      {
        // The region picker is narrowed to the general region's own list; ASAdditional and any
        // other general region offer the full enum.
        switch ( this.ContainedProps.GeneralRegion )
        {
          case RegionGroundSnowLoadingProperties.GeneralRegionType.AS:
            return RegionGroundSnowLoadingProperties.GetAustraliaRegionsEnumPicker( this.ContainedProps.Region );
          case RegionGroundSnowLoadingProperties.GeneralRegionType.NZS:
            return RegionGroundSnowLoadingProperties.GetNewZealandRegionsEnumPicker( this.ContainedProps.Region );
          case RegionGroundSnowLoadingProperties.GeneralRegionType.ASAdditional:
            return new EnumPicker( this.ContainedProps.Region );
        }
        return new EnumPicker( this.ContainedProps.Region );
      }
      set
      {
        // The setter casts CurrentData directly, so the picker must hold a RegionType value or the
        // cast throws.
        this.ContainedProps.Region = (RegionGroundSnowLoadingProperties.RegionType)value.CurrentData;
        // RefreshProperties.All makes the grid re-read every property after a change, so a hook
        // here can change what other rows show.
        PostRegionTypeUpdate();
      }
    }

    /// <summary>
    /// Gives access to the Altitude property.
    /// </summary>
    [DisplayProperties.SortHintAttribute( 4 )]
    [DisplayProperties.CategorySortHintAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_GroundSnowValues_CategoryName, 50 )]
    [LocDisplayNameAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_Altitude_Name )]
    [LocDescriptionAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_Altitude_Descr )]
    [RefreshPropertiesAttribute( RefreshProperties.All )]
    [DynamicBrowsableAttribute( "DisplayRegionGroundSnowLoadProps" )]
    [DynamicReadOnlyAttribute( "ReadOnlyAltitude" )]
    public BigDistance DisplayAltitude
    {
      get
      {
        // Altitude is bounded to 0 to 2000 m, converted to internal length units so the limit
        // stays the same whatever unit is displayed.
        return new BigDistance( this.ContainedProps.Altitude, 0.0f, UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>( 2000f, LengthMeasurementUnit.Meter ) );
      }
      set
      {
        this.ContainedProps.Altitude = value.Value;
        PostAltitudeUpdate();
      }
    }

    /// <summary>
    /// Gives access to the snow region type property.
    /// </summary>
    [DynamicSortHintAttribute( "SortHintSnowRegionType" )]
    [DisplayProperties.CategorySortHintAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_GroundSnowValues_CategoryName, 50 )]
    [DynamicDisplayNameAttribute( "SnowRegionTypeDisplayName" )]
    [DynamicDescriptionAttribute( "SnowRegionTypeDescription" )]
    [RefreshPropertiesAttribute( RefreshProperties.All )]
    [DynamicBrowsableAttribute( "ShowSnowRegionType" )]
    [DynamicReadOnlyAttribute( "ReadOnlySnowRegionType" )]
    public EnumPicker DisplaySnowRegionType
    {
      get
      {
        return new EnumPicker( this.ContainedProps.SnowRegion );
      }
      set
      {
        this.ContainedProps.SnowRegion = (RegionGroundSnowLoadingProperties.SnowRegionType)value.CurrentData;
        PostSnowRegionTypeUpdate();
      }
    }

    /// <summary>
    /// Gives access to the Terrain Category property.
    /// </summary>
    [DynamicSortHintAttribute( "SortHintTerrainCategory" )]
    [DisplayProperties.CategorySortHintAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_GroundSnowValues_CategoryName, 50 )]
    [DynamicDisplayNameAttribute( "TerrainCategoryDisplayName" )]
    [DynamicDescriptionAttribute( "TerrainCategoryDescription" )]
    [RefreshPropertiesAttribute( RefreshProperties.All )]
    [DynamicBrowsableAttribute( "ShowTerrainCategory" )]
    [DynamicReadOnlyAttribute( "ReadOnlyRegionGroundSnowLoadProps" )]
    public EnumPicker DisplayTerrainCategory
    {
      get
      {
        // Only the AS and NZS general regions are limited to the three ground snow depth terrain
        // categories; other regions list the whole enum.
        if ( this.ContainedProps.GeneralRegion == RegionGroundSnowLoadingProperties.GeneralRegionType.AS || this.ContainedProps.GeneralRegion == RegionGroundSnowLoadingProperties.GeneralRegionType.NZS )
        {
          return new EnumPicker( this.ContainedProps.TerrainCategory, (Enum)RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth,
                                                 (Enum)RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth,
                                                 (Enum)RegionGroundSnowLoadingProperties.TerrainCategoryType.IncreaseOfGroundSnowDepth );
        }
        else
        {
          return new EnumPicker( this.ContainedProps.TerrainCategory );
        }
      }
      set
      {
        this.ContainedProps.TerrainCategory = (RegionGroundSnowLoadingProperties.TerrainCategoryType)value.CurrentData;
        PostTerrainCategoryUpdate();
      }
    }

    /// <summary>
    /// Gives access to the ground snow property.
    /// </summary>
    [DynamicSortHintAttribute( "SortHintGroundSnowLoad" )]
    [DisplayProperties.CategorySortHintAttribute( (object)BuildingCodeStrings.RegionSnowLoadProps_GroundSnowValues_CategoryName, 50 )]
    [DynamicDisplayNameAttribute( "GroundSnowLoadDisplayName" )]
    [DynamicDescriptionAttribute( "GroundSnowLoadDesrciption" )]
    [DynamicBrowsableAttribute( "DisplayRegionGroundSnowLoadProps" )]
    [DynamicReadOnlyAttribute( "ReadOnlyGroundSnow" )]
    public Pressure DisplayGroundSnow
    {
      get
      {
        // The lower bound comes from the contained props and the upper bound is 50 psf in internal
        // units, so the allowed range can change with the other settings.
        return new Pressure( this.ContainedProps.GroundSnowLoad, this.ContainedProps.MinimumAllowedGroundSnowLoad(), UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>( 50f, PressureMeasurementUnit.PoundsPerSquareFeet ) );
      }
      // Unlike the other setters this one calls no post-update hook and the property has no
      // RefreshProperties attribute, so dependent rows are not refreshed by it.
      set
      {
        this.ContainedProps.GroundSnowLoad = value.Value;
      }
    }
    #endregion

    #region PostUpdate Methods
    /// <summary>
    /// Triggers things after the altitude property updates.
    /// </summary>
    protected virtual void PostAltitudeUpdate()
    {
    }

    /// <summary>
    /// Triggers things after the Region updates.
    /// </summary>
    protected virtual void PostRegionTypeUpdate()
    {
    }

    /// <summary>
    /// Triggers things after the terrain category updates.
    /// </summary>
    protected virtual void PostTerrainCategoryUpdate()
    {
    }

    /// <summary>
    /// Triggers things after the snow region type updates.
    /// </summary>
    protected virtual void PostSnowRegionTypeUpdate()
    {
    }

    #endregion
  }
}
