namespace LormeNix.ConnectionDesign.Data
{
  using System;
  using System.Xml.Serialization;
  using ConnectionDesign.Interfaces;
  using ConnectionDesign.Objects;
  using ConnectionDesign.XmlDatabase;
  using EntityType.BusinessEntities;

  /// <summary>
  /// Input values to be computed for hanger/hold-down connection.
  /// </summary>
  public class HangerFixingReaction : XmlDatabaseObject
  {
    private Guid _conditionExpressionId = Guid.Empty;
    private string _memberUpDownConnectorTitle = string.Empty;
    private string _memberLeftRightConnectorTitle = string.Empty;
    private string _memberFrontBackConnectorTitle = string.Empty;
    private int _memberIndex;
    private int _designPriority;
    private string _buildingCode = string.Empty;
    private int _woodGroup;
    private float _loadDuration;
    private float _maxDownLoad;
    private float _maxUplift;
    private float _nailDownLoad;
    private float _nailUplift;
    private float _connectorLoad;
    private float _bearingDown;
    private float _bearingUplift;
    private float _maxReactionX;
    private float _horizontalLoad;
    private ReactionCheckMethod _reactionCheckMethod;
    private float _maxLeftLoad;
    private float _maxRightLoad;
    private float _nailLoadLeft;
    private float _nailLoadRight;
    private float _bearingLeft;
    private float _bearingRight;
    private float _maxFrontLoad;
    private float _maxBackLoad;
    private float _nailLoadFront;
    private float _nailLoadBack;
    private float _bearingFront;
    private float _bearingBack;
    private DataMaterialType _materialTypes;
    private float _sideNailingCapacity;

    /// <summary>
    /// Initializes a new instance of the HangerFixingReaction class.
    /// </summary>
    public HangerFixingReaction()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the HangerFixingReaction class.
    /// </summary>
    public HangerFixingReaction(float dol, float maxDown, float maxUp, float bearingDown, float bearingUp, int woodGroup, DataMaterialType materialTypes)
      : base()
    {
      // This constructor sets only load duration, down and uplift limits, bearings, wood group and
      // material types. Every other load and title keeps its default of zero or empty.
      this._bearingDown = bearingDown;
      this._bearingUplift = bearingUp;
      this._loadDuration = dol;
      this._materialTypes = materialTypes;
      this._maxDownLoad = maxDown;
      this._maxUplift = maxUp;
      this._woodGroup = woodGroup;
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
        // The assignment above already stores the value, so zero is stored like any other value.
        // The guarded assignment changes nothing.
        this._memberIndex = value;
        if (value != 0)
        {
          this._memberIndex = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the DesignPriority.
    /// </summary>
    public int DesignPriority
    {
      get
      {
        return this._designPriority;
      }

      set
      {
        this._designPriority = value;
      }
    }

    /// <summary>
    /// Gets or sets the BuildingCode.
    /// </summary>
    public string BuildingCode
    {
      get
      {
        return this._buildingCode;
      }

      set
      {
        this._buildingCode = value;
      }
    }

    /// <summary>
    /// Gets or sets the load duration.
    /// </summary>
    public float LoadDuration
    {
      get
      {
        return this._loadDuration;
      }

      set
      {
        this._loadDuration = value;
      }
    }

    /// <summary>
    /// Gets or sets the downward load.
    /// </summary>
    public float MaxDownLoad
    {
      get
      {
        return this._maxDownLoad;
      }

      set
      {
        this._maxDownLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the uplift.
    /// </summary>
    public float MaxUplift
    {
      get
      {
        return this._maxUplift;
      }

      set
      {
        this._maxUplift = value;
      }
    }

    /// <summary>
    /// Gets or sets the NailDownLoad.
    /// </summary>
    public float NailDownLoad
    {
      get
      {
        return this._nailDownLoad;
      }

      set
      {
        this._nailDownLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the NailUplift.
    /// </summary>
    public float NailUplift
    {
      get
      {
        return this._nailUplift;
      }

      set
      {
        this._nailUplift = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorLoad.
    /// </summary>
    public float ConnectorLoad
    {
      get
      {
        return this._connectorLoad;
      }

      set
      {
        this._connectorLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the BearingDownLoad.
    /// </summary>
    public float BearingDownLoad
    {
      get
      {
        // BearingDownLoad is another name for BearingDown and shares the _bearingDown field, so
        // setting either one changes both.
        return this.BearingDown;
      }

      set
      {
        this.BearingDown = value;         
      }
    }

    /// <summary>
    /// Gets or sets the bearing.
    /// </summary>
    public float BearingDown
    {
      get
      {
        return this._bearingDown;
      }

      set
      {
        this._bearingDown = value;
      }
    }

    /// <summary>
    /// Gets or sets the bearing uplift.
    /// </summary>
    public float BearingUplift
    {
      get
      {
        return this._bearingUplift;
      }

      set
      {
        this._bearingUplift = value;
      }
    }

    /// <summary>
    /// Gets or sets the MaxReactionX.
    /// </summary>
    public float MaxReactionX
    {
      get
      {
        return this._maxReactionX;
      }

      set
      {
        this._maxReactionX = value;
      }
    }

    /// <summary>
    /// Gets or sets the HorizontalLoad.
    /// </summary>
    public float HorizontalLoad
    {
      get
      {
        return this._horizontalLoad;
      }

      set
      {
        this._horizontalLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the WoodGroup.
    /// </summary>
    public int WoodGroup
    {
      get
      {
        return this._woodGroup;
      }

      set
      {
        this._woodGroup = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConditionExpressionId.
    /// </summary>
    public Guid ConditionExpressionId
    {
      get
      {
        return this._conditionExpressionId;
      }

      set
      {
        this._conditionExpressionId = value;
      }
    }

    /// <summary>
    /// Gets or sets the UpDown MemberConnectorTitle.
    /// </summary>
    public string MemberUpDownConnectorTitle
    {
      get
      {
        return this._memberUpDownConnectorTitle;
      }

      set
      {
        this._memberUpDownConnectorTitle = value;
      }
    }

    /// <summary>
    /// Gets or sets the ReactionCheckMethod.
    /// </summary>
    public ReactionCheckMethod ReactionCheckMethod
    {
      get
      {
        return this._reactionCheckMethod;
      }

      set
      {
        this._reactionCheckMethod = value;
      }
    }

    /// <summary>
    /// Gets or sets the MaxLeftLoad.
    /// </summary>
    public float MaxLeftLoad
    {
      get
      {
        return this._maxLeftLoad;
      }

      set
      {
        this._maxLeftLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the MaxRightLoad.
    /// </summary>
    public float MaxRightLoad
    {
      get
      {
        return this._maxRightLoad;
      }

      set
      {
        this._maxRightLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the NailLoadLeft.
    /// </summary>
    public float NailLoadLeft
    {
      get
      {
        return this._nailLoadLeft;
      }

      set
      {
        this._nailLoadLeft = value;
      }
    }

    /// <summary>
    /// Gets or sets the NailLoadRight.
    /// </summary>
    public float NailLoadRight
    {
      get
      {
        return this._nailLoadRight;
      }

      set
      {
        this._nailLoadRight = value;
      }
    }

    /// <summary>
    /// Gets or sets the BearingLeft.
    /// </summary>
    public float BearingLeft
    {
      get
      {
        return this._bearingLeft;
      }

      set
      {
        this._bearingLeft = value;
      }
    }

    /// <summary>
    /// Gets or sets the BearingRight.
    /// </summary>
    public float BearingRight
    {
      get
      {
        return this._bearingRight;
      }

      set
      {
        this._bearingRight = value;
      }
    }

    /// <summary>
    /// Gets or sets the left-right membrer MemberConnectorTitle.
    /// </summary>
    public string MemberConnectorTitle
    {
      get
      {
        // MemberConnectorTitle is another name for MemberLeftRightConnectorTitle; DataEquals
        // compares only the left-right title, so the shared value is checked once.
        return this.MemberLeftRightConnectorTitle;
      }

      set
      {
        this.MemberLeftRightConnectorTitle = value;
      }
    }

    /// <summary>
    /// Gets or sets the Left-Right MemberConnectorTitle.
    /// </summary>
    public string MemberLeftRightConnectorTitle
    {
      get
      {
        return this._memberLeftRightConnectorTitle;
      }

      set
      {
        this._memberLeftRightConnectorTitle = value;
      }
    }

    /// <summary>
    /// Gets or sets the MaxFrontLoad.
    /// </summary>
    public float MaxFrontLoad
    {
      get
      {
        return this._maxFrontLoad;
      }

      set
      {
        this._maxFrontLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the MaxBackLoad.
    /// </summary>
    public float MaxBackLoad
    {
      get
      {
        return this._maxBackLoad;
      }

      set
      {
        this._maxBackLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the NailLoadFront.
    /// </summary>
    public float NailLoadFront
    {
      get
      {
        return this._nailLoadFront;
      }

      set
      {
        this._nailLoadFront = value;
      }
    }

    /// <summary>
    /// Gets or sets the NailLoadBack.
    /// </summary>
    public float NailLoadBack
    {
      get
      {
        return this._nailLoadBack;
      }

      set
      {
        this._nailLoadBack = value;
      }
    }

    /// <summary>
    /// Gets or sets the BearingFront.
    /// </summary>
    public float BearingFront
    {
      get
      {
        return this._bearingFront;
      }

      set
      {
        this._bearingFront = value;
      }
    }

    /// <summary>
    /// Gets or sets the BearingBack.
    /// </summary>
    public float BearingBack
    {
      get
      {
        return this._bearingBack;
      }

      set
      {
        this._bearingBack = value;
      }
    }

    /// <summary>
    /// Gets or sets the Front-Back MemberConnectorTitle.
    /// </summary>
    public string MemberFrontBackConnectorTitle
    {
      get
      {
        return this._memberFrontBackConnectorTitle;
      }

      set
      {
        this._memberFrontBackConnectorTitle = value;
      }
    }

    /// <summary>
    /// Gets or sets the MaterialTypes.
    /// </summary>
    public DataMaterialType MaterialTypes
    {
      get
      {
        return this._materialTypes;
      }

      set
      {
        this._materialTypes = value;
      }
    }

    /// <summary>
    /// Gets or sets the SideNailingCapacity.
    /// </summary>
    public float SideNailingCapacity
    {
      get
      {
        return this._sideNailingCapacity;
      }

      set
      {
        this._sideNailingCapacity = value;
      }
    }


    /// <summary>
    /// Determines whether the specified value equals this instance.
    /// </summary>
    public override bool DataEquals(object obj)
    {
      if (this == null || obj == null)
      {
        return false;
      }

      if (this.GetType() != obj.GetType())
      {
        return false;
      }

      HangerFixingReaction hangerFixingReaction = (HangerFixingReaction)obj;
      // Titles and BuildingCode go through object.Equals, so two nulls count as equal. All loads
      // are compared exactly as floats.
      if (this.MemberIndex.Equals(hangerFixingReaction.MemberIndex) &&
        this.DesignPriority.Equals(hangerFixingReaction.DesignPriority) &&
        object.Equals(this.BuildingCode, hangerFixingReaction.BuildingCode) &&
        this.LoadDuration.Equals(hangerFixingReaction.LoadDuration) &&
        this.MaxDownLoad.Equals(hangerFixingReaction.MaxDownLoad) &&
        this.MaxUplift.Equals(hangerFixingReaction.MaxUplift) &&
        this.NailDownLoad.Equals(hangerFixingReaction.NailDownLoad) &&
        this.NailUplift.Equals(hangerFixingReaction.NailUplift) &&
        this.ConnectorLoad.Equals(hangerFixingReaction.ConnectorLoad) &&
        this.BearingDown.Equals(hangerFixingReaction.BearingDown) &&
        this.BearingUplift.Equals(hangerFixingReaction.BearingUplift) &&
        this.MaxReactionX.Equals(hangerFixingReaction.MaxReactionX) &&
        this.HorizontalLoad.Equals(hangerFixingReaction.HorizontalLoad) &&
        this.WoodGroup.Equals(hangerFixingReaction.WoodGroup) &&
        this.ConditionExpressionId.Equals(hangerFixingReaction.ConditionExpressionId) &&
        object.Equals(this.MemberUpDownConnectorTitle, hangerFixingReaction.MemberUpDownConnectorTitle) &&
        this.ReactionCheckMethod.Equals(hangerFixingReaction.ReactionCheckMethod) &&
        this.MaxLeftLoad.Equals(hangerFixingReaction.MaxLeftLoad) &&
        this.MaxRightLoad.Equals(hangerFixingReaction.MaxRightLoad) &&
        this.NailLoadLeft.Equals(hangerFixingReaction.NailLoadLeft) &&
        this.NailLoadRight.Equals(hangerFixingReaction.NailLoadRight) &&
        this.BearingLeft.Equals(hangerFixingReaction.BearingLeft) &&
        this.BearingRight.Equals(hangerFixingReaction.BearingRight) &&
        object.Equals(this.MemberLeftRightConnectorTitle, hangerFixingReaction.MemberLeftRightConnectorTitle) &&
        this.MaxFrontLoad.Equals(hangerFixingReaction.MaxFrontLoad) &&
        this.MaxBackLoad.Equals(hangerFixingReaction.MaxBackLoad) &&
        this.NailLoadFront.Equals(hangerFixingReaction.NailLoadFront) &&
        this.NailLoadBack.Equals(hangerFixingReaction.NailLoadBack) &&
        this.BearingFront.Equals(hangerFixingReaction.BearingFront) &&
        this.BearingBack.Equals(hangerFixingReaction.BearingBack) &&
        object.Equals(this.MemberFrontBackConnectorTitle, hangerFixingReaction.MemberFrontBackConnectorTitle) &&
        this.MaterialTypes.Equals(hangerFixingReaction.MaterialTypes) &&
        this.SideNailingCapacity.Equals(hangerFixingReaction.SideNailingCapacity))
      {
        return true;
      }
      return false;
    }
  }
}
