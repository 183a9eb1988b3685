using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using LormeNix.MaterialManagement;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Objects
{
   // HANGERDESIGN ONLY
  [System.Serializable]
  public class HangerDesignOptions : ConnectionDesign.Interfaces.IHangerDesignOptions, System.ICloneable
  {
    /// <summary>
    /// Leaves the country at NA and the data access null; the field initialisers below supply every
    /// other default.
    /// </summary>
    public HangerDesignOptions()
    {
    }

    /// <summary>
    /// Only the country differs from the parameterless constructor, since _dataAccess starts null
    /// there as well.
    /// </summary>
    public HangerDesignOptions(Interfaces.MANAGED_CTRY_CODE country)
    {
      _country = country;
      _dataAccess = null;
    }

    /// <summary>
    /// Create a copy of this.
    /// </summary>
    /// <returns>A copy of this.</returns>
    public object Clone()
    {
      // Return a shallow copy - enough for now.
      return this.MemberwiseClone();
    }
    //
    // Connection Type
    //
    /// <summary>
    /// The type of connection to look for when configuring a design
    /// </summary>
    public ConnectionType ConnectionType
    {
      get { return _connectionType; }
      set { _connectionType = value; }
    }

    /// <summary>
    /// NA is the value LicenseFailureInfo and LicenseChecker treat as "no country", so license
    /// checks are skipped until a country is set.
    /// </summary>
    private Interfaces.MANAGED_CTRY_CODE _country = MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA;
    /// <summary>
    /// Never created here; stays null until assigned through DataAccess.
    /// </summary>
    private XmlDataAccess _dataAccess;                                        // The new data model, if we are using it.

  /// <summary>
  /// Flag indicating whether the geometry (length) can be checked on the wall supporting member. Defaults to true.
  /// 
  /// </summary>
  internal System.Nullable<bool> AllowGeometryCheckOnWallMember { get; set; }
  /// <summary>
    /// Flag indicating whether the seat length can be checked on the supporting members.
    /// 
    /// </summary>
    internal System.Nullable<bool> AllowSeatLengthCheck { get; set; }
  /// <summary>
  /// Flag allowing a comparison of the floor beam connector to the connector’s application type (Joist/Wall). Defaults to true.
  /// 
  /// </summary>
  internal System.Nullable<bool> AllowFloorBeamHangerApplicationTypeCheck { get; set; }
  /// <summary>
    /// Flag indicating whether the demand's connection type should be matched to a compatible connection
    /// </summary>
    internal System.Nullable<bool> AllowConnectionTypeUsageCheck { get; set; }
    /// <summary>
    /// Flag indicating whether the connector should be rejected if the demand load per leg causes local overstressing
    /// </summary>
    internal System.Nullable<bool> AllowConstructOverstressCkeck { get; set; }
    /// <summary>
    /// Flag indicating whether the supported truss depth needs to be checked
    /// </summary>
    internal System.Nullable<bool> AllowSupportedTrussDepthCheck { get; set; }
    /// <summary>
    /// Flag indicating whether the HIP girder chord depth needs to be large enough to support the stub chord depth of the BA
    /// </summary>
    internal System.Nullable<bool> AllowGirderChordDepthCheck { get; set; }

    /// <summary>
    /// Flag allowing us to skip the capacity checking mode during processing. Defaults to true.
    ///
    /// </summary>
    internal System.Nullable<bool> AllowToSkipSingleCapacityCheckingMode { get; set; }

    /// <summary>
    /// Holds the single capacity checking mode we should use during processing.
    /// 
    /// </summary>
    internal System.Nullable<CapacityCheckingMode> CapacityCheckingMode { get; set; }

    /// <summary>
    /// Flag indicating whether the connector connected area met or exceed the minimum connected area on the
    /// loaded connector construct view
    /// </summary>
    internal System.Nullable<bool> AllowConnectorAreaCheck { get; set; }

    /// <summary>
    /// Flag indicating whether we need to check the connector if it's in stock and is readily available
    /// </summary>
    internal System.Nullable<bool> AllowIsInStockFlagCheck { get; set; }

    //
    // Consider List support - list of only the connectors to use
    //
    private Guid _considerListId = Guid.Empty;

    /// <summary>
    /// If the XmlData is loaded from the DB, then this is the undecorated IConsiderList returned from _dataaccess.getconsiderList (with that IDs connectors).
    /// If the XmlData is used directly, then this is created by the caller and represents a ConsiderList with a similar set of IDs.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList
    {
      // MemberwiseClone in Clone shares this list instance between the copy and the original.
      get { return _considerList; }
      set
      {
        // Setting null keeps the previous _considerListId, so ConsiderListId can still name a list
        // after the object is cleared.
        _considerList = value;

        if (_considerList != null)
        {
          // Keeps the id in step with the list; setting ConsiderListId directly does not touch the
          // list, so the two can disagree.
          _considerListId = _considerList.Id;
        }
      }
    }

    /// <summary>
    /// Serialised on its own because ConsiderList is excluded from XML, so a round trip brings back
    /// only this id.
    /// </summary>
    public Guid ConsiderListId
    {
      get { return _considerListId; }
      set { _considerListId = value; }
    }

    // HANGERDESIGN ONLY
    //
    // Allow nail usage. Global setting (for the complete design run).
    //
    /// <summary>
    /// Get/Set the nail control setting.
    /// </summary>
    public bool AllowNail
    {
      get { return _allowNail; }
      set { _allowNail = value; }
    }

    /// <summary>
    /// Allow anti split plate usage
    /// </summary>
    public bool AllowAntiSplitPlateUsage
    {
      get { return _allowAntiSplitPlateUsage; }
      set { _allowAntiSplitPlateUsage = value; }
    }

    /// <summary>
    /// Used for folks/europe
    /// </summary>
    public float MaxNailForce
    {
      // No range check here; whatever is stored is returned as is.
      get { return _maxNailForce; }
      set { _maxNailForce = value; }
    }

    /// <summary>
    /// Maximum nail force user has selected in the ui.
    /// Not to be exported.
    /// </summary>
    public float MaxNailForceLimit
    {
      // Kept apart from MaxNailForce; nothing in this class ties one value to the other.
      get { return _maxNailForceLimit; }
      set { _maxNailForceLimit = value; }
    }

    //
    // Support release schemes, #991
    //

    /// <summary>
    /// If not bearing directly on the wall then this describes the
    /// way to make the heldown vertical, typically though the use
    /// of shims of a certain thic
    /// </summary>
    public bool UseHeldDownTrussActualJointGroup
    {
      get { return _useHeldDownTrussActualJointGroup; }
      set { _useHeldDownTrussActualJointGroup = value; }
    }

    /// <summary>
    /// Defaults to -1; as the default for UseHeldDownTrussActualJointGroup is true, this value is
    /// off until that flag is cleared.
    /// </summary>
    public int HeldDownTrussAssumedJointGroup
    {
      get { return _heldDownTrussAssumedJointGroup; }
      set { _heldDownTrussAssumedJointGroup = value; }
    }

    /// <summary>
    /// Defaults to 0; no units or range are enforced here.
    /// </summary>
    public float WallAssumedTopPlateDepth
    {
      get { return _wallAssumedTopPlateDepth; }
      set { _wallAssumedTopPlateDepth = value; }
    }

    /// <summary>
    /// Defaults to -1, the same "not set" value as the held-down truss joint group.
    /// </summary>
    public int WallAssumedJointGroup
    {
      get { return _wallAssumedJointGroup; }
      set { _wallAssumedJointGroup = value; }
    }

    /// <summary>
    /// If true need a suitable strap length stronger than 8.25 where available
    /// </summary>
    public bool MinimiseStrapLength
    {
      get { return _minimiseStrapLength; }
      set { _minimiseStrapLength = value; }
    }

    //
    // Support standard connection selections
    //

    /// <summary>
    /// Dictionary containing list of specific known hangers to replace anything that could
    /// fit in certain circumstances - for standard selections
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.List<System.Guid>> StandardConnectionSelections
    {
      // Null by default; assigning null makes HasStandardConnectionSelections false, while an
      // empty dictionary makes it true.
      get { return _standardConnectionSelections; }
      set { _standardConnectionSelections = value; }
    }

    //
    // Support to check to fail non homogenous connectors on IJoists
    //
    /// <summary>
    /// Indicates if to fail non homogenous connectors on supporting IJoists
    /// </summary>
    public bool FailNonIJoistHangersOnIJoistConnections
    {
      get { return _failNonIJoistHangersOnIJoistConnections; }
      set { _failNonIJoistHangersOnIJoistConnections = value; }
    }

    //
    // Support standard connection selections
    //

    /// <summary>
    /// When selecting hangers suitable for selections this method retunrns false if
    /// the templates are specified here, unless HasStandardConnectionSelections is
    /// true 
    /// </summary>
    public bool HasStandardConnectionSelections
    {
      // Tests only for a reference, not for entries, so an empty dictionary still counts as having
      // selections.
      get { return _standardConnectionSelections != null; }
    }
    /// <summary>
    /// Flag whether to check the loaded bracket and multi-ply truss advanced connector reaction against the MinBracketReactionX and MinBracketReactionY values
    /// </summary>
    public bool CheckBracketReactions
    {
      get { return _checkBracketReactions; }
      set { _checkBracketReactions = value; }
    }
    /// <summary>
    /// The minumum bracket and multi-ply truss advanced connector reaction in the lateral direction
    /// </summary>
    public float MinBracketReactionX
    {
      // Only looked at when CheckBracketReactions is set; defaults to 0.
      get { return _minBracketReactionX; }
      set { _minBracketReactionX = value; }
    }
    /// <summary>
    /// The minumum bracket and multi-ply truss advanced connector reaction in the vertical direction
    /// </summary>
    public float MinBracketReactionY
    {
      get { return _minBracketReactionY; }
      set { _minBracketReactionY = value; }
    }
    /// <summary>
    /// flag whether to check duration load modify on connector and loaded truss reactions
    /// </summary>
    public bool LoadDurationModifiesReactions
    {
      get { return _loadDurationModifiesReactions; }
      set { _loadDurationModifiesReactions = value; }
    }
    /// <summary>
    /// flag whether to check connector and demand load under combine CSI
    /// </summary>
    public bool CheckCombinedCSI
    {
      get { return _checkCombinedCSI; }
      set { _checkCombinedCSI = value; }
    }
    /// <summary>
    /// Maximum Design CSI of a valid solution
    /// </summary>
    public float CSILimit
    {
      // Defaults to 0, so a caller turning on CheckCombinedCSI must also set a limit.
      get { return _cSILimit; }
      set { _cSILimit = value; }
    }
    /// <summary>
    /// Design the configured number of hangers for each qualified hanger testor (default is 1)
    /// </summary>
    public int DesignQuantityRequired
    {
      // Defaults to 1; this class does not reject zero or negative values.
      get { return _designQuantityRequired; }
      set { _designQuantityRequired = value; }
    }

    /// <summary>
    /// Flag whether to use the German design.
    /// </summary>
    public bool UseGermanDesign
    {
      get { return _useGermanDesign; }
      set { _useGermanDesign = value; }
    }

    /// <summary>
    /// Flag whether to consider hangers that are not stocked.
    /// </summary>
    public bool ConsiderNonStockedHangers
    {
      get { return _considerNonStockedHangers; }
      set { _considerNonStockedHangers = value; }
    }

    /// <summary>
    /// Flag whether to calculate connectors when the uplift is zero.
    /// </summary>
    public bool CalculateConnectorsIfUpliftIsZero
    {
      get { return _calculateConnectorsIfUpliftIsZero; }
      set { _calculateConnectorsIfUpliftIsZero = value; }
    }

    /// <summary>
    /// Flag whether to report failures.
    /// </summary>
    public bool ReportFailures
    {
      get { return _reportFailures; }
      set { _reportFailures = value; }
    }

    /// <summary>
    /// Flag whether to log all failure reasons.
    /// </summary>
    public bool LogAllFailureReasons
    {
      get { return _logAllFailureReasons; }
      set { _logAllFailureReasons = value; }
    }

    /// <summary>
    /// Flag whether to generate trace files.
    /// </summary>
    public bool GenerateTraceFiles
    {
      get { return _generateTraceFiles; }
      set { _generateTraceFiles = value; }
    }

    /// <summary>
    /// Path of the trace files.
    /// </summary>
    public string TraceFilePath
    {
      // Null by default, even when GenerateTraceFiles is set.
      get { return _traceFilePath; }
      set { _traceFilePath = value; }
    }

    private bool _useSpecial;

    public bool UseSpecial
    {
      get { return _useSpecial; }
      set { _useSpecial = value; }
    }
    /// <summary>
    /// Needs testing and a special cons to work but 99% it wont work in a bracket connection
    /// this way when stiffeners are present, adding complications that we do not want to
    /// handle atthis time.
    /// </summary>
    /// <value>True if we should model a reduced heel to truss heel connection. This needs a
    /// stiffener so wont work if bracket connector present.</value>
    /// <remarks>Default to false. </remarks>
    public bool BlockReducedHeel
    {
      get { return _blockReducedHeel; }
      set { _blockReducedHeel = value; }
    }

    /// <summary>
    /// Defaults to 0; the values are not checked here.
    /// </summary>
    public int BuildingCode
    {
      get { return _buildingCode; }
      set { _buildingCode = value; }
    }
    //
    // Design just for fitting the demands geometrically
    //
    /// <summary>
    /// Design the hanger just for fitting the demands geometrically (all chords and legs are accommodated).
    /// All other design checks are DISABLED.
    /// </summary>
    public bool DesignForGeometricalFitOnly
    {
      get { return _designForGeometricalFitOnly; }
      set { _designForGeometricalFitOnly = value; }
    }
    /// <summary>
    /// Option whether to return the fail type from the category design
    /// </summary>
    public int CategoryFailType
    {
      // Defaults to 0; stored as a bare int without checking it against any enum.
      get { return this._categoryFailType; }
      set { this._categoryFailType = value; }
    }

    /// <summary>
    /// Flag indicating whether the overstressed connectors should be designed and returned for user selection.
    /// </summary>
    public bool DesignOverstressed
    {
      get { return this._designOverstressed; }
      set { this._designOverstressed = value; }
    }

    /// <summary>
    /// Allow the caller to control the validation of the load and force values when the EngineeredLoad objects is being imported.
    /// </summary>
    public bool AllowValidateEngineeredLoadForceValues
    {
      get { return this._allowValidateEngineeredLoadForceValues; }
      set { this._allowValidateEngineeredLoadForceValues = value; }
    }

    /// <summary>
    /// Gets or sets the plate polygons.
    /// </summary>
    /// <value>The plate polygons.</value>
    public List<LormeNix.Geometry.Polygon2D> PlatePolygons
    {
      // Null by default, unlike ExistingConnections, so readers must handle null.
      get { return this._platePolygons; }
      set { this._platePolygons = value; }
    }

    /// <summary>
    /// Gets or sets the exclude area.
    /// </summary>
    /// <value>The exclude area.</value>
    public ExcludedDesignArea ExcludeArea
    {
      get { return this._excludeArea; }
      set { this._excludeArea = value; }
    }

    public List<HangerDesignRecord> ExistingConnections
    {
      // Starts as an empty list rather than null; Clone shares this list between the copy and the
      // original.
      get { return _existingConnections; }
      set { _existingConnections = value; }
    }

    /// <summary>
    /// Get/Set the data access interface.
    /// </summary>
    public XmlDataAccess DataAccess
    {
      get { return _dataAccess; }
      set { _dataAccess = value; }
    }

    /// <summary>
    /// Get/Set the country.
    /// </summary>
    public LormeNix.ConnectionDesign.Interfaces.MANAGED_CTRY_CODE Country
    {
      get { return _country; }
      set { _country = value; }
    }

    /// <summary>
    /// Gets or sets the minimum gap/offset/clearance value.
    /// </summary>
    /// <value>The minimum gap value.</value>
    public float MinInstallationGap
    {
      // Together with MaxInstallationGap this gives the range [0, float.MaxValue] by default, so
      // no gap is rejected until one is set.
      get { return _minInstallationGap; }
      set { _minInstallationGap = value; }
    }

    /// <summary>
    /// float.MaxValue stands for "no upper limit"; no check makes sure it stays at or above
    /// MinInstallationGap.
    /// </summary>
    public float MaxInstallationGap
    {
      get { return _maxInstallationGap; }
      set { _maxInstallationGap = value; }
    }

    /// <summary>
    /// Gets or sets the LicenseChecker instance that contains the license failure information.
    /// </summary>
    public LicenseChecker LicenseChecker
    {
      // Null by default, meaning no license restrictions are supplied.
      get { return this._licenseChecker; }
      set { this._licenseChecker = value; }
    }

    /// <summary>
    /// Determine whether to use connectors that have max holding capacity greater than supporting truss reaction
    /// </summary>
    internal System.Nullable<bool> CanConnectorSupportLessTrusses { get; set; }

    /// <summary>
    /// Determine whether to allow setting the usenail flag after the search is done
    /// </summary>
    internal System.Nullable<bool> AllowToSetUseNails { get; set; }

    /// <summary>
    /// Determine whether to use the nail diameter to find the supporting member on nails
    /// </summary>
    internal System.Nullable<bool> AllowNailDiameterOnSupportingMemberCheck { get; set; }
    /// <summary>
    /// The design region we are working in.
    /// </summary>
    internal System.Nullable<LormeNix.ConnectionDesign.Interfaces.LormeNixRegion> DesignRegion { get; set; }
    /// <summary>
    /// Determines whether we use the design support span or the actual support span.
    /// </summary>
    internal System.Nullable<bool> UseSupportSpan { get; set; }

    /// <summary>
    /// All tolerances and the internal flags above are nullable, so null means "not set" and the
    /// user picks its own default.
    /// </summary>
    internal System.Nullable<float> BigDistanceTolerance { get; set; }
    internal System.Nullable<float> DistanceTolerance { get; set; }
    internal System.Nullable<float> ForceTolerance { get; set; }
    internal System.Nullable<float> AngleTolerance { get; set; }
    internal System.Nullable<float> DolTolerance { get; set; }
    internal System.Nullable<float> AreaTolerance { get; set; }

    //
    // Private members.
    //
    private LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList _considerList;
    private bool _allowNail;
    private bool _allowAntiSplitPlateUsage;
    private float _maxNailForce;
    private float _maxNailForceLimit;
    /// <summary>
    /// True by default, so the assumed joint group below is off unless this is cleared.
    /// </summary>
    private bool _useHeldDownTrussActualJointGroup = true;
    private int _heldDownTrussAssumedJointGroup = -1;
    private float _wallAssumedTopPlateDepth = 0.00f;
    private int _wallAssumedJointGroup = -1;
    private bool _minimiseStrapLength = false;
    private bool _checkBracketReactions;
    private float _minBracketReactionX;
    private float _minBracketReactionY;
    private bool _loadDurationModifiesReactions;
    private bool _checkCombinedCSI;
    private float _cSILimit;
    private int _designQuantityRequired = 1;
    private bool _useGermanDesign;
    private bool _considerNonStockedHangers = false;
    private bool _calculateConnectorsIfUpliftIsZero;
    private bool _reportFailures = false;
    private bool _logAllFailureReasons = false;
    private bool _generateTraceFiles = false;
    private string _traceFilePath;
    private bool _blockReducedHeel = false;
    private int _buildingCode = 0;
    private bool _designForGeometricalFitOnly = false;
    private int _categoryFailType = 0;
    private bool _designOverstressed = false;
    private bool _allowValidateEngineeredLoadForceValues = true;
    private float _minInstallationGap;
    /// <summary>
    /// Upper gap bound starts unbounded, as the lower one starts at 0.
    /// </summary>
    private float _maxInstallationGap = float.MaxValue;
    private List<HangerDesignRecord> _existingConnections = new List<HangerDesignRecord>();

    //
    // spec which connection types we allow
    //
    private ConnectionType _connectionType = ConnectionType.None;

    /// <summary>
    /// No initialiser on purpose: null is what makes HasStandardConnectionSelections false.
    /// </summary>
    private Dictionary<System.Guid, List<System.Guid>> _standardConnectionSelections;

    private bool _failNonIJoistHangersOnIJoistConnections;
    private List<LormeNix.Geometry.Polygon2D> _platePolygons;
    private ExcludedDesignArea _excludeArea;
    private LicenseChecker _licenseChecker;
  }

  [System.Serializable]
  public class LicenseFailureInfo
  {
    /// <summary>
    /// Every field keeps its empty default unless all constructor arguments pass the check, so
    /// partial data is thrown away as a whole.
    /// </summary>
    private Interfaces.MANAGED_CTRY_CODE _country = MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA;
    private ConnectorIdType _connectorIdType = ConnectorIdType.None;
    private IEnumerable<string> _failedConnectors = null;
    private IEnumerable<ConnectionType> _connectionTypesToCheck = null;

    public Interfaces.MANAGED_CTRY_CODE Country
    {
      get { return this._country; }
    }

    public ConnectorIdType ConnectorIdType
    {
      get { return this._connectorIdType; }
    }

    /// <summary>
    /// Null when the constructor rejected its input; IsDataComplete reports that case.
    /// </summary>
    public IEnumerable<string> FailedConnectors
    {
      get { return this._failedConnectors; }
    }

    public IEnumerable<ConnectionType> ConnectionTypesToCheck
    {
      get { return this._connectionTypesToCheck; }
    }

    public LicenseFailureInfo(Interfaces.MANAGED_CTRY_CODE country, ConnectorIdType connectorIdType, ConnectionType[] connectionTypes, string[] failedConnectors)
    {
      // Stores all or nothing: one missing or empty argument leaves the object in its empty state.
      if (country != Interfaces.MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA &&
          connectorIdType != ConnectorIdType.None &&
          connectionTypes != null && connectionTypes.Length > 0 &&
          failedConnectors != null && failedConnectors.Length > 0)
      {
        this._country = country;
        this._connectorIdType = connectorIdType;
        // The arrays are copied into new lists, so later changes to the caller's arrays have no
        // effect here.
        this._connectionTypesToCheck = new List<ConnectionType>(connectionTypes);
        this._failedConnectors = new List<string>(failedConnectors);
      }
    }

    /// <summary>
    /// False for incomplete data and also for any country other than the stored one, so it checks
    /// completeness and match together.
    /// </summary>
    public bool IsDataComplete(Interfaces.MANAGED_CTRY_CODE country)
    {
      bool valid = false;
      if (country != Interfaces.MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA &&
          this._country == country &&
          this._connectorIdType != ConnectorIdType.None &&
          this._connectionTypesToCheck != null && this._connectionTypesToCheck.Any() &&
          this._failedConnectors != null && this._failedConnectors.Any())
      {
        valid = true;
      }

      return valid;
    }
  }

  [System.Serializable]
  public class LicenseChecker
  {
    private IEnumerable<LicenseFailureInfo> _licenseFailureInfoList = null;
    public LicenseChecker(IEnumerable<LicenseFailureInfo> licenseFailureInfoList)
    {
      this._licenseFailureInfoList = licenseFailureInfoList;
    }

    public bool IsLicensed(string connectorId, ConnectorIdType connectorIdType, Interfaces.MANAGED_CTRY_CODE country, ConnectionType connectionType)
    {
      // Starts licensed, so a missing id, an unset type or country, or no failure list all allow
      // the connector.
      bool isLicensed = true;
      // Skips the scan for unset values; this also guards against entries whose list fields are
      // still null, as long as every entry was filled in.
      if (!String.IsNullOrEmpty(connectorId) &&
          connectorIdType != ConnectorIdType.None &&
          country != Interfaces.MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA &&
          connectionType != ConnectionType.None &&
          this._licenseFailureInfoList != null && this._licenseFailureInfoList.Any())
      {
        foreach (LicenseFailureInfo info in this._licenseFailureInfoList)
        {
          // Entries built from rejected input have null ConnectionTypesToCheck, and Contains on
          // them would throw, so the list should hold only complete entries.
          if (info.Country == country &&
              info.ConnectorIdType == connectorIdType &&
              info.ConnectionTypesToCheck.Contains(connectionType) &&
              info.FailedConnectors.Contains(connectorId))
          {
            // Keeps looping after a match; the result cannot flip back to true, so more matches
            // change nothing.
            isLicensed = false;
          }
        }
      }

      return isLicensed;
    }
  }
}
