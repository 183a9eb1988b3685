using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.PropertySettings;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using System;
using System.ComponentModel;

namespace LormeNix.Engineering.Loading.Display
{
  /// <summary>
  /// Displayed in the GUI.
  /// </summary>
  /// <remarks>Created for the use of <see cref="T:LormeNix.Engineering.AnalysisModel.UI.StdGUI"/> to make display properties for the BattenMaterialsLoadingLibrary.</remarks>
  /// <remarks>Inherits from <see cref="DisplayPropertiesBase"/> in order to show in the Materials section as root of this object's tree.</remarks>
  public class DisplayBattenMaterialsLoadingLibrary : PropertyGridListContainer, ILibrarySettings
  {
    // member vars
    private BattenMaterialsLoadingLibrary battenMaterialsLoadingLibrary;

    /// <summary>
    /// Storage size data for the library for use by the storage size viewer control.
    /// </summary>
    [NonSerialized]
    private readonly PropertiesStorageSize _storageSize;

    /// <summary>
    /// Returns the contained BattenMaterialsLoadingLibrary object.
    /// </summary>
    [Browsable( false )]
    public BattenMaterialsLoadingLibrary BattenMaterialsLoadingLibrary
    {
      get
      {
        return this.battenMaterialsLoadingLibrary;
      }
    }

    /// <summary>
    /// This default constructor creates default batten material loading library props.
    /// </summary>
    public DisplayBattenMaterialsLoadingLibrary()
      : this( new BattenMaterialsLoadingLibrary() )
    {
    }

    /// <summary>
    /// Instantiates the Display Batten Materials Loading Library object from the given object.
    /// </summary>
    /// <param name="battenMaterialsLoadingLibProps">Materials loading object with all loading prop collections.</param>
    public DisplayBattenMaterialsLoadingLibrary( BattenMaterialsLoadingLibrary battenMaterialsLoadingLibProps )
    {
      // The library is copied; GetBaseProperties writes the display state back into this copy
      // before returning it.
      this.battenMaterialsLoadingLibrary = new BattenMaterialsLoadingLibrary( battenMaterialsLoadingLibProps );
      // Storage size is computed from this wrapper, and the field is marked NonSerialized so it is
      // not stored with the library.
      this._storageSize = new PropertiesStorageSize( this );

      foreach ( PropertiesBase prop in battenMaterialsLoadingLibrary )
      {
        // Only MaterialLoadingPropsCollection entries become child nodes; any other entries are
        // skipped.
        MaterialLoadingPropsCollection loadingProps = prop as MaterialLoadingPropsCollection;
        if ( loadingProps != null )
        {
          DisplayMaterialLoadingPropsCollection displayLoadingProps = new DisplayMaterialLoadingPropsCollection( loadingProps );
          this.Add( displayLoadingProps );
        }
      }

      this.Sort();
    }

    #region Overriden Members

    /// <summary>
    /// Gets the default actions collection.
    /// </summary>
    /// <returns>The default actions collection.</returns>
    public DefaultActionCollection GetDefaultActions()
    {
      // A new, empty action collection is returned on every call.
      return new DefaultActionCollection();
    }

    /// <summary>
    /// Gets the identifier of the settings storage for this library.
    /// </summary>
    [Browsable( false )]
    public Guid SettingsID { get { return new Guid( "{04143EA0-D6F2-48D1-877F-4AFEC66736C5}" ); } }

    /// <summary>
    /// Indicate whether the storage size of the library should be shown.
    /// </summary>
    [Browsable( false )]
    public bool DisplayStorageData
    {
      get
      {
        return this._storageSize.DisplayStorageData;
      }
    }

    /// <summary>
    /// Gets the storage size information for the library.
    /// </summary>
    [Browsable( false )]
    public PropertiesStorageSize StorageSize
    {
      get
      {
        return this._storageSize;
      }
    }

    /// <summary>
    /// Gets the storage size in MB. Shown on the storage size panel of the PropertyGrid.
    /// </summary>
    [SortHintAttribute( 10 )]
    [DynamicBrowsableAttribute( "DisplayStorageData" ), LocDisplayNameAttribute( (object)BuildingCodeStrings.StorageSizeMB ), LocDescriptionAttribute( (object)BuildingCodeStrings.StorageSizeMBDescription )]
    public string StorageSizeMB
    {
      get
      {
        return this._storageSize.StorageSizeMB;
      }
    }

    /// <summary>
    /// Gets the storage size in GB. Shown on the storage size panel of the PropertyGrid.
    /// </summary>
    [SortHintAttribute( 20 )]
    [DynamicBrowsableAttribute( "DisplayStorageData" ), LocDisplayNameAttribute( (object)BuildingCodeStrings.StorageSizeGB ), LocDescriptionAttribute( (object)BuildingCodeStrings.StorageSizeGBDescription )]
    public string StorageSizeGB
    {
      get
      {
        return this._storageSize.StorageSizeGB;
      }
    }

    /// <summary>
    /// Gets or sets whether or not this DisplayProperties can be viewed in the GUI Explorer tree.
    /// </summary>
    [Browsable( false )]
    public override bool Browsable
    {
      get
      {
        // The node is visible only when the base flag is set and the current configuration matches
        // the given flags; the setter changes only the base flag.
        return ( base.Browsable &&
                 ApplicationConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.MetalPlateCorrelation | LormeNix.Settings.Configuration.Enterprise ) );
      }
      set
      {
        base.Browsable = value;
      }
    }

    /// <summary>
    /// Gets the name used as the tree node title.
    /// </summary>
    [Browsable( false )]
    public override string DisplayPropertyName
    {
      get
      {
        return Strings.Text( (Enum)BuildingCodeStrings.LibMatLoadD_DisplayName );
      }
    }

    /// <summary>
    /// Gets the type name of this object.
    /// </summary>
    [Browsable( false )]
    public override string DisplayPropertyTypeName
    {
      get
      {
        return Strings.Text( (Enum)BuildingCodeStrings.LibMatLoadD_TypeName );
      }
    }

    /// <summary>
    /// Obtains the base props of the contained BattenMaterialsLoadingLibrary object. Overriden from DisplayPropertiesBase.
    /// </summary>
    /// <returns>The contained <see cref="BattenMaterialsLoadingLibrary"/> object.</returns>
    public override PropertiesBase GetBaseProperties()
    {
      // The display state is pushed into the contained library first, so callers get the current
      // edits rather than the state at construction.
      this.Update( this );
      return this.battenMaterialsLoadingLibrary;
    }

    /// <summary>
    /// Updates into an instance of a DisplayBattenMaterialsLoadingLibrary object.
    /// </summary>
    /// <param name="dispBattenMatLdLibProps">Display Batten Materials object to be updated.</param>
    public void Update( DisplayBattenMaterialsLoadingLibrary dispBattenMatLdLibProps )
    {
      this.battenMaterialsLoadingLibrary.Update( dispBattenMatLdLibProps );
    }

    /// <summary>
    /// Adds the specified <see cref="T:IDisplayProperties"/> to this <see cref="T:DisplayPropertiesBase"/>.
    /// </summary>
    /// <param name="a">The <see cref="T:IDisplayProperties"/> to be added to this
    /// <see cref="T:DisplayPropertiesBase"/>.</param>
    public override void Add( IDisplayProperties a )
    {
      base.Add( a );
    }
    #endregion
  }
}
