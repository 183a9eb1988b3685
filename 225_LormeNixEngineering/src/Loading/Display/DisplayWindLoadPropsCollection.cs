using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.Loading.Display
{
  /// <summary>
  /// This display wind load is for use within the application.
  /// </summary>
  public class DisplayWindLoadPropsCollection : DisplayPropertiesBase
  {
    // member vars
    private WindLoadPropsCollection containedProps;

    /// <summary>
    /// Gets a reference to the <see cref="WindLoadPropsCollection"/>.
    /// </summary>
    [System.ComponentModel.Browsable( false )]
    public WindLoadPropsCollection ContainedProps
    {
      get
      {
        return this.containedProps;
      }
    }

    /// <summary>
    /// Initializes a new instance of <see cref="DisplayWindLoadPropsCollection"/> class.
    /// </summary>
    public DisplayWindLoadPropsCollection()
      : this( new WindLoadPropsCollection() )
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="DisplayWindLoadPropsCollection"/> class,
    /// using the supplied object.
    /// </summary>
    /// <param name="props">The <see cref="WindLoadPropsCollection"/> being encapsulated.</param>
    public DisplayWindLoadPropsCollection( WindLoadPropsCollection props )
    {
      // The collection is copied, so edits stay in this wrapper until read back.
      this.containedProps = new WindLoadPropsCollection( props );

      // The children are built from the source argument, not from the copy, and each wraps a
      // further copy.
      foreach ( PropertiesBase current in props )
      {
        WindLoadProperties windLoadProps = current as WindLoadProperties;
        if ( windLoadProps != null )
        {
          // Each child gets the source collection name, which sets its AS or NZ behaviour.
          DisplayWindLoadProperties displayProp = new DisplayWindLoadProperties( new WindLoadProperties( windLoadProps ), props.Name );
          // Unlike the ground snow collection, children are not sorted and no context actions are
          // added.
          this.Add( displayProp );
        }
      }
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

    /// <summary>
    /// Gets the name used as the tree node title. Overriden from the base DisplayProperties class.
    /// </summary>
    [System.ComponentModel.Browsable( false )]
    public override string DisplayPropertyName
    {
      get
      {
        return this.ContainedProps.Name;
      }
    }

    /// <summary>
    /// Gets the type name of this <see cref="DisplayPropertiesBase"/> object.
    /// </summary>
    [System.ComponentModel.Browsable( false )]
    public override string DisplayPropertyTypeName
    {
      get
      {
        return typeof( DisplayWindLoadPropsCollection ).ToString();
      }
    }
  }
}
