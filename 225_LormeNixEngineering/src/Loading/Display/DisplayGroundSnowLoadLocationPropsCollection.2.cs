using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using System;

namespace LormeNix.Engineering.Loading.Display
{
  /// <summary>
  /// Encapsulates <see cref="GroundSnowLoadLocationPropsCollection"/>.
  /// </summary>
  /// <remarks>Created for the use of <see cref="LormeNix.UI.StdGUI"/> to make display properties for the GroundSnowLoadLocationPropsCollection.</remarks>
  /// <remarks>Inherits from <see cref="DisplayPropertiesBase"/> in order to represent a node of the GroundSnow design library in the Design Loads section of the Library.</remarks>
  public class DisplayGroundSnowLoadLocationPropsCollection : DisplayPropertiesBase
  {
    // member vars
    private GroundSnowLoadLocationPropsCollection containedProps;

    /// <summary>
    /// Gets a reference to the <see cref="GroundSnowLoadLocationPropsCollection"/>.
    /// </summary>
    [System.ComponentModel.Browsable( false )]
    public GroundSnowLoadLocationPropsCollection ContainedProps
    {
      get
      {
        return this.containedProps;
      }
    }

    /// <summary>
    /// Initializes a new instance of <see cref="DisplayGroundSnowLoadLocationPropsCollection"/> class.
    /// </summary>
    public DisplayGroundSnowLoadLocationPropsCollection()
      : this( new GroundSnowLoadLocationPropsCollection() )
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="DisplayGroundSnowLoadLocationPropsCollection"/> class,
    /// using the supplied object.
    /// </summary>
    /// <param name="props">The <see cref="GroundSnowLoadLocationPropsCollection"/> being encapsulated.</param>
    public DisplayGroundSnowLoadLocationPropsCollection( GroundSnowLoadLocationPropsCollection props )
    {
      // The wrapper keeps its own copy of the collection, so edits made through the display tree
      // do not reach the caller's object until they are read back.
      this.containedProps = new GroundSnowLoadLocationPropsCollection( props );

      // Actions are registered before any child is added, so the collection offers the New action
      // even when the source collection is empty.
      this.AddLibraryActions();

      // Items that are not GroundSnowLoadLocationProperties are skipped without error, so the
      // display tree can hold fewer children than the source collection.
      foreach ( PropertiesBase current in props )
      {
        GroundSnowLoadLocationProperties groundSnowLoadLocProps = current as GroundSnowLoadLocationProperties;
        if ( groundSnowLoadLocProps != null )
        {
          // Each child wraps a fresh copy of its location, separate from both the caller's item
          // and the copy held in containedProps.
          DisplayGroundSnowLoadLocationProperties displayProp = new DisplayGroundSnowLoadLocationProperties( new GroundSnowLoadLocationProperties( groundSnowLoadLocProps ) );
          this.Add( displayProp );
        }
      }

      // Sorting once after all children are added fixes the tree order; children added later
      // through Add are not re-sorted here.
      this.Sort();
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
        return typeof( DisplayGroundSnowLoadLocationPropsCollection ).ToString();
      }
    }

    /// <summary>
    /// Only the New action is mapped; any other action value yields null, which AddLibraryActions
    /// would add to Actions as is.
    /// </summary>
    public static ObjectAction GetObjectAction( DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction action )
    {
      switch ( action )
      {
        case DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New:
          return new ObjectAction(
            Strings.Text( (Enum)BuildingCodeStrings.GroundSnowLoadLocProps_New_ActionName ),
            ActionType.StandardMenu,
            GetEventHandler( DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New ) );
      }

      return null;
    }

    /// <summary>
    /// Returns null for every action except New, mirroring GetObjectAction.
    /// </summary>
    public static ObjectActionTriggeredEventHandler GetEventHandler( DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction action )
    {
      switch ( action )
      {
        case DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New:
          return new ObjectActionTriggeredEventHandler( NewGroundSnowLoadLocation );
      }
      return null;
    }

    /// <summary>
    /// Does nothing when the context is not this collection type, so the handler is inert if
    /// attached elsewhere.
    /// </summary>
    public static void NewGroundSnowLoadLocation( IDisplayProperties context, IDisplayProperties container )
    {
      DisplayGroundSnowLoadLocationPropsCollection locCol = context as DisplayGroundSnowLoadLocationPropsCollection;
      if ( locCol != null )
      {
        // The new location is created from the collection name, so the name decides which kind of
        // location defaults are used.
        DisplayGroundSnowLoadLocationProperties newLocProps = DisplayGroundSnowLoadLocationProperties.GetDisplayProps( locCol.ContainedProps.Name );
        // Marked New so the item is treated as not yet stored until it is saved.
        newLocProps.PropertyState = DisplayPropertiesState.New;
        locCol.Add( newLocProps );
        // Listeners are raised only after the item is in the collection, so a handler sees it
        // already added.
        locCol.TriggerItemAdded( newLocProps );
      }
    }

    /// <summary>
    /// Adds context menu actions for this class.
    /// </summary>
    private void AddLibraryActions()
    {
      ObjectAction newLocPropsAction = GetObjectAction( DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New );
      this.Actions.Add( newLocPropsAction );
    }
  }
}
