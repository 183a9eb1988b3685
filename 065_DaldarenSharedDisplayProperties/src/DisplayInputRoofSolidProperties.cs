/*
 * Abstract property-grid wrapper for an InputRoofSolidProperties. It edits a private copy of the
 * input settings and adds a display object for the copy's entity properties as the single
 * composite child. The input rows (plane type, first-member spacing, offset direction and run) are
 * grouped under the category name taken from that child. Their visibility and read-only state are
 * tied by attributes to hidden properties such as CanRun, IsPlaneInputTypeBrowsable and
 * IsOffsetDirReadOnly, and subclasses can override the virtual ones. IsInputGrid and ReadOnly are
 * pushed down to the composite children. NextOffset and FirstOffset turn the offset direction and
 * the spacings into signed distances.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using System.Linq;
using Daldaren.Shared.Arguments;
using static Daldaren.Shared.Units;
using Daldaren.Shared;
using Daldaren.Shared.Init;
using Daldaren.Utility;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.GridDesign;
using Daldaren.Utility.Dimension;

namespace Daldaren.Shared.DisplayProperties
{
  /// <summary>
  /// Serializable object representing DisplayInputRoofSolidProperties
  /// </summary>
  [Serializable]
  public abstract class DisplayInputRoofSolidProperties : CompositeDisplayProperties
  {
    #region data members

    /// <summary>
    /// Starts as a fixed ID, but the constructor overwrites it with the entity display's category
    /// name. The DynamicCategorySortHint attributes below read it through CategoryDataDisplayName.
    /// </summary>
    private Strings.ID categoryDataDisplayName = Strings.ID.EC_JS_INPUT_OFFSET_PROP;

    private InputRoofSolidProperties containedProperties;
    private bool isInputGrid;
    private PlaneType planeInputType;

    #endregion

    #region Constructors

    /// <summary>
    /// clone constructor
    /// </summary>
    /// <param name="src"></param>
    protected DisplayInputRoofSolidProperties( InputRoofSolidProperties src )
    {
      // Works on a copy made by the subclass's CreateCopy, so grid edits do not change the
      // caller's src; src must be non-null.
      this.containedProperties = src.CreateCopy();

      // replace entity properties
      CompositeProperties.Clear();

      // Reading EntityProps on the copy creates the entity object through CreateEntityProps if the
      // copy had none.
      DisplayRoofSolidProperties entityProps = containedProperties.EntityProps.CreateDisplayPropsForCompositeDisplay( null );
      categoryDataDisplayName = entityProps.CategoryDataDisplayName;
      // After the Clear above, this child is the only one and sits at index 0, which
      // EntityCompositeDisplayProps relies on.
      CompositeProperties.Add( entityProps );
    }

        #endregion

    #region Properties

    [Browsable( false )]
    public InputRoofSolidProperties ContainedProperties
    {
      get
      {
        return containedProperties;
      }
      set
      {
        containedProperties = value;
      }
    }

    [Browsable( false )]
    public bool IsInputGrid
    {
      get
      {
        return isInputGrid;
      }
      set
      {
        isInputGrid = value;
        // Only children that are DisplayRoofSolidProperties receive the flag; the as-cast skips
        // the others.
        foreach( object displayProp in CompositeProperties )
        {
          DisplayRoofSolidProperties entityCompProp = displayProp as DisplayRoofSolidProperties;
          if( entityCompProp != null )
          {
            entityCompProp.IsInputGrid = value;
          }
        }
      }
    }

    [Browsable( false )]
    public override bool ReadOnly
    {
      get
      {
        return base.ReadOnly;
      }
      set
      {
        base.ReadOnly = value;

        // The base value is set first, then every child that is a DisplayPropertiesBase gets the
        // same read-only state as this wrapper.
        foreach( object displayProp in CompositeProperties )
        {
          DisplayPropertiesBase dpBase = displayProp as DisplayPropertiesBase;
          if( dpBase != null )
            dpBase.ReadOnly = value;
        }
      }
    }

    [Browsable(false)]
    public float NextOffset
    {
      get
      {
        // Gives a signed spacing: the offset direction's integer value minus one, times Spacing.
        // For example, with Spacing 24, an underlying value of 2 gives 24, 1 gives 0 and 0 gives
        // -24.
        return (((int)ContainedProperties.OffsetDir) - 1) * ContainedProperties.Spacing;
      }
    }

    [Browsable(false)]
    public float FirstOffset
    {
      get
      {
        // When first-member spacing is off, the first offset equals NextOffset. Otherwise the same
        // sign rule is applied to FirstMemberSpacing; for example, value 0 with FirstMemberSpacing
        // 12 gives -12.
        if (!containedProperties.UseFirstMemberSpacing)
          return NextOffset;
        return (((int)ContainedProperties.OffsetDir) - 1) * ContainedProperties.FirstMemberSpacing;
      }
    }

    [Browsable( false )]
    public bool EnableFirstMemberSpacing
    {
      get
      {
        // True only when the flag is on and CanRun also holds; subclasses can make CanRun false.
        return containedProperties.UseFirstMemberSpacing && CanRun;
      }
    }

    [Browsable( false )]
    public Strings.ID CategoryDataDisplayName
    {
      get
      {
        return categoryDataDisplayName;
      }
      set
      {
        categoryDataDisplayName = value;
      }
    }

    [Browsable(false)]
    public bool IsOffsetDirReadOnly
    {
      get
      {
        // The offset direction is read-only when the run type is anything other than Single and
        // the object is viewed as properties; a Single run keeps it editable.
        return ContainedProperties.RunType != InputRunType.Single && ViewedAsProperties;
      }
    }

    [Browsable( false )]
    public virtual bool CanRun
    {
      get
      {
        // Defaults to true. The DynamicBrowsable attributes on the first-member spacing, offset
        // direction and run rows name this property.
        return true;
      }
    }

    [Browsable( false )]
    public virtual bool IsPlaneInputTypeBrowsable
    {
      get
      {
        // Defaults to false; DisplayInputPlaneType's DynamicBrowsable attribute names this
        // property, and subclasses can override it.
        return false;
      }
    }

    [Browsable( false )]
    public PlaneType PlaneInputType
    {
      get { return planeInputType; }
      set { planeInputType = value; }
    }

    [Browsable( false )]
    public DisplayRoofSolidProperties EntityCompositeDisplayProps
    {
      get
      {
        // Casts the first composite child, which the constructor placed there; this throws if the
        // list is empty or that child is another type.
        return (DisplayRoofSolidProperties) CompositeProperties[0];
      }
    }

    #endregion Properties

    [SortHint( 10 )]
    [DynamicCategorySortHint( "CategoryDataDisplayName", 1 )]
    [LocDisplayName( Strings.ID.GRID_PLANE_JOB_SETTING )]
    [LocDescription( Strings.ID.GRIDPLANE_JOB_SETTING_DESCRIPTION )]
    [DynamicBrowsable( "IsPlaneInputTypeBrowsable" )]
    public EnumPicker DisplayInputPlaneType
    {
      get
      {
        // Reads and writes the local planeInputType field, so this choice is not stored in
        // ContainedProperties.
        return new EnumPicker( this.planeInputType, PlaneType.Floor, PlaneType.Roof );
      }
      set
      {
        this.planeInputType = (PlaneType) value.CurrentData;
      }
    }

    /// <summary>
    /// RefreshProperties.All makes the grid read all rows again when the flag changes, so rows that
    /// depend on UseFirstMemberSpacing are evaluated again.
    /// </summary>
    [SortHint( 200 )]
    [DynamicCategorySortHint( "CategoryDataDisplayName", 1 )]
    [LocDisplayName( Strings.ID.EC_JS_FIRST_MEMBER_SPACING ), LocDescription( Strings.ID.EC_JS_FIRST_MEMBER_SPACING_DESC )]
    [RefreshProperties( RefreshProperties.All )]
    [DynamicBrowsable( "CanRun" )]
    public YesNo DisplayUseFirstMemberSpacing
    {
      get { return new YesNo( ContainedProperties.UseFirstMemberSpacing ); }
      set { ContainedProperties.UseFirstMemberSpacing = value.Value; }
    }

    [SortHint( 400 )]
    [DynamicCategorySortHint( "CategoryDataDisplayName", 1 )]
    [LocDisplayName( Strings.ID.GF_SETTING_OFFSET_DIRECTION ), LocDescription( Strings.ID.GF_OFFSET_DIR_TYPE )]
    [DynamicReadOnly( "IsOffsetDirReadOnly" )]
    [DynamicBrowsable( "CanRun" )]
    public EnumPicker DisplayOffsetDir
    {
      get { return new EnumPicker( ContainedProperties.OffsetDir ); }
      // The chosen value is cast to InputDirection and stored in the contained copy, where it
      // feeds NextOffset and FirstOffset.
      set { ContainedProperties.OffsetDir = (InputDirection) value.CurrentData; }
    }

    [SortHint( 410 )]
    [DynamicCategorySortHint( "CategoryDataDisplayName", 1 )]
    [LocDisplayName( Strings.ID.EC_NYOS_RUN ), LocDescription( Strings.ID.EC_SINGLE_RUN_DESC )]
    [DynamicBrowsable( "CanRun" )]
    public EnumPicker DisplayRun
    {
      get { return new EnumPicker( ContainedProperties.RunType ); }
      set { ContainedProperties.RunType = (InputRunType) value.CurrentData; }
    }

    /// <summary>
    /// Get the InputRoofSolidProperties contained in this object
    /// </summary>
    /// <returns>ContainedProperties</returns>
    public override PropertiesBase GetBaseProperties()
    {
      // Returns the edited copy, not the object passed to the constructor.
      return ContainedProperties;
    }

    #region unsorted
    [Browsable( false )]
    public override string DisplayPropertyName
    {
      get
      {
        // Reuses DisplayPropertyTypeName, so both show the same literal text unless a subclass
        // overrides the type name.
        return this.DisplayPropertyTypeName;
      }
    }

    [Browsable( false )]
    public override string DisplayPropertyTypeName
    {
      get
      {
        return "Solid Linear Roof Entity Properties";
      }
    }
    #endregion
  }
}
