using LormeNix.Common.BusinessEntities;
using Interfaces = LormeNix.Management.Reporting.Entities.Interfaces;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// This class represents structure information for the Management Reporting module.
    /// </summary>
    public class StructureData : IntData, IUserDefinedFields, ITrackingPointFields, ILaborWorkTypes, IDesignProperties, IStructureModelProperties, Interfaces.IComponentDetails, Interfaces.IPieceDetails, Interfaces.IAdditionalNotes
    {
        /// <summary>
        /// The ot id is exposed as OrderTransactionId, not under the field's own name.
        /// </summary>
        private long _otId;
        private string _reference;
        private string _name;
        private string _category;
        private string _modelNumber;
        private string _modelName;
        private string _buildingPermitNumber;
        private string _exportPath;
        private string _numberOfLevels;
        private PricingData _pricingData;
        /// <summary>
        /// The note starts as an empty NoteData so Note is never null unless a caller sets it to
        /// null.
        /// </summary>
        private NoteData _note = new NoteData(string.Empty);
        private DeliveryAreaData _deliveryAreaData;
        /// <summary>
        /// The components breakdown is created at declaration so totals can be added without a null
        /// check. The setter can still replace it.
        /// </summary>
        private ComponentsBreakdownData _componentsBreakdownData = new ComponentsBreakdownData();
        private Dictionary<string, object> _trackingPointFields;
        private Dictionary<string, object> _laborWorkTypes;
        private Dictionary<string, object> _userDefinedFields;
        private Dictionary<string, object> _designProperties;
        private Dictionary<string, object> _structureModelProperties;
        private Dictionary<string, object> _additionalNotes;
        private int _sortOrder;
        private PostalData _shipToAddressData;
        private int _pricingMultiplier;
        private string _purchaseOrderNumber;
        private string _jobNumber;
        private string _jobName;
        private bool _isMaster;
        private bool _isReversed;
        private System.Guid _salesDeliveryAreasID;
        private long _projectId;
        private DirectoryPath _attachmentPath;
        /// <summary>
        /// The component details, piece details and calendar fields dictionaries are not created in
        /// the constructor. They stay null until assigned, unlike the other dictionaries here.
        /// </summary>
        private Dictionary<string, object> _componentDetailsFields;
        private Dictionary<string, object> _pieceDetailsFields;
        private DirectoryPath _exportFullPath;
        private DirectoryPath _modelFilePath;
        private string _modelFileName;
        private long? _linkedStructureId;
        /// <summary>
        /// The facility reference type data starts with three empty strings, so readers get an
        /// object, not null, until the setter replaces it.
        /// </summary>
        private FacilityReferenceTypeData _facilityReferenceTypeData = new FacilityReferenceTypeData(string.Empty, string.Empty, string.Empty);
        private bool _isHistoryFlag;
        private long? _parentStructureId;
        private long? _parentOTId;
        private string _thirdPartyReference;
        private long? _quoteStructureId;
        private string _elevation;
        private Dictionary<string, object> _calendarFields;
        private long? _orientationId;
        private string _orientation;
        private string _standardOrientation;
        /// <summary>
        /// The estimator and designer are readonly and can be set only through the constructor.
        /// </summary>
        private readonly string _estimator;
        private readonly string _designer;
        private string _quantityWastageScheme;
        private string _lengthWastageScheme;
        private string _costWastageScheme;
        /// <summary>
        /// The cost effective date is nullable. When the constructor is given null, the structure
        /// has no cost effective date, and there is no setter to add one later.
        /// </summary>
        private System.DateTime? _costEffectiveDate;
        private string _materialCostCategoryName;
        private bool _isArchived;
        private string _importPatternName;
        private string _importPatternSelectedReleaseGroups;
        private string _importPatternSelectedLevels;
        private string _multiFamilyLevelName;
        private string _multiFamilyPhaseName;
        /// <summary>
        /// The totals and costs below start at zero and are filled in by callers. The costs use
        /// decimal, while weights and lengths use float.
        /// </summary>
        private int _totalComponentQuantity;
        private int _totalUniqueDesigns;
        private int _totalComponentLumberPieces;
        private float _maximumShippingHeight;
        private float _maximumShippingLength;
        private float _totalWeight;
        private decimal _totalComponentPlateCost;
        private decimal _totalComponentLumberCost;
        private decimal _totalComponentLaborCost;
        private decimal _totalAncillaryItemCost;
        private float _totalComponentPlateWeight;
        private float _totalEWPLength;
        private float _totalWorkUnits;
        private int _totalSpecialOrderItemQuantity;
        /// <summary>
        /// The distance to site and drive time are set only through the constructor. Drive time is
        /// in minutes, going by the constructor parameter.
        /// </summary>
        private float _distanceToSite;
        private int _driveTime;
        /// <summary>
        /// The alternate shipping maximums have setters and are not part of the constructor. They
        /// stay zero unless assigned.
        /// </summary>
        private float _maximumAlternateShippingHeight;
        /// <summary>
        /// The project id is not a constructor argument. It stays zero until ProjectsId is set, so
        /// reports must not read it for a structure that has no project.
        /// </summary>
        private float _maximumAlternateShippingLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureData" /> class.
        /// </summary>
        /// <param name="structureId">The structure id.</param>
        /// <param name="otId">The ot id.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="name">The name.</param>
        /// <param name="category">The category.</param>
        /// <param name="modelNumber">The model number.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="buildingPermitNumber">The building permit number.</param>
        /// <param name="exportPath">The export path.</param>
        /// <param name="numberOfLevels">The number of levels.</param>
        /// <param name="pricingData">The pricing data.</param>
        /// <param name="deliveryAreaData">The delivery area data.</param>
        /// <param name="shipToAddressData">The ship to address.</param>
        /// <param name="pricingMultiplier">The pricing multiplier.</param>
        /// <param name="purchaseOrderNumber">The purchase order number.</param>
        /// <param name="jobNumber">The job number.</param>
        /// <param name="jobName">The job name.</param>
        /// <param name="elevation">The elevation.</param>
        /// <param name="orientationId">The orientation Id.</param>
        /// <param name="estimator">The estimator.</param>
        /// <param name="designer">The designer.</param>
        /// <param name="costEffectiveDate">The cost effective date.</param>
        /// <param name="materialCostCategoryName">Name of the material cost category.</param>
        /// <param name="isArchived">if set to <c>true</c> [is archived].</param>
        /// <param name="importPatternName">Name of the import pattern.</param>
        /// <param name="importPatternSelectedReleaseGroups">The import pattern selected release groups (comma delimited string).</param>
        /// <param name="importPatternSelectedLevels">The import pattern selected levels (comma delimited string).</param>
        /// <param name="multiFamilyLevelName">Name of the multi-family level.</param>
        /// <param name="multiFamilyPhaseName">Name of the multi-family phase.</param>
        /// <param name="distanceToSite">Distance from the Ship To Address to the job sites Address.</param>
        /// <param name="driveTime">Drive time in required minutes from the Ship To address to the job sites address.</param>
        public StructureData(long structureId, long otId, string reference, string name, string category, string modelNumber, string modelName, string buildingPermitNumber, string exportPath, string numberOfLevels, PricingData pricingData, DeliveryAreaData deliveryAreaData, PostalData shipToAddressData, int pricingMultiplier, string purchaseOrderNumber, string jobNumber, string jobName, bool isMaster, bool isReversed, string elevation, long? orientationId, string estimator, string designer, System.DateTime? costEffectiveDate, string materialCostCategoryName, bool isArchived, string importPatternName, string importPatternSelectedReleaseGroups, string importPatternSelectedLevels, string multiFamilyLevelName, string multiFamilyPhaseName, float distanceToSite, int driveTime)
            : base(structureId)
        {
            _otId = otId;
            _reference = reference
;
            _name = name;
            _category = category;
            _modelNumber = modelNumber;
            _modelName = modelName;
            _buildingPermitNumber = buildingPermitNumber;
            _exportPath = exportPath;
            _numberOfLevels = numberOfLevels;
            // These six dictionaries are created empty here so callers can fill them directly. The
            // component details, piece details and calendar fields are left null.
            _trackingPointFields = new Dictionary<string, object>();
            _pricingData = pricingData;
            _deliveryAreaData = deliveryAreaData;
            _laborWorkTypes = new Dictionary<string, object>();
            _userDefinedFields = new Dictionary<string, object>();
            _designProperties = new Dictionary<string, object>();
            _structureModelProperties = new Dictionary<string, object>();
            _additionalNotes = new Dictionary<string, object>();
            _shipToAddressData = shipToAddressData;
            _pricingMultiplier = pricingMultiplier;
            _purchaseOrderNumber = purchaseOrderNumber;
            _jobNumber = jobNumber;
            _jobName = jobName;
            _isMaster = isMaster;
            _isReversed = isReversed;
            _elevation = elevation;
            _orientationId = orientationId;
            _estimator = estimator;
            _designer = designer;
            _costEffectiveDate = costEffectiveDate;
            _materialCostCategoryName = materialCostCategoryName;
            _isArchived = isArchived;
            _importPatternName = importPatternName;
            _importPatternSelectedReleaseGroups = importPatternSelectedReleaseGroups;
            _importPatternSelectedLevels = importPatternSelectedLevels;
            _multiFamilyLevelName = multiFamilyLevelName;
            _multiFamilyPhaseName = multiFamilyPhaseName;
            _distanceToSite = distanceToSite;
            _driveTime = driveTime;
        }

        /// <summary>
        /// Gets the order transaction id.
        /// </summary>
        /// <value>The order transaction id.</value>
        public long OrderTransactionId
        {
            get { return _otId; }
        }

        /// <summary>
        /// Gets the reference.
        /// </summary>
        /// <value>The reference.</value>
        public string Reference
        {
            get { return _reference; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Gets the model number.
        /// </summary>
        /// <value>The model number.</value>
        public string ModelNumber
        {
            get { return _modelNumber; }
        }

        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        /// <value>The name of the model.</value>
        public string ModelName
        {
            get { return _modelName; }
        }

        /// <summary>
        /// Gets the building permit number.
        /// </summary>
        /// <value>The building permit number.</value>
        public string BuildingPermitNumber
        {
            get { return _buildingPermitNumber; }
        }

        /// <summary>
        /// Gets the export path.
        /// </summary>
        /// <value>The export path.</value>
        public string ExportPath
        {
            get { return _exportPath; }
        }

        /// <summary>
        /// Gets the number of levels.
        /// </summary>
        /// <value>The number of levels.</value>
        public string NumberOfLevels
        {
            get { return _numberOfLevels; }
        }

        /// <summary>
        /// Gets the pricing data.
        /// </summary>
        /// <value>The pricing data.</value>
        public PricingData Pricing
        {
            get { return _pricingData; }
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>The note.</value>
        public NoteData Note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// Gets the delivery area data.
        /// </summary>
        /// <value>The delivery area data.</value>
        public DeliveryAreaData DeliveryArea
        {
            get { return _deliveryAreaData; }
        }

        /// <summary>
        /// Gets or sets the components breakdown data.
        /// </summary>
        /// <value>The components break down data.</value>
        public ComponentsBreakdownData ComponentsBreakdown
        {
            get { return _componentsBreakdownData; }
            set { _componentsBreakdownData = value; }
        }

        /// <summary>
        /// Gets or sets the tracking point fields data.
        /// </summary>
        /// <value>The tracking point fields data.</value>
        public Dictionary<string, object> TrackingPointFields
        {
            get { return _trackingPointFields; }
            set { _trackingPointFields = value; }
        }

        /// <summary>
        /// Gets or sets the labor work types.
        /// </summary>
        /// <value>The labor work types.</value>
        public Dictionary<string, object> LaborWorkTypes
        {
            get { return _laborWorkTypes; }
            set { _laborWorkTypes = value; }
        }

        /// <summary>
        /// Gets or sets the user defined fields.
        /// </summary>
        /// <value>The user defined fields.</value>
        public Dictionary<string, object> UserDefinedFields
        {
            get { return _userDefinedFields; }
            set { _userDefinedFields = value; }
        }

        /// <summary>
        /// Gets or sets the design properties.
        /// </summary>
        /// <value>The design properties.</value>
        public Dictionary<string, object> DesignProperties
        {
            get { return _designProperties; }
            set { _designProperties = value; }
        }

        /// <summary>
        /// Gets or sets the structure model properties.
        /// </summary>
        /// <value>The structure model properties.</value>
        public Dictionary<string, object> StructureModelProperties
        {
            get { return _structureModelProperties; }
            set { _structureModelProperties = value; }
        }

        /// <summary>
        /// Gets or sets the additional notes.
        /// </summary>
        /// <value>The additional notes.</value>
        public Dictionary<string, object> AdditionalNotes
        {
            get { return _additionalNotes; }
            set { _additionalNotes = value; }
        }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        /// <summary>
        /// Gets the ship to address data.
        /// </summary>
        /// <value>The ship to address data.</value>
        public PostalData ShipToAddressData
        {
            get { return _shipToAddressData; }
        }

        /// <summary>
        /// Gets the pricing multiplier.
        /// </summary>
        /// <value>The pricing multiplier.</value>
        public int PricingMultiplier
        {
            get { return _pricingMultiplier; }
        }

        /// <summary>
        /// Gets the purchase order number.
        /// </summary>
        /// <value>The purchase order number.</value>
        public string PurchaseOrderNumber
        {
            get { return _purchaseOrderNumber; }
        }

        /// <summary>
        /// Gets the job number.
        /// </summary>
        /// <value>The job number.</value>
        public string JobNumber
        {
            get { return _jobNumber; }
        }

        /// <summary>
        /// Gets the job name.
        /// </summary>
        /// <value>The job name.</value>
        public string JobName
        {
            get { return _jobName; }
        }

        /// <summary>
        /// Gets if this is a master model.
        /// </summary>
        /// <value>Is the master flag on in the database.</value>
        public bool IsMaster
        {
            get { return _isMaster; }
        }

        /// <summary>
        /// Gets reversed value
        /// </summary>
        /// <value>The reversed flag in from the database.</value>
        public bool IsReversed
        {
            get { return _isReversed; }
        }

        /// <summary>
        /// Gets or sets the Sales Delivery Areas ID (or Guid.Empty if none)
        /// </summary>
        public System.Guid SalesDeliveryAreasID
        {
            get { return _salesDeliveryAreasID; }
            set { _salesDeliveryAreasID = value; }
        }

        /// <summary>
        /// Gets or sets the orientation_ id.
        /// </summary>
        /// <value>The orientation_ id.</value>
        public long? Orientation_Id
        {
            get { return _orientationId; }
            set { _orientationId = value; }
        }

        /// <summary>
        /// Gets or sets the project id.
        /// This property should only be used in reports. Do not use it for any reports 
        /// if the structure does not belong to any project.
        /// </summary>
        /// <value>The project's id.</value>
        public long ProjectsId
        {
            get { return _projectId; }
            set { _projectId = value; }
        }

        /// <summary>
        /// Gets or sets the component details fields.
        /// </summary>
        /// <value>The component details fields.</value>
        public Dictionary<string, object> ComponentDetailsFields
        {
            get { return _componentDetailsFields; }
            set { _componentDetailsFields = value; }
        }

        /// <summary>
        /// Gets or sets the piece details fields.
        /// </summary>
        /// <value>The piece details fields.</value>
        public Dictionary<string, object> PieceDetailsFields
        {
            get { return _pieceDetailsFields; }
            set { _pieceDetailsFields = value; }
        }

        /// <summary>
        /// Gets or sets the attachment path.
        /// </summary>
        /// <value>The attachment path.</value>
        public DirectoryPath AttachmentPath
        {
            get { return _attachmentPath; }
            set { _attachmentPath = value; }
        }

        /// <summary>
        /// Gets or sets the export full path.
        /// </summary>
        /// <value>The export full path.</value>
        public DirectoryPath ExportFullPath
        {
            get { return _exportFullPath; }
            set { _exportFullPath = value; }
        }

        /// <summary>
        /// Gets or sets the model file path.
        /// </summary>
        /// <value>The model file path.</value>
        public DirectoryPath ModelFilePath
        {
            get { return _modelFilePath; }
            set { _modelFilePath = value; }
        }

        /// <summary>
        /// Gets or sets the name of the model file.
        /// </summary>
        /// <value>The name of the model file.</value>
        public string ModelFileName
        {
            get { return _modelFileName; }
            set { _modelFileName = value; }
        }

        /// <summary>
        /// Gets or sets the linked structure id.
        /// </summary>
        /// <value>The linked structure id.</value>
        public long? LinkedStructureId
        {
            get { return _linkedStructureId; }
            set { _linkedStructureId = value; }
        }

        /// <summary>
        /// Gets or sets the facility reference type data.
        /// </summary>
        /// <value>The facility reference type data.</value>
        public FacilityReferenceTypeData FacilityReferenceTypeData
        {
            get { return _facilityReferenceTypeData; }
            set { _facilityReferenceTypeData = value; }
        }

        /// <summary>
        /// Gets or sets the is history flag.
        /// </summary>
        /// <value>The is history flag.</value>
        public bool IsHistoryFlag
        {
            get { return _isHistoryFlag; }
            set { _isHistoryFlag = value; }
        }

        /// <summary>
        /// Gets or sets the parent structure id.
        /// </summary>
        /// <value>The parent structure id.</value>
        public long? ParentStructureId
        {
            get { return _parentStructureId; }
            set { _parentStructureId = value; }
        }

        /// <summary>
        /// Gets or sets the parent ot id.
        /// </summary>
        /// <value>The parent ot id.</value>
        public long? ParentOTId
        {
            get { return _parentOTId; }
            set { _parentOTId = value; }
        }

        /// <summary>
        /// Gets or sets the third party reference.
        /// </summary>
        /// <value>The third party reference.</value>
        public string ThirdPartyReference
        {
            get { return _thirdPartyReference; }
            set { _thirdPartyReference = value; }
        }

        /// <summary>
        /// Gets or sets the quote structure id.
        /// </summary>
        /// <value>The quote structure id.</value>
        public long? QuoteStructureId
        {
            get { return _quoteStructureId; }
            set { _quoteStructureId = value; }
        }

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        /// <value>The elevation.</value>
        public string Elevation
        {
            get { return _elevation; }
            set { _elevation = value; }
        }

        /// <summary>
        /// Gets or sets the calendar fields.
        /// </summary>
        /// <value>The calendar fields.</value>
        public Dictionary<string, object> CalendarFields
        {
            get { return _calendarFields; }
            set { _calendarFields = value; }
        }

        /// <summary>
        /// Gets or sets the Orientation
        /// </summary>
        /// <value>The orientation.</value>
        public string Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        /// <summary>
        /// Gets or sets the Standard Orientation
        /// </summary>
        /// <value>The standard orientation.</value>
        public string StandardOrientation
        {
            get { return _standardOrientation; }
            set { _standardOrientation = value; }
        }

        /// <summary>
        /// Gets the estimator.
        /// </summary>
        /// <value>The estimator.</value>
        public string Estimator
        {
            get { return _estimator; }
        }

        /// <summary>
        /// Gets the designer.
        /// </summary>
        /// <value>The designer.</value>
        public string Designer
        {
            get { return _designer; }
        }

        /// <summary>
        /// Gets or sets the quantity wastage scheme.
        /// </summary>
        /// <value>The quantity wastage scheme.</value>
        public string QuantityWastageScheme
        {
            get { return _quantityWastageScheme; }
            set { _quantityWastageScheme = value; }
        }

        /// <summary>
        /// Gets or sets the length wastage scheme.
        /// </summary>
        /// <value>The length wastage scheme.</value>
        public string LengthWastageScheme
        {
            get { return _lengthWastageScheme; }
            set { _lengthWastageScheme = value; }
        }

        /// <summary>
        /// Gets or sets the cost wastage scheme.
        /// </summary>
        /// <value>The cost wastage scheme.</value>
        public string CostWastageScheme
        {
            get { return _costWastageScheme; }
            set { _costWastageScheme = value; }
        }

        /// <summary>
        /// Gets the cost effective date.
        /// </summary>
        public System.DateTime? CostEffectiveDate
        {
            get { return _costEffectiveDate; }
        }

        /// <summary>
        /// Gets the name of the material cost category.
        /// </summary>
        /// <value>The name of the material cost category.</value>
        public string MaterialCostCategoryName
        {
            get { return _materialCostCategoryName; }
        }

        /// <summary>
        /// Gets Is Archived value
        /// </summary>
        /// <value>The Archived flag in from the database.</value>
        public bool IsArchived
        {
            get { return _isArchived; }
        }

        /// <summary>
        /// Gets Name of the import pattern
        /// </summary>
        public string ImportPatternName
        {
            get { return _importPatternName; }
        }

        /// <summary>
        /// Gets The import pattern selected release groups (comma delimited string).
        /// </summary>
        public string ImportPatternSelectedReleaseGroups
        {
            get { return _importPatternSelectedReleaseGroups; }
        }

        /// <summary>
        /// Gets The import pattern selected levels (comma delimited string).
        /// </summary>
        public string ImportPatternSelectedLevels
        {
            get { return _importPatternSelectedLevels; }
        }

        /// <summary>
        /// Gets Name of the multi-family Level.
        /// </summary>
        public string MultiFamilyLevelName
        {
            get { return _multiFamilyLevelName; }
        }

        /// <summary>
        /// Gets Name of the multi-family Phase.
        /// </summary>
        public string MultiFamilyPhaseName
        {
            get { return _multiFamilyPhaseName; }
        }

        /// <summary>
        /// Gets or sets the total component quantity.
        /// </summary>
        /// <value>The total component quantity.</value>
        public int TotalComponentQuantity
        {
            get { return _totalComponentQuantity; }
            set { _totalComponentQuantity = value; }
        }

        /// <summary>
        /// Gets or sets the total unique designs.
        /// </summary>
        /// <value>The total unique designs.</value>
        public int TotalUniqueDesigns
        {
            get { return _totalUniqueDesigns; }
            set { _totalUniqueDesigns = value; }
        }

        /// <summary>
        /// Gets or sets the total component lumber pieces.
        /// </summary>
        /// <value>The total component lumber pieces.</value>
        public int TotalComponentLumberPieces
        {
            get { return _totalComponentLumberPieces; }
            set { _totalComponentLumberPieces = value; }
        }

        /// <summary>
        /// Gets or sets the maximum shipping height.
        /// </summary>
        /// <value>The maximum shipping height.</value>
        public float MaximumShippingHeight
        {
            get { return _maximumShippingHeight; }
            set { _maximumShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets the maximum shipping length.
        /// </summary>
        /// <value>The maximum shipping length.</value>
        public float MaximumShippingLength
        {
            get { return _maximumShippingLength; }
            set { _maximumShippingLength = value; }
        }

        /// <summary>
        /// Gets or sets the total weight.
        /// </summary>
        /// <value>The total weight.</value>
        public float TotalWeight
        {
            get { return _totalWeight; }
            set { _totalWeight = value; }
        }

        /// <summary>
        /// Gets or sets the total component plate cost.
        /// </summary>
        /// <value>The total component plate cost.</value>
        public decimal TotalComponentPlateCost
        {
            get { return _totalComponentPlateCost; }
            set { _totalComponentPlateCost = value; }
        }

        /// <summary>
        /// Gets or sets the total component lumber cost.
        /// </summary>
        /// <value>The total component lumber cost.</value>
        public decimal TotalComponentLumberCost
        {
            get { return _totalComponentLumberCost; }
            set { _totalComponentLumberCost = value; }
        }

        /// <summary>
        /// Gets or sets the total component labor cost.
        /// </summary>
        /// <value>The total component labor cost.</value>
        public decimal TotalComponentLaborCost
        {
            get { return _totalComponentLaborCost; }
            set { _totalComponentLaborCost = value; }
        }

        /// <summary>
        /// Gets or sets the total ancillary item cost.
        /// </summary>
        /// <value>The total ancillary item cost.</value>
        public decimal TotalAncillaryItemCost
        {
            get { return _totalAncillaryItemCost; }
            set { _totalAncillaryItemCost = value; }
        }

        /// <summary>
        /// Gets or sets the total component plate weight.
        /// </summary>
        /// <value>The total component plate weight.</value>
        public float TotalComponentPlateWeight
        {
            get { return _totalComponentPlateWeight; }
            set { _totalComponentPlateWeight = value; }
        }

        /// <summary>
        /// Gets or sets the total ewp length.
        /// </summary>
        /// <value>The total ewp length.</value>
        public float TotalEWPLength
        {
            get { return _totalEWPLength; }
            set { _totalEWPLength = value; }
        }

        /// <summary>
        /// Gets or sets the total work units.
        /// </summary>
        /// <value>The total work units.</value>
        public float TotalWorkUnits
        {
            get { return _totalWorkUnits; }
            set { _totalWorkUnits = value; }
        }

        /// <summary>
        /// Gets or sets the total special order item quantity.
        /// </summary>
        /// <value>The total special order item quantity.</value>
        public int TotalSpecialOrderItemQuantity
        {
            get { return _totalSpecialOrderItemQuantity; }
            set { _totalSpecialOrderItemQuantity = value; }
        }
               
        /// <summary>
        /// Gets Distance from the Ship To Address to the job sites Address
        /// </summary>
        public float DistanceToSite
        {
            get { return _distanceToSite; }
        }

        /// <summary>
        /// Gets Drive time in required minutes from the Ship To address to the job sites address
        /// </summary>
        public int DriveTime
        {
            get { return _driveTime; }
        }

        /// <summary>
        /// Gets or sets the maximum alternate shipping height.
        /// </summary>
        /// <value>The maximum alternate shipping height.</value>
        public float MaximumAlternateShippingHeight
        {
            get { return _maximumAlternateShippingHeight; }
            set { _maximumAlternateShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets the maximum alternate shipping length.
        /// </summary>
        /// <value>The maximum alternate shipping length.</value>
        public float MaximumAlternateShippingLength
        {
            get { return _maximumAlternateShippingLength; }
            set { _maximumAlternateShippingLength = value; }
        }
    }
}
