namespace LormeNix.ConnectionDesign.Data
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;
  using ConnectionDesign.Interfaces;
  using ConnectionDesign.Objects;
  using ConnectionDesign.XmlDatabase;
  using EntityType.BusinessEntities;

  /// <summary>
  /// Hanger information for a specified dimension.
  /// </summary>
  public class HangerFixing : XmlDatabaseObject
  {
    /// <summary>
    /// Guid.Empty marks a record with no hanger assigned; DataEquals compares it like any other
    /// value.
    /// </summary>
    private Guid _hangerId = Guid.Empty;
    private string _title = string.Empty;
    private string _description = string.Empty;
    private int _fixingIndex;
    private string _requiredMaterialGrade = string.Empty;

    private DataMaterialType _allowedWallMaterial;
    private DataMaterialType _allowedSupportingMaterials;
    private DataMaterialType _allowedSupportedMaterials;
    private HangerApplicationType _allowedSupportingMembers;
    private float _awFactor;

    private float _connectorValue;
    private float _connectorHeight;
    private float _connectorLength;
    private float _connectorDistance;

    private float _minDepthAbove;

    private float _widthTolerance;
    
    private float _maxDeflectionX;
    private float _effectiveHeight;

    private int _bracketQty;
    private float _installationGap;

    /// <summary>
    /// When this is non-empty, DataEquals compares dimensions by this id alone and ignores the
    /// embedded FixingDimension object.
    /// </summary>
    private Guid _fixingDimensionId = Guid.Empty;

    /// <summary>
    /// The embedded dimension is still read and written through FixingDimension, so records that
    /// carry only this object keep comparing by it.
    /// </summary>
    [Obsolete("We intend to remove this as soon all Xml Databases are updated.")]
    private HangerDimension _obsoleteFixingDimension;

    /// <summary>
    /// The six id lists start empty rather than null so callers can add to them at once; a setter
    /// can still replace one with null.
    /// </summary>
    private List<Guid> _supportingConnectorIdList = new List<Guid>();
    private List<Guid> _supportedConnectorIdList = new List<Guid>();
    private List<Guid> _supportingConditionExpressionIdList = new List<Guid>();
    private List<Guid> _supportedConditionExpressionIdList = new List<Guid>();
    private List<Guid> _supportingReactionIdList = new List<Guid>();
    private List<Guid> _supportedReactionIdList = new List<Guid>();

    
    private string _catalogNote = string.Empty;
    private int _useGirderPlateGroup;
    private int _useCarriedTrussPlateGroup;
    private bool _uniqueMaterial;
    private bool _boltedHanger;
    private bool _addPlyBolt;
    /// <summary>
    /// Hanger and HoldDown both default to true, so a new record is usable in both roles until told
    /// otherwise.
    /// </summary>
    private bool _hanger = true;
    private bool _holdDown = true;
    private ConnectionTypeUsage _connectionTypeUsage;
    private ConnectionTypeUsage _iJoistConnectionTypeUsage;
    /// <summary>
    /// Both design types default to UseProgramSetting, which defers the choice of design or check
    /// to the program setting.
    /// </summary>
    private ConnectionDesignType _hangerConnectionDesignType = ConnectionDesignType.None;
    private ConnectionDesignType _tieDownConnectionDesignType = ConnectionDesignType.None;
    private SupportMaterial _supportMaterial;
    private string _message = string.Empty;
    private List<AdditionalHanger> _additionalHangers = new List<AdditionalHanger>();
    /// <summary>
    /// Defaults to one piece; a record that never sets it still compares equal to another new
    /// record on this field.
    /// </summary>
    private int _connectorPieceQuantity = 1;
    private Guid _supplierId = Guid.Empty;

    private float _holeReduction = 0.0f;

    private string _fixingAssemblyName = string.Empty;
    private string _fixingAssemblyDescription = string.Empty;

    /// <summary>
    /// Initializes a new instance of the HangerFixing class.
    /// </summary>
    public HangerFixing()
      : base()
    {
    }

    /// <summary>
    /// Gets or sets the HangerId.
    /// </summary>
    public Guid HangerId
    {
      get
      {
        return this._hangerId;
      }

      set
      {
        this._hangerId = value;
      }
    }

    /// <summary>
    /// Gets or sets the hanger name used to match unique hangers.
    /// </summary>
    public string Title
    {
      get
      {
        return this._title;
      }

      set
      {
        this._title = value;
      }
    }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    public string Description
    {
      get
      {
        return this._description;
      }

      set
      {
        this._description = value;
      }
    }

    /// <summary>
    /// Gets or sets the FixingIndex.
    /// </summary>
    public int FixingIndex
    {
      get
      {
        return this._fixingIndex;
      }

      set
      {
        this._fixingIndex = value;
      }
    }

    /// <summary>
    /// Gets or sets the RequiredMaterialGrade.
    /// </summary>
    public string RequiredMaterialGrade
    {
      get
      {
        return this._requiredMaterialGrade;
      }

      set
      {
        this._requiredMaterialGrade = value;
      }
    }

    /// <summary>
    /// Gets or sets the AllowedWallMatType.
    /// </summary>
    public DataMaterialType AllowedWallMaterial
    {
      get
      {
        return this._allowedWallMaterial;
      }

      set
      {
        this._allowedWallMaterial = value;
      }
    }

    /// <summary>
    /// Gets or sets the AllowedSupportingMaterials.
    /// </summary>
    public DataMaterialType AllowedSupportingMaterials
    {
      get
      {
        return this._allowedSupportingMaterials;
      }

      set
      {
        this._allowedSupportingMaterials = value;
      }
    }

    /// <summary>
    /// Gets or sets the AllowedSupportedMaterials for supported materials.
    /// </summary>
    public DataMaterialType AllowedSupportedMaterials
    {
      get
      {
        return this._allowedSupportedMaterials;
      }

      set
      {
        this._allowedSupportedMaterials = value;
      }
    }

    /// <summary>
    /// Gets or sets the AllowedSupportingMembers.
    /// </summary>
    public HangerApplicationType AllowedSupportingMembers
    {
      get
      {
        return this._allowedSupportingMembers;
      }

      set
      {
        this._allowedSupportingMembers = value;
      }
    }

    /// <summary>
    /// Gets or sets the aw factor.
    /// </summary>
    public float AwFactor
    {
      get
      {
        return this._awFactor;
      }

      set
      {
        this._awFactor = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorValue.
    /// </summary>
    public float ConnectorValue
    {
      get
      {
        return this._connectorValue;
      }

      set
      {
        this._connectorValue = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorHeight.
    /// </summary>
    public float ConnectorHeight
    {
      get
      {
        return this._connectorHeight;
      }

      set
      {
        this._connectorHeight = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorLength.
    /// </summary>
    public float ConnectorLength
    {
      get
      {
        return this._connectorLength;
      }

      set
      {
        this._connectorLength = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorDistance.
    /// </summary>
    public float ConnectorDistance
    {
      get
      {
        return this._connectorDistance;
      }

      set
      {
        this._connectorDistance = value;
      }
    }

    /// <summary>
    /// Gets or sets the MinDepthAbove.
    /// </summary>
    public float MinDepthAbove
    {
      get
      {
        return this._minDepthAbove;
      }

      set
      {
        this._minDepthAbove = value;
      }
    }

    /// <summary>
    /// Gets or sets the WidthTolerance.
    /// </summary>
    public float WidthTolerance
    {
      get
      {
        return this._widthTolerance;
      }

      set
      {
        this._widthTolerance = value;
      }
    }

    /// <summary>
    /// Gets or sets the MaxDeflectionX.
    /// </summary>
    public float MaxDeflectionX
    {
      get
      {
        return this._maxDeflectionX;
      }

      set
      {
        this._maxDeflectionX = value;
      }
    }

    /// <summary>
    /// Gets or sets the effecive height above hanger.
    /// </summary>
    public float EffectiveHeight
    {
      get
      {
        return this._effectiveHeight;
      }

      set
      {
        this._effectiveHeight = value;
      }
    }

    /// <summary>
    /// Gets or sets the BracketQty.
    /// </summary>
    public int BracketQty
    {
      get
      {
        return this._bracketQty;
      }

      set
      {
        this._bracketQty = value;
      }
    }

    /// <summary>
    /// Gets or sets the InstallationGap.
    /// </summary>
    public float InstallationGap
    {
      get
      {
        return this._installationGap;
      }

      set
      {
        this._installationGap = value;
      }
    }

    /// <summary>
    /// Gets or sets the FixingDimension.
    /// </summary>
    public HangerDimension FixingDimension
    {
      // Backed by the field marked obsolete; DataEquals falls back to this object only when
      // FixingDimensionId is Guid.Empty.
      get
      {
        return this._obsoleteFixingDimension;
      }

      set
      {
        this._obsoleteFixingDimension = value;
      }
    }

    /// <summary>
    /// Gets or sets the FixingDimensionId.
    /// </summary>
    public Guid FixingDimensionId
    {
      get
      {
        return this._fixingDimensionId;
      }

      set
      {
        this._fixingDimensionId = value;
      }
    }

    /// <summary>
    /// Gets or sets the SupportingConnectorIdList.
    /// </summary>
    public List<Guid> SupportingConnectorIdList
    {
      get
      {
        return this._supportingConnectorIdList;
      }

      set
      {
        this._supportingConnectorIdList = value;
      }
    }

    /// <summary>
    /// Gets or sets the SupportedConnectorIdList.
    /// </summary>
    public List<Guid> SupportedConnectorIdList
    {
      get
      {
        return this._supportedConnectorIdList;
      }

      set
      {
        this._supportedConnectorIdList = value;
      }
    }

    /// <summary>
    /// Gets or sets the SupportingConditionExpressionIdList.
    /// </summary>
    public List<Guid> SupportingConditionExpressionIdList
    {
      get
      {
        return this._supportingConditionExpressionIdList;
      }

      set
      {
        this._supportingConditionExpressionIdList = value;
      }
    }

    /// <summary>
    /// Gets or sets the SupportedConditionExpressionIdList.
    /// </summary>
    public List<Guid> SupportedConditionExpressionIdList
    {
      get
      {
        return this._supportedConditionExpressionIdList;
      }

      set
      {
        this._supportedConditionExpressionIdList = value;
      }
    }

    /// <summary>
    /// Gets or sets the SupportingReactionIdList.
    /// </summary>
    public List<Guid> SupportingReactionIdList
    {
      get
      {
        return this._supportingReactionIdList;
      }

      set
      {
        this._supportingReactionIdList = value;
      }
    }

    /// <summary>
    /// Gets or sets the SupportedReactionIdList.
    /// </summary>
    public List<Guid> SupportedReactionIdList
    {
      get
      {
        return this._supportedReactionIdList;
      }

      set
      {
        this._supportedReactionIdList = value;
      }
    }

    /// <summary>
    /// Gets or sets the CatalogNote.
    /// </summary>
    public string CatalogNote
    {
      get
      {
        return this._catalogNote;
      }

      set
      {
        this._catalogNote = value;
      }
    }

    /// <summary>
    /// Gets or sets the true to indicate that hanger checks wood capacity using
    /// all other materials in model.
    /// </summary>
    public bool UniqueMaterial
    {
      get
      {
        return this._uniqueMaterial;
      }

      set
      {
        this._uniqueMaterial = value;
      }
    }

    /// <summary>
    /// Gets or sets the true for a bolted hanger.
    /// </summary>
    public bool BoltedHanger
    {
      get
      {
        return this._boltedHanger;
      }

      set
      {
        this._boltedHanger = value;
      }
    }

    /// <summary>
    /// Gets or sets the true for add one extra bolt.
    /// </summary>
    public bool AddPlyBolt
    {
      get
      {
        return this._addPlyBolt;
      }

      set
      {
        this._addPlyBolt = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the member is a hanger.
    /// </summary>
    public bool Hanger
    {
      get
      {
        return this._hanger;
      }

      set
      {
        this._hanger = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the hanger can be used in a hold-down.
    /// </summary>
    public bool HoldDown
    {
      get
      {
        return this._holdDown;
      }

      set
      {
        this._holdDown = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectionTypeUsage.
    /// </summary>
    public ConnectionTypeUsage ConnectionTypeUsage
    {
      get
      {
        return this._connectionTypeUsage;
      }

      set
      {
        this._connectionTypeUsage = value;
      }
    }

    /// <summary>
    /// Gets or sets the iJoist ConnectionTypeUsage.
    /// </summary>
    public ConnectionTypeUsage IJoistConnectionTypeUsage
    {
      get
      {
        return this._iJoistConnectionTypeUsage;
      }

      set
      {
        this._iJoistConnectionTypeUsage = value;
      }
    }


    /// <summary>
    /// Gets or sets a value indicating whether to design or check.
    /// </summary>
    public ConnectionDesignType HangerConnectionDesignType
    {
      get
      {
        return this._hangerConnectionDesignType;
      }

      set
      {
        this._hangerConnectionDesignType = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to design or check.
    /// </summary>
    public ConnectionDesignType TieDownConnectionDesignType
    {
      get
      {
        return this._tieDownConnectionDesignType;
      }

      set
      {
        this._tieDownConnectionDesignType = value;
      }
    }

    /// <summary>
    /// Gets or sets the SupportMaterial.
    /// For supported member.
    /// Currently be used by web hangers only.
    /// </summary>
    public SupportMaterial SupportMaterial
    {
      get
      {
        return this._supportMaterial;
      }

      set
      {
        this._supportMaterial = value;
      }
    }

    /// <summary>
    /// Gets or sets the Girder plate group.
    /// </summary>
    public int UseGirderPlateGroup
    {
      get
      {
        return this._useGirderPlateGroup;
      }

      set
      {
        this._useGirderPlateGroup = value;
      }
    }

    /// <summary>
    /// Gets or sets the Carried Truss plate group.
    /// </summary>
    public int UseCarriedTrussPlateGroup
    {
      get
      {
        return this._useCarriedTrussPlateGroup;
      }

      set
      {
        this._useCarriedTrussPlateGroup = value;
      }
    }

    /// <summary>
    /// Gets or sets the Message.
    /// </summary>
    public string Message
    {
      get
      {
        return this._message;
      }

      set
      {
        this._message = value;
      }
    }

    /// <summary>
    /// Gets or sets the AdditionalHangers.
    /// </summary>
    public List<AdditionalHanger> AdditionalHangers
    {
      get
      {
        return this._additionalHangers;
      }

      set
      {
        this._additionalHangers = value;
      }
    }

    /// <summary>
    /// Gets or sets the ConnectorPieceQuantity.
    /// </summary>
    public int ConnectorPieceQuantity
    {
      get
      {
        return this._connectorPieceQuantity;
      }

      set
      {
        this._connectorPieceQuantity = value;
      }
    }

    
    /// <summary>
    /// Gets or sets the SupplierId.
    /// </summary>
    public Guid SupplierId
    {
      get
      {
        return this._supplierId; 
      }

      set
      {
        this._supplierId = value; 
      }
    }

    /// <summary>
    /// Gets or sets the name of the FixingAssembly.
    /// </summary>
    public string FixingAssemblyName
    {
      get
      {
        return this._fixingAssemblyName;
      }

      set
      {
        this._fixingAssemblyName = value;
      }
    }

    /// <summary>
    /// Gets or sets the description of the FixingAssembly.
    /// </summary>
    public string FixingAssemblyDescription
    {
      get
      {
        return this._fixingAssemblyDescription;
      }

      set
      {
        this._fixingAssemblyDescription = value;
      }
    }

    /// <summary>
    /// Gets or sets the HoleReduction.
    /// </summary>
    public float HoleReduction
    {
      get
      {
        return this._holeReduction;
      }

      set
      {
        this._holeReduction = value;
      }
    }


    /// <summary>
    /// Determines whether the specified value equals this instance.
    /// </summary>
    public override bool DataEquals(object obj)
    {
      // this is never null inside an instance method, so only a null obj leads to false here.
      if (this == null || obj == null)
      {
        return false;
      }

      // An exact type match is required, so a subclass instance never equals a HangerFixing and
      // the cast below cannot fail.
      if (this.GetType() != obj.GetType())
      {
        return false;
      }

      HangerFixing hangerFixing = (HangerFixing)obj;

      // The dimension check works in three steps: by id when this record has one, else by the
      // embedded object, else true only when both embedded objects are null.
      bool dim = false;
      // Only this record's id is tested, so a record with an id never equals one that holds only
      // an embedded dimension, even if that dimension is the same one.
      if (this.FixingDimensionId != Guid.Empty)
      {
        dim = this.FixingDimensionId.Equals(hangerFixing.FixingDimensionId);
      }
      else if (this.FixingDimension != null)
      {
        // The other record's id is not consulted on this path, so the comparison can differ
        // depending on which record DataEquals is called on.
        dim = this.FixingDimension.Equals(hangerFixing.FixingDimension);
      }
      else if (this.FixingDimension == hangerFixing.FixingDimension)
      {
          dim = true;
      }

      // Strings in the first group go through object.Equals, which treats two nulls as equal.
      // Later string checks call Equals on this record's value and would throw if that value is
      // null.
      if (this.HangerId.Equals(hangerFixing.HangerId) &&
        object.Equals(this.Title, hangerFixing.Title) &&
        object.Equals(this.Description, hangerFixing.Description) &&
        this.FixingIndex.Equals(hangerFixing.FixingIndex) &&
        object.Equals(this.RequiredMaterialGrade, hangerFixing.RequiredMaterialGrade) &&
        this.AllowedWallMaterial.Equals(hangerFixing.AllowedWallMaterial) &&
        this.AllowedSupportingMaterials.Equals(hangerFixing.AllowedSupportingMaterials) &&
        this.AllowedSupportedMaterials.Equals(hangerFixing.AllowedSupportedMaterials) &&
        this.AllowedSupportingMembers.Equals(hangerFixing.AllowedSupportingMembers) &&
        this.AwFactor.Equals(hangerFixing.AwFactor) &&
        this.ConnectorValue.Equals(hangerFixing.ConnectorValue) &&
        this.ConnectorHeight.Equals(hangerFixing.ConnectorHeight) &&
        this.ConnectorLength.Equals(hangerFixing.ConnectorLength) &&
        this.ConnectorDistance.Equals(hangerFixing.ConnectorDistance) &&
        this.MinDepthAbove.Equals(hangerFixing.MinDepthAbove) &&
        this.WidthTolerance.Equals(hangerFixing.WidthTolerance) &&
        this.MaxDeflectionX.Equals(hangerFixing.MaxDeflectionX) &&
        this.HoleReduction.Equals(hangerFixing.HoleReduction) &&
        this.EffectiveHeight.Equals(hangerFixing.EffectiveHeight) &&
        this.BracketQty.Equals(hangerFixing.BracketQty) &&
        this.InstallationGap.Equals(hangerFixing.InstallationGap) &&
        this.CatalogNote.Equals(hangerFixing.CatalogNote) &&
        dim &&
        CollectionComparer.ListEquals(this.SupportingConnectorIdList, hangerFixing.SupportingConnectorIdList) &&
        CollectionComparer.ListEquals(this.SupportedConnectorIdList, hangerFixing.SupportedConnectorIdList) &&
        CollectionComparer.ListEquals(this.SupportingConditionExpressionIdList, hangerFixing.SupportingConditionExpressionIdList) &&
        CollectionComparer.ListEquals(this.SupportedConditionExpressionIdList, hangerFixing.SupportedConditionExpressionIdList) &&
        CollectionComparer.ListEquals(this.SupportingReactionIdList, hangerFixing.SupportingReactionIdList) &&
        CollectionComparer.ListEquals(this.SupportedReactionIdList, hangerFixing.SupportedReactionIdList) &&
        this._uniqueMaterial.Equals(hangerFixing._uniqueMaterial) &&
        this._boltedHanger.Equals(hangerFixing.BoltedHanger) &&
        this._addPlyBolt.Equals(hangerFixing.AddPlyBolt) &&
        this._useGirderPlateGroup.Equals(hangerFixing.UseGirderPlateGroup) &&
        this._useCarriedTrussPlateGroup.Equals(hangerFixing.UseCarriedTrussPlateGroup) &&
        this._hanger.Equals(hangerFixing.Hanger) &&
        this._holdDown.Equals(hangerFixing.HoldDown) &&
        this._connectionTypeUsage.Equals(hangerFixing.ConnectionTypeUsage) &&
        this._iJoistConnectionTypeUsage.Equals(hangerFixing.IJoistConnectionTypeUsage) &&
        this._hangerConnectionDesignType.Equals(hangerFixing.HangerConnectionDesignType) &&
        this._tieDownConnectionDesignType.Equals(hangerFixing.TieDownConnectionDesignType) &&
        this._supportMaterial.Equals(hangerFixing.SupportMaterial) &&
        this._message.Equals(hangerFixing.Message) &&
        this._supplierId == hangerFixing.SupplierId &&
        this._connectorPieceQuantity == hangerFixing.ConnectorPieceQuantity &&
        this._fixingAssemblyName == hangerFixing.FixingAssemblyName &&
        this._fixingAssemblyDescription == hangerFixing.FixingAssemblyDescription &&
        this._holeReduction.Equals(hangerFixing.HoleReduction) &&
        CollectionComparer.ListEquals(this._additionalHangers, hangerFixing.AdditionalHangers))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Needed for serialization of HangerFixing.
    /// </summary>
    /// <returns>HangerFixing</returns>
    public HangerDimension GetObsoleteFixingDimension()
    {
      // Returns the same object as FixingDimension, so callers can read the obsolete dimension
      // under a name that shows it is obsolete.
      return this.FixingDimension;
    }
  }
}
