namespace LormeNix.ConnectionDesign.Data
{
  using System;
  using System.Xml.Serialization;
  using ConnectionDesign.Objects;
  using ConnectionDesign.XmlDatabase;
  using EntityType.BusinessEntities;

  /// <summary>
  /// Nail location to be used by hangers.
  /// </summary>
  public class HangerFixingConnector : XmlDatabaseObject
  {

    private int _memberIndex;
    private int _connectorIndex;
    private HangerConnectionSide _hangerConnectionSide;
    private bool _removableConnector;
    private int _connectorQty;
    private float _x;
    private float _y;
    private Guid _connectorId;
    /// <summary>
    /// Guid.Empty means no member is assigned; it is compared like any other id.
    /// </summary>
    private Guid _memberId = Guid.Empty;
    /// <summary>
    /// Defaults to true, so a new connector position is in use until it is switched off.
    /// </summary>
    private bool _isInUse = true;

    /// <summary>
    /// Initializes a new instance of the HangerFixingConnector class.
    /// </summary>
    public HangerFixingConnector()
      : base()
    {
    }

    /// <summary>
    /// Gets or sets the MemberIndex.
    /// </summary>
    public int MemberIndex
    {
      get
      {
        return this._memberIndex;
      }

      set
      {
        this._memberIndex = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorIndex.
    /// </summary>
    public int ConnectorIndex
    {
      get
      {
        return this._connectorIndex;
      }

      set
      {
        this._connectorIndex = value;
      }
    }

    /// <summary>
    /// Gets or sets the HangerConnectionSide.
    /// </summary>
    public HangerConnectionSide HangerConnectionSide
    {
      get
      {
        return this._hangerConnectionSide;
      }

      set
      {
        this._hangerConnectionSide = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the connector is removable.
    /// </summary>
    public bool RemovableConnector
    {
      get
      {
        return this._removableConnector;
      }

      set
      {
        this._removableConnector = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorQty.
    /// </summary>
    public int ConnectorQty
    {
      get
      {
        return this._connectorQty;
      }

      set
      {
        this._connectorQty = value;
      }
    }

    /// <summary>
    /// Gets or sets the XLocation.
    /// </summary>
    public float X
    {
      get
      {
        return this._x;
      }

      set
      {
        this._x = value;
      }
    }

    /// <summary>
    /// Gets or sets the YLocation.
    /// </summary>
    public float Y
    {
      get
      {
        return this._y;
      }

      set
      {
        this._y = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorId.
    /// </summary>
    public Guid ConnectorId
    {
      get
      {
        return this._connectorId;
      }

      set
      {
        this._connectorId = value;
      }
    }

    /// <summary>
    /// Gets or sets the MemberId.
    /// </summary>
    public Guid MemberId
    {
      get
      {
        return this._memberId;
      }

      set
      {
        this._memberId = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the specified connector an be used.
    /// </summary>
    public bool IsInUse
    {
      get
      {
        return this._isInUse;
      }

      set
      {
        this._isInUse = value;
      }
    }

    /// <summary>
    /// Determines whether the specified value equals this instance.
    /// </summary>
    public override bool DataEquals(object obj)
    {
      // Only a null obj yields false here, because this is never null in an instance method.
      if (this == null || obj == null)
      {
        return false;
      }

      if (this.GetType() != obj.GetType())
      {
        return false;
      }

      HangerFixingConnector fixingConnector = (HangerFixingConnector)obj;
      // Every stored field takes part, and X and Y are compared exactly, so a position that
      // differs only by float rounding makes the records unequal.
      if (this.MemberIndex.Equals(fixingConnector.MemberIndex) &&
        this.ConnectorIndex.Equals(fixingConnector.ConnectorIndex) &&
        this.HangerConnectionSide.Equals(fixingConnector.HangerConnectionSide) &&
        this.X.Equals(fixingConnector.X) &&
        this.Y.Equals(fixingConnector.Y) &&
        this.RemovableConnector.Equals(fixingConnector.RemovableConnector) &&
        this.ConnectorQty.Equals(fixingConnector.ConnectorQty) &&
        this.ConnectorId.Equals(fixingConnector.ConnectorId) &&
        this.MemberId.Equals(fixingConnector.MemberId) &&
        this.IsInUse.Equals(fixingConnector.IsInUse))
      {
        return true;
      }
      return false;
    }
  }
}
