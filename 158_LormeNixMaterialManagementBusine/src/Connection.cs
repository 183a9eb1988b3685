/*
 * Defines a fixing record that places a fastener on a connector piece, and a composite connector
 * that owns its pieces and linked connectors. ConnectionFixingInfo can be built from live objects,
 * taking the ids of the parent and the fastener and keeping the fastener reference. It can also be
 * built from stored ids plus a timestamp; then Fastener stays null until the internal setter
 * attaches one. Connector keeps mutable EntityCollections that internal code fills through
 * GetConnectorPieces and GetLinkedConnectors. Public callers see lazily created read-only wrappers
 * over those same collections. CreateCompositeMemberIds gathers the distinct material ids
 * reachable from the pieces, their fixings and the linked connectors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common;
using LormeNix.Foundation.UI.Converters;
using Newtonsoft.Json;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  /// <summary>
  /// The position is kept twice: as PosX and PosY, and as a PointF that both constructors build
  /// from the same two floats.
  /// </summary>
  [Serializable]
  public class ConnectionFixingInfo : CacheableEntity, IFixingInfo
  {
    private Guid _fastenersId;
    /// <summary>
    /// With the parameterless constructor these defaults remain: an empty parts id, a position
    /// order of -1, a Guid.Empty ConnectionsID and a null fastener.
    /// </summary>
    private readonly string _connectionPartsID = string.Empty;
    private readonly int _positionOrder = -1;

    [Associate(true)]
    private IFastener _fastener;
    private readonly SideEnum _side;
    private readonly float _posX;
    private readonly float _posY;
    private readonly bool _isRemovable;
    private readonly int _count;

    public ConnectionFixingInfo() { }

    /// <summary>
    /// No entity id goes to the base here, unlike the storage constructor, and no timestamp is set.
    /// Both parent and fastener are dereferenced at once, so passing null for either throws.
    /// </summary>
    public ConnectionFixingInfo(ConnectorPiece parent, Fastener fastener, string hangerPartsID, int positionOrder, SideEnum side, float posX, float posY, bool isRemovable, int count)
      : this()
    {
      ConnectionsID = parent.Id;
      _fastener = fastener;
      _fastenersId = fastener.Id;
      _connectionPartsID = hangerPartsID;
      _positionOrder = positionOrder;
      _side = side;
      _posX = posX;
      _posY = posY;
      Position = new PointF(posX, posY);
      _isRemovable = isRemovable;
      _count = count;
    }

    /// <summary>
    /// This path takes the record's id and timestamp, but it leaves _fastener null. Fastener
    /// therefore returns null until the setter assigns one, while FastenersId is already filled.
    /// </summary>
    public ConnectionFixingInfo(Guid hangerFixingInfosId, Guid connectorPiecesID, string hangerPartsID, int positionOrder,
      Guid fastenersId, SideEnum side, float posX, float posY, bool isRemovable, int count, SqlBinary timeStamp)
      : base(hangerFixingInfosId)
    {
      ConnectionsID = connectorPiecesID;
      _connectionPartsID = hangerPartsID;
      _positionOrder = positionOrder;
      _fastenersId = fastenersId;
      _side = side;
      _posX = posX;
      _posY = posY;
      Position = new PointF(posX, posY);
      _isRemovable = isRemovable;
      _count = count;
      TimeStamp = timeStamp;
    }

    public Guid ConnectionsID { get; private set; }

    public string ConnectionPartsID
    {
      get { return _connectionPartsID; }
    }

    public int PositionOrder
    {
      get { return _positionOrder; }
    }

    public Guid FastenersId
    {
      get
      {
        return _fastenersId;
      }
    }

    [JsonIgnore]
    public IFastener Fastener
    {
      get
      {
        return _fastener;
      }
      // A null value or the same reference is ignored, so the fastener can't be cleared once it is
      // set. Only the reference is replaced; FastenersId keeps the id given at construction.
      internal set
      {
        if (value != null && _fastener != value)
        {
          _fastener = value;
        }
      }
    }

    public SideEnum Side
    {
      get { return _side; }
    }

    public float PosX
    {
      get { return _posX; }
    }

    public float PosY
    {
      get { return _posY; }
    }

    /// <summary>
    /// This is assigned only in the constructors, from posX and posY.
    /// </summary>
    public PointF Position { get; private set; }

    public bool IsRemovable
    {
      get { return _isRemovable; }
    }

    public int Count
    {
      get { return _count; }
    }
  }

  [Serializable]
  [IncludeInOutputGroup("material")]
  public class Connector : LormeNixComposite, IConnector
  {
    /// <summary>
    /// The backing list that internal code fills; the public LinkedConnectors wrapper is a live
    /// view of it.
    /// </summary>
    private readonly EntityCollection<IConnector> _linkedConnectors = new EntityCollection<IConnector>();
    [Associate(true)]
    private ReadOnlyObservableCollection<IConnector> _readOnlyLinkedConnectors;

    private readonly EntityCollection<IConnectorPiece> _connectorPieces = new EntityCollection<IConnectorPiece>();
    [Associate(true)]
    private ReadOnlyObservableCollection<IConnectorPiece> _readOnlyConnectorPieces;

    public Connector() { }

    public Connector(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias,
      Guid? imagesID, object image, short prioritySort, bool isObsolete, SqlBinary timestamp)
      : base(materialsId, name, description, alias, string.Empty, imagesID, image, materialCategoriesId, Guid.Empty, prioritySort, isObsolete, timestamp)
    { }

    [ExcludeFromOutput]
    public override MaterialClassType MaterialClassType
    {
      get
      {
        return MaterialClassType.Composite;
      }
    }

    [ExcludeFromOutput]
    public IReadOnlyList<IConnector> LinkedConnectors
    {
      get
      {
        // The wrapper is created on first read and then reused. Because it wraps the source
        // instead of copying it, items added later through GetLinkedConnectors still show up here.
        if (_readOnlyLinkedConnectors == null)
        {
          _readOnlyLinkedConnectors = new ReadOnlyObservableCollection<IConnector>(_linkedConnectors);
        }

        return _readOnlyLinkedConnectors;
      }
    }
    
    public IReadOnlyList<IConnectorPiece> ConnectorPieces
    {
      get
      {
        if (_readOnlyConnectorPieces == null)
        {
          _readOnlyConnectorPieces = new ReadOnlyObservableCollection<IConnectorPiece>(_connectorPieces);
        }

        return _readOnlyConnectorPieces;
      }
    }

    /// <summary>
    /// Both internal accessors hand out the live mutable collections, so any change made through
    /// them is seen at once by the public read-only lists.
    /// </summary>
    internal EntityCollection<IConnector> GetLinkedConnectors()
    {
      return _linkedConnectors;
    }

    internal EntityCollection<IConnectorPiece> GetConnectorPieces()
    {
      return _connectorPieces;
    }

    /// <summary>
    /// The HashSet removes duplicates. Example: two pieces share member material M and each has a
    /// fixing with fastener F, so the result is {M, F}. OfType keeps only concrete ConnectorPiece,
    /// ConnectionFixingInfo and Connector instances, and other implementations are skipped. A
    /// linked connector adds its own Id, not its members' ids. childConnectorPieces is a deferred
    /// query and is enumerated twice.
    /// </summary>
    protected override IEnumerable<Guid> CreateCompositeMemberIds()
    {
      var connectorMaterialIds = new HashSet<Guid>();

      var childConnectorPieces = ConnectorPieces.OfType<ConnectorPiece>();
      connectorMaterialIds.UnionWith(childConnectorPieces.Select(cp => cp.MemberMaterialID));
      connectorMaterialIds.UnionWith(childConnectorPieces.SelectMany(cp => cp.Fixings).OfType<ConnectionFixingInfo>().Select(cfi => cfi.FastenersId));
      connectorMaterialIds.UnionWith(LinkedConnectors.OfType<Connector>().Select(lc => lc.Id));
      return connectorMaterialIds;
    }
  }
}
