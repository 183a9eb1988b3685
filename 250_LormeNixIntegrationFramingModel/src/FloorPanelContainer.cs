/*
 * Describes one floor panel as a Group: its floor container and level identity, associated and
 * decking-sheet entity IDs, lifting points, weight, annotations, member holes, nailing lines and
 * contacting members. The explicit IFloorPanelContainer members forward to the public properties,
 * exposing the ID lists as IEnumerable<Guid> and the lifting points through their interface. The
 * two ID lists and the lifting points start non-null. The annotation list and the other
 * enumerables start null until they are assigned.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Integration.FramingModel.MarkupInterfaces;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class FloorPanelContainer : Group, IFloorPanelContainer
  {
    /// <summary>
    /// These lists are created with the object and have no setter, so IDs are added to the list
    /// returned by the getter.
    /// </summary>
    private List<Guid> _associatedEntitiyIDs = new List<Guid>();
    private List<Guid> _deckingSheetEntitiyIDs = new List<Guid>();
    /// <summary>
    /// Guid.Empty and empty strings, rather than null, mark a container or level that has not been
    /// set.
    /// </summary>
    private Guid _floorContainerID = Guid.Empty;
    private string _floorContainerName = String.Empty;
    private Guid _levelID = Guid.Empty;
    private string _levelName = String.Empty;
    private FloorPanelLiftingPoints _floorPanelLiftingPoints = new FloorPanelLiftingPoints();
    private float _floorPanelWeight;
    /// <summary>
    /// There is no initializer, so the list stays null until TextAnnotationsList is assigned.
    /// </summary>
    private System.Collections.Generic.List<ITextAnnotation> _textAnnotationsList;
    /// <summary>
    /// These enumerables are stored as given; a deferred query assigned here runs again every time
    /// it is enumerated.
    /// </summary>
    private IEnumerable<IMemberHole> _memberHoles;
    private IEnumerable<INailingLine> _nailingLines;
    private IEnumerable<IContactingMember> _contactingMembers;
    private IEnumerable<IContactingMember> _adjacentFloorPanels;

    IEnumerable<Guid> IFloorPanelContainer.AssociatedEntityIDs
    {
      get { return AssociatedEntityIDs; }
    }

    IEnumerable<Guid> IFloorPanelContainer.DeckingSheetEntityIDs
    {
      get { return DeckingSheetEntityIDs; }
    }

    Guid IFloorPanelContainer.FloorContainerID
    {
      get { return FloorContainerID; }
    }

    string IFloorPanelContainer.FloorContainerName
    {
      get { return FloorContainerName; }
    }

    Guid IFloorPanelContainer.LevelID
    {
      get { return LevelID; }
    }

    string IFloorPanelContainer.LevelName
    {
      get { return LevelName; }
    }

    /// <summary>
    /// Hands back the concrete lifting points through their interface; if the public setter was
    /// given null, this returns null too.
    /// </summary>
    IFloorPanelLiftingPoints IFloorPanelContainer.FloorPanelLiftingPoints
    {
      get { return FloorPanelLiftingPoints; }
    }

    float IFloorPanelContainer.FloorPanelWeight
    {
      get { return FloorPanelWeight; }
    }
    
    public List<Guid> AssociatedEntityIDs
    {
      get { return _associatedEntitiyIDs; }
    }

    public List<Guid> DeckingSheetEntityIDs
    {
      get { return _deckingSheetEntitiyIDs; }
    }

    public Guid FloorContainerID
    {
      get { return _floorContainerID; }
      set { _floorContainerID = value; }
    }

    public string FloorContainerName
    {
      get { return _floorContainerName; }
      set { _floorContainerName = value; }
    }

    public Guid LevelID
    {
      get { return _levelID; }
      set { _levelID = value; }
    }

    public string LevelName
    {
      get { return _levelName; }
      set { _levelName = value; }
    }
    
    /// <summary>
    /// The setter replaces the whole object; the default instance starts with an empty lifting
    /// point list.
    /// </summary>
    public FloorPanelLiftingPoints FloorPanelLiftingPoints
    {
      get { return _floorPanelLiftingPoints; }
      set { _floorPanelLiftingPoints = value; }
    }

    public float FloorPanelWeight
    {
      get { return _floorPanelWeight; }
      set { _floorPanelWeight = value; }
    }

    public List<ITextAnnotation> TextAnnotationsList
    {
      get { return _textAnnotationsList; }
      set { _textAnnotationsList = value; }
    }

    public IEnumerable<IMemberHole> MemberHoles
    {
      get { return _memberHoles; }
      set { _memberHoles = value; }
    }

    public IEnumerable<INailingLine> NailingLines
    {
      get { return _nailingLines; }
      set { _nailingLines = value; }
    }

    public IEnumerable<IContactingMember> ContactingMembers
    {
      get { return _contactingMembers; }
      set { _contactingMembers = value; }
    }

    public IEnumerable<IContactingMember> AdjacentFloorPanels
    {
      get { return _adjacentFloorPanels; }
      set { _adjacentFloorPanels = value; }
    }
  }
}
