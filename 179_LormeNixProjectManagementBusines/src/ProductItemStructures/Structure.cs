namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.SqlTypes;
    using System.Linq;
    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.SystemConfiguration;
    using LormeNix.Common.BusinessEntities.UserDefinedFields;
    using LormeNix.Common.BusinessEntities.WorkAssignments;
    using LormeNix.Foundation.UI.Converters;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.Groups;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
    using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
    using LormeNix.ProjectManagement.BusinessEntities.Shared;
    using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
    using LormeNix.ProjectManagement.Resources;

    /// <summary>
    /// Represents a structure definition.
    /// </summary>
    [Serializable]
    public partial class Structure : CacheableEntity, IFileAttachable, ITrackableEntity, IManagementBusinessObject, IItemContainer, IItemParent, ICloneable, IWorkAssignmentAware,
                             IReferenceable, IUserDefinedValuesAccessible, IRoundingAndWastageSchemeAware, IShallowLoadable, IPriceableStructure, IPriceableEntity, IFacilityRelatableEntity, ISealable, IParentId, IModelStructure
    {
        /// <summary>
        /// The banding packs field
        /// </summary>
        public const string BandingPacksField = "_bandingPacks";
        /// <summary>
        /// The delivery groups field
        /// </summary>
        public const string DeliveryGroupsField = "_deliveryGroups";
        /// <summary>
        /// The production groups field
        /// </summary>
        public const string ProductionGroupsField = "_productionGroups";
        /// <summary>
        /// The production packs field
        /// </summary>
        public const string ProductionPacksField = "_productionPacks";
        private readonly static Guid _scheduledTrackingPointId = new Guid("357d2cfd-e10a-4c24-945e-8b4f37f6e58c");

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Structure"/> class.
        /// </summary>
        public Structure()
        {
            _items = new EntityCollection<Item>();
            _itemsAssociations = new EntityCollection<ItemsAssociation>();
            _sets = new EntityCollection<Set>();
            _pricings = new EntityCollection<Pricing>();
            _trackingPoints = new EntityCollection<TrackingPoint>();
            _deliveryGroups = new OrderedEntityCollection<StructureDeliveryGroup>();
            _productionGroups = new OrderedEntityCollection<StructureProductionGroup>();
            _productionPacks = new OrderedEntityCollection<ProductionPack>();
            _assignedContacts = new EntityCollection<AssignedContact>();
            _userDefinedValues = new EntityCollection<UserDefinedValue>();
            _productProperties = new EntityCollection<ProductProperty>();
            _bandingPacks = new EntityCollection<BandingPack>();
            _facilityRelations = new EntityCollection<FacilityRelation>();
            _readOnlyItems = _items;
            _readOnlySets = _sets;
            _exportPath = new DirectoryPath(String.Empty);
            _attachmentPath = new DirectoryPath(String.Empty);
            _createdTime = DateTimeHelper.UtcNowInTicks;
            _components = new EntityCollection<Component>();
            _structureCompanies = new EntityCollection<AssociatedCompany>();
            _itemSummaries = new ItemSummaries();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Structure"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public Structure(Guid id)
            : this()
        {
            _id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Structure"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="databaseId">The database identifier.</param>
        /// <param name="structureName">Name of the structure.</param>
        /// <param name="description">The description.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="modelNumber">The model number.</param>
        /// <param name="transactionsId">The transactions identifier.</param>
        /// <param name="transactionsDbId">The transactions database identifier.</param>
        /// <param name="categoryId">The category identifier.</param>
        /// <param name="pricingMultiplier">The pricing multiplier.</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="modelImportPatternBasedOnName">Name of the model import pattern based on.</param>
        /// <param name="modelImportPatternXML">The model import pattern XML.</param>
        /// <param name="buildingConsentNumber">The building consent number.</param>
        /// <param name="jobSiteInfoId">The JobSite info identifier.</param>
        /// <param name="jobSiteInfoDbId">The JobSite info database identifier.</param>
        /// <param name="rootPath">The root path.</param>
        /// <param name="exportPath">The export path.</param>
        /// <param name="attachmentPath">The attachment path.</param>
        /// <param name="linkedStructureDbId">The linked structure database identifier.</param>
        /// <param name="isAutoSync">if set to <c>true</c> [is automatic synchronize].</param>
        /// <param name="jobNumberType">Type of the job number.</param>
        /// <param name="jobNumber">The job number.</param>
        /// <param name="createdTime">The created time.</param>
        /// <param name="jobName">Name of the job.</param>
        /// <param name="isReversed">if set to <c>true</c> [is reversed].</param>
        /// <param name="estimatedArea">The estimated area.</param>
        /// <param name="estimatedNominalVolume">The estimated nominal volume.</param>
        /// <param name="estimatedLinealLength">Length of the estimated lineal.</param>
        /// <param name="elevation">The elevation.</param>
        /// <param name="isPriceLocked">if set to <c>true</c> [is price locked].</param>
        /// <param name="selectedOrientationDbId">The selected orientation database identifier.</param>
        /// <param name="estimatorId">The estimator identifier.</param>
        /// <param name="designerId">The designer identifier.</param>
        /// <param name="sentToProduction">if set to <c>true</c> [sent to production].</param>
        /// <param name="trussLibrary">The truss library.</param>
        /// <param name="costEffectiveDate">The cost effective date.</param>
        /// <param name="laborCostSchemeId">The labor cost scheme identifier.</param>
        /// <param name="materialCostSchemeId">The material cost scheme identifier.</param>
        /// <param name="structureOrderDispositionType">Type of the structure order disposition.</param>
        /// <param name="isArchived">if set to <c>true</c> [is archived].</param>
        /// <param name="multiFamilyLevelId">The multi family level identifier.</param>
        /// <param name="isRestricted">if set to <c>true</c> [is restricted].</param>
        /// <param name="hasSiteSpecificOptions">if set to <c>true</c> [has site specific options].</param>
        /// <param name="distanceToSite">The distance to site.</param>
        /// <param name="isDistanceToSiteEditable">if set to <c>true</c> [is distance to site editable].</param>
        /// <param name="driveTime">The drive time.</param>
        /// <param name="totalPrice">The total price.</param>
        public Structure(Guid id, long databaseId, string structureName, string description, string modelName, string modelNumber, Guid transactionsId,
                         long transactionsDbId, Guid categoryId, int pricingMultiplier, SqlBinary timeStamp, string reference, Guid? modelId,
                         string modelImportPatternBasedOnName, string modelImportPatternXML, string buildingConsentNumber, Guid jobSiteInfoId, long jobSiteInfoDbId,
                         string rootPath, string exportPath, string attachmentPath, long? linkedStructureDbId, bool isAutoSync, JobNumberType? jobNumberType,
                         string jobNumber, long createdTime, string jobName, bool isReversed, float estimatedArea, float estimatedNominalVolume, float estimatedLinealLength,
                         string elevation, bool isPriceLocked, long? selectedOrientationDbId, Guid estimatorId, Guid designerId, bool sentToProduction, string trussLibrary,
                         DateTime? costEffectiveDate, Guid? laborCostSchemeId, Guid? materialCostSchemeId, StructureOrderDispositionType? structureOrderDispositionType, bool isArchived,
                         long? multiFamilyLevelId, bool isRestricted, bool hasSiteSpecificOptions, float distanceToSite, bool isDistanceToSiteEditable,
                         int driveTime, decimal totalPrice, bool isPurged = false)
            : this(id)
        {
            _id = id;
            _databaseId = databaseId;
            _name = structureName;
            _description = description;
            _modelName = modelName;
            _modelNumber = modelNumber;
            _transactionsDbId = transactionsDbId;
            _transactionsId = transactionsId;
            _categoryId = categoryId;
            _pricingMultiplier = pricingMultiplier;
            TimeStamp = timeStamp;
            _reference = reference;
            _modelId = modelId;
            _modelImportPatternBasedOnName = modelImportPatternBasedOnName;
            _modelImportPatternXML = modelImportPatternXML;
            _buildingConsentNumber = buildingConsentNumber;
            _jobSiteInfoId = jobSiteInfoId;
            _jobSiteInfoDbId = jobSiteInfoDbId;
            _exportPath = new DirectoryPath(rootPath, exportPath, null, false);
            _attachmentPath = new DirectoryPath(rootPath, attachmentPath, null, false);
            _linkedStructureDbId = linkedStructureDbId;
            _isAutoSync = isAutoSync;
            _jobNumberType = jobNumberType;
            _jobNumber = jobNumber;
            _createdTime = createdTime;
            _jobName = jobName;
            _isReversed = isReversed;
            _estimatedArea = estimatedArea;
            _estimatedLinealLength = estimatedLinealLength;
            _estimatedNominalVolume = estimatedNominalVolume;
            _elevation = elevation;
            _isPriceLocked = isPriceLocked;
            _selectedOrientationDbId = selectedOrientationDbId;
            _estimatorId = estimatorId;
            _designerId = designerId;
            _sentToProduction = sentToProduction;
            _trussLibrary = trussLibrary;
            _costEffectiveDate = costEffectiveDate;
            _laborCostSchemeId = laborCostSchemeId;
            _materialCostSchemeId = materialCostSchemeId;
            _orderDisposition = structureOrderDispositionType;
            _isArchived = isArchived;
            _isPurged = isPurged;
            _multiFamilyLevelId = multiFamilyLevelId;
            _isRestricted = isRestricted;
            _hasSiteSpecificOptions = hasSiteSpecificOptions;
            _distanceToSite = distanceToSite;
            _isDistanceToSiteEditable = isDistanceToSiteEditable;
            _driveTime = driveTime;
            _totalPrice = totalPrice;
        }
        /// <summary>
        /// Gets the structure's associated companies.
        /// </summary>
        public EntityCollection<AssociatedCompany> StructureCompanies
        {
            get
            {
                return _structureCompanies;
            }
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Gets the type of the work assignment.
        /// </summary>
        public WorkAssignmentAssociatedObjectType WorkAssignmentAssociatedObjectType
        {
            get
            {
                return WorkAssignmentAssociatedObjectType.Structure;
            }
        }

        /// <summary>
        /// Gets the work assignment business object name.
        /// </summary>
        public string WorkAssignmentBusinessObjectName
        {
            get
            {
                return Resource.Structure_TypeName + " " + Reference;
            }
        }
        /// <summary>
        /// Gets the Components of Structure.
        /// </summary>
        public EntityCollection<Component> Components
        {
            get
            {
                return _components;
            }
        }
        /// <summary>
        /// Gets the type of the business object.
        /// </summary>
        /// <value>
        /// The type of the business object.
        /// </value>
        public BusinessObjectType BusinessObjectType
        {
            get { return BusinessObjectType.Structure; }
        }

        /// <summary>
        /// Gets the scheduled date.
        /// </summary>
        /// <value>
        /// The scheduled date.
        /// </value>
        public DateTime? ScheduledDate
        {
            get
            {
                // The scheduled date comes from the tracking point with the scheduled definition
                // id; with none, the date is null.
                return TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _scheduledTrackingPointId) == null
                    ? (DateTime?)null
                    : TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _scheduledTrackingPointId).TrackingPointDate;
            }
        }

        /// <summary>
        /// Gets or sets the pricing multiplier.
        /// </summary>
        /// <value>The pricing multiplier.</value>
        public int PricingMultiplier
        {
            get { return _pricingMultiplier; }
            // The multiplier is clamped to at least 1, so 0 or -3 are stored as 1.
            set { Set(ref _pricingMultiplier, Math.Max(1, value)); }
        }

        /// <summary>
        /// Gets or sets the attachment path.
        /// </summary>
        /// <value>
        /// The attachment path.
        /// </value>
        public DirectoryPath AttachmentPath
        {
            get { return _attachmentPath; }
            set { Set(ref _attachmentPath, value); }
        }

        /// <summary>
        /// Gets or sets the export path used to set the export path of the structure.
        /// </summary>
        public DirectoryPath ExportPath
        {
            get { return _exportPath; }
            set { Set(ref _exportPath, value); }
        }

        /// <summary>
        /// Has Import Pattern Changed Since Last Sync, to determine if Reeditor should be shown (Sync Button enabled) on Structure Header
        /// </summary>
        public bool HasImportPatternChangedSinceLastSync
        {
            get
            {
                return _hasImportPatternChangedSinceLastSync;
            }
            set
            {
                Set(ref _hasImportPatternChangedSinceLastSync, value);
            }
        }

        /// <summary>
        /// Model Saved Date
        /// </summary>
        public DateTime ModelSavedDateTime
        {
            get
            {
                return _modelSavedDateTime;
            }
            set
            {
                _modelSavedDateTime = value;
            }
        }

        /// <summary>
        /// Model last synced Date
        /// </summary>
        public DateTime ModelSyncDateTime
        {
            get
            {
                return _modelSyncDateTime;
            }
            set
            {
                _modelSyncDateTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the Importing Editor pattern that is applicable for these structure.
        /// </summary>
        public string ModelImportPatternXML
        {
            get
            {
                return _modelImportPatternXML;
            }
            set
            {
                // The flag is raised only when the pattern actually changes and a sync has
                // happened; before the first sync ModelSyncDateTime is the default and the flag
                // stays as it is.
                if (Set(ref _modelImportPatternXML, value))
                {
                    // Recheck changes if Last Sync date has value
                    if (ModelSyncDateTime != default(DateTime))
                    {
                        HasImportPatternChangedSinceLastSync = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Project Management Tool components settings.
        /// </summary>
        public string ManualComponentSettingsXML
        {
            get
            {
                return _manualComponentSettingsXML;
            }
            set
            {
                Set(ref _manualComponentSettingsXML, value);
            }
        }

        /// <summary>
        /// settings to make Filter selection per release group
        /// </summary>
        public string ReleaseGroupLevelFilterXML
        {
            get
            {
                return _releaseGroupLevelFilterXML;
            }
            set
            {
                Set(ref _releaseGroupLevelFilterXML, value);
            }
        }

        /// <summary>
        /// settings to save packages filter for entire structure
        /// </summary>
        public string PackagesFilterXML
        {
            get
            {
                return _packagesGroupFilterXML;
            }
            set
            {
                Set(ref _packagesGroupFilterXML, value);
            }
        }

        /// <summary>
        /// settings to save shopping carts filter for entire structure
        /// </summary>
        public string BOMShoppingCartsFilterXML
        {
            get
            {
                return _bomShoppingCartsFilterXML;
            }
            set
            {
                Set(ref _bomShoppingCartsFilterXML, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the model import pattern based on.
        /// </summary>
        /// <value>The name of the model import pattern based on.</value>
        public string ModelImportPatternBasedOnName
        {
            get { return _modelImportPatternBasedOnName; }
            set { Set(ref _modelImportPatternBasedOnName, value); }
        }

        /// <summary>
        /// Gets or sets the model id.
        /// </summary>
        /// <value>The model id.</value>
        public Guid? ModelId
        {
            get { return _modelId; }
            set { Set(ref _modelId, value); }
        }

        /// <summary>
        /// Gets the combined Structure Name
        /// </summary>
        public string ReferenceAndName
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(_name))
                {
                    return _reference + " - " + _name;
                }
                else
                {
                    return _reference;
                }
            }
        }

        /// <summary>
        /// Get or sets the structure's name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetString(ref _name, value, true); }
        }
        /// <summary>
        /// Get or sets the structure's job name.
        /// </summary>
        public string JobName
        {
            get { return _jobName; }
            set { SetString(ref _jobName, value, true); }
        }

        /// <summary>
        /// Gets or sets the structure's reference.
        /// </summary>
        public string Reference
        {
            get { return _reference; }
            set { SetString(ref _reference, value, true); }
        }

        /// <summary>
        /// Gets or sets the structure's description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value); }
        }

        /// <summary>
        /// Gets or sets the structure's pattern name.
        /// </summary>
        public string ModelName
        {
            get { return _modelName; }
            set { Set(ref _modelName, value); }
        }

        /// <summary>
        /// The selected note for this structure.
        /// </summary>
        public ProjectNote SelectedNote
        {
            // With no note selected, the summary note is returned, and that may be null.
            get { return _selectedNote ?? StructureSummaryNote; }
            set
            {
                if (_selectedNote != value)
                {
                    Set(ref _selectedNote, value);
                }
            }
        }

        /// <summary>
        /// Gets the Structure Summary note does not saved on XML
        /// </summary>
        public ProjectNote StructureSummaryNote
        {
            get
            {
                return _projectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == ApplicationSelectionListItemType.StructureNoteTypeSummary);
            }
        }

        /// <summary>
        /// Gets the plain text summary note for this structure.
        /// </summary>
        public string SummaryNoteValue
        {
            get
            {
                return StructureSummaryNote?.NotePlainText ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets note Custom for this structure.
        /// </summary>
        public ProjectNote StructureCustomNote
        {
            get
            {
                // This reads SelectedNote, so when no note is selected it is matched against the
                // summary note, and matches nothing if there is none.
                return _projectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Custom && pn.Id == SelectedNote?.Id);
            }
        }

        /// <summary>
        /// Gets the plain text Custom note for this structure.
        /// </summary>
        public string CustomNoteValue
        {
            get
            {
                return StructureCustomNote?.NotePlainText ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the delivery note for this structure.
        /// </summary>
        public ProjectNote StructureDeliveryNote
        {
            get
            {
                return _projectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == ApplicationSelectionListItemType.StructureNoteTypeDelivery);
            }
        }

        /// <summary>
        /// Gets the plain text delivery note for this structure.
        /// </summary>
        public string DeliveryNoteValue
        {
            get
            {
                return StructureDeliveryNote?.NotePlainText ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the structure's model number.
        /// </summary>
        public string ModelNumber
        {
            get { return _modelNumber; }
            set { Set(ref _modelNumber, value); }
        }

        /// <summary>
        /// Gets or sets the structure's level number.
        /// </summary>
        public string NumberOfLevel
        {
            get { return _numberOfLevel; }
            set { Set(ref _numberOfLevel, value); }
        }

        /// <summary>
        /// Gets whether the structure has a model.
        /// </summary>
        public bool HasModel
        {
            get { return _modelId.HasValue; }
        }

        /// <summary>
        /// Gets or sets whether the structure is a master structure.
        /// </summary>
        public bool IsMaster
        {
            get { return _isMaster; }
            set { Set(ref _isMaster, value); }
        }

        /// <summary>
        /// Gets whether the structure is a linked structure.
        /// </summary>
        public bool IsLinked
        {
            get { return _linkedStructureId.HasValue; }
        }

        /// <summary>
        /// Gets whether the structure is a Tract master structure.
        /// </summary>
        public bool IsTractMaster
        {
            // A structure that is its own tract master is the master; both ids null also compare
            // equal here.
            get { return base.DatabaseId == _tractMasterStructuresDbId; }
        }

        /// <summary>
        /// Gets whether the structure is a Tract Structure.
        /// </summary>
        public bool HasTractMaster
        {
            // A tract structure points at a master other than itself.
            get { return _tractMasterStructuresDbId != base.DatabaseId && _tractMasterStructuresDbId != null; }
        }

        /// <summary>
        /// Gets whether the structure is a Tract Quote Structure.
        /// </summary>
        public bool IsTractQuote
        {
            // Reads true only when the flag is set and there is a quote structure database id.
            get { return _isTractQuote && QuoteStructureDbId != null; }
            set { _isTractQuote = value; }
        }

        /// <summary>
        /// Get or sets the structure's purchase order number.
        /// </summary>
        public string PurchaseOrderNumber
        {
            get
            {
                PurchaseOrderNumber po = _purchaseOrderNumbers.FirstOrDefault();
                return po != null ? po.PurchaseOrderNumberValue : string.Empty;
            }
            set
            {
                // Only the first purchase order number is edited here: a blank value removes it, a
                // new value adds one owned by this structure. Adding reads DatabaseId.Value, which
                // throws if the structure has no database id.
                if (_purchaseOrderNumbers.Count == 0)
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        _purchaseOrderNumbers.Add(new PurchaseOrderNumber
                        {
                            PurchaseOrderNumberValue = value,
                            OwnerId = Id,
                            OwnerDbId = DatabaseId.Value,
                            PurchaseOrderNumberTypeValue = PurchaseOrderNumberType.Structure,
                            Description = Name
                        });
                        OnPropertyChanged(() => PurchaseOrderNumber);
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (_purchaseOrderNumbers[0].PurchaseOrderNumberValue != value)
                        {
                            _purchaseOrderNumbers[0].PurchaseOrderNumberValue = value;
                            OnPropertyChanged(() => PurchaseOrderNumber);
                        }
                    }
                    else
                    {
                        _purchaseOrderNumbers.RemoveAt(0);
                        OnPropertyChanged(() => PurchaseOrderNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the purchase order numbers for this structure.
        /// </summary>
        public IReadOnlyList<PurchaseOrderNumber> PurchaseOrderNumbers
        {
            get { return new ReadOnlyObservableCollection<PurchaseOrderNumber>(_purchaseOrderNumbers); }
        }

        /// <summary>
        /// Gets or sets the structure's transaction Id.
        /// </summary>
        public Guid TransactionsId
        {
            get { return _transactionsId; }
            set { Set(ref _transactionsId, value); }
        }

        /// <summary>
        /// Gets or sets the structure's transaction database Id.
        /// </summary>
        public long TransactionsDbId
        {
            get { return _transactionsDbId; }
            set { Set(ref _transactionsDbId, value); }
        }

        /// <summary>
        /// Gets or sets the structure's category Id.
        /// </summary>
        public Guid CategoryId
        {
            get { return _categoryId; }
            set { Set(ref _categoryId, value); }
        }

        /// <summary>
        /// Gets or sets the structure's category.
        /// </summary>
        public ApplicationSelectionListItem Category
        {
            get { return _category; }
            set
            {
                if (Set(ref _category, value))
                {
                    // Keeps CategoryId in step with the category; clearing the category stores
                    // Guid.Empty.
                    CategoryId = _category == null ? Guid.Empty : _category.Id;
                }
            }
        }

        /// <summary>
        /// Gets the category alias.
        /// </summary>
        /// <value>The category alias.</value>
        public string CategoryAlias
        {
            get
            {
                if (_category == null)
                {
                    return null;
                }

                if (String.IsNullOrWhiteSpace(_category.Alias))
                {
                    // With no alias, the value with spaces removed is used, so "Floor Truss"
                    // becomes "FloorTruss".
                    return String.IsNullOrWhiteSpace(_category.Value) ? String.Empty : _category.Value.Replace(" ", String.Empty);
                }

                return _category.Alias;
            }
        }

        /// <summary>Gets the structure's pricing.</summary>
        public Pricing Pricing
        {
            // Only the first pricing is the structure's pricing; with none it is null.
            get { return _pricings.Count > 0 ? _pricings[0] : null; }
        }

        /// <summary>
        /// Gets or sets the structure's Job site info Id.
        /// </summary>
        public Guid JobSiteInfoId
        {
            get { return _jobSiteInfoId; }
            set { Set(ref _jobSiteInfoId, value); }
        }

        /// <summary>
        /// Gets or sets the structure's Job site info database Id.
        /// </summary>
        public long JobSiteInfoDbId
        {
            get { return _jobSiteInfoDbId; }
            set { Set(ref _jobSiteInfoDbId, value); }
        }

        /// <summary>Gets the structure's pricings.</summary>
        public IReadOnlyList<Pricing> Pricings
        {
            get { return new ReadOnlyObservableCollection<Pricing>(_pricings); }
        }

        /// <summary>Gets the structure's tracking points.</summary>
        public EntityCollection<TrackingPoint> TrackingPoints
        {
            get { return _trackingPoints; }
        }

        /// <summary>Gets the structure's sets.
        /// </summary>
        public IEnumerable<Set> Sets
        {
            // The view is rebuilt on demand because it is not serialized and is null after
            // deserialization.
            get { return _readOnlySets ?? (_readOnlySets = _sets); }
        }

        /// <summary>Gets the structure's delivery groups.
        /// </summary>
        public IEnumerable<StructureDeliveryGroup> DeliveryGroups
        {
            get { return _deliveryGroups; }
        }

        /// <summary>
        /// Gets the structure's production pack.
        /// </summary>
        /// <value>The structure's production pack.</value>
        public IEnumerable<ProductionPack> ProductionPacks
        {
            get { return _productionPacks; }
        }

        /// <summary>Gets the structure's groups.
        /// </summary>
        public IEnumerable<StructureGroup> Groups
        {
            // Delivery groups come first, then production groups.
            get { return _deliveryGroups.Cast<StructureGroup>().Concat(_productionGroups); }
        }

        /// <summary>Gets the structure's delivery banding packs.
        /// </summary>
        public IEnumerable<BandingPack> StructureBandingPacks
        {
            get { return _bandingPacks; }
        }

        /// <summary>
        /// Gets the structure's production groups.
        /// </summary>
        /// <value>The production groups.</value>
        public IEnumerable<StructureProductionGroup> ProductionGroups
        {
            get { return _productionGroups; }
        }

        /// <summary>Gets the structure's assigned contacts.</summary>
        public EntityCollection<AssignedContact> AssignedContacts
        {
            get { return _assignedContacts; }
        }

        /// <summary>Gets the structure's items.
        /// </summary>
        public IEnumerable<Item> Items
        {
            get { return _readOnlyItems ?? (_readOnlyItems = _items); }
        }

        /// <summary>
        /// Gets the structure's items associations.
        /// </summary>
        public IReadOnlyList<ItemsAssociation> ItemsAssociations
        {
            get { return new ReadOnlyObservableCollection<ItemsAssociation>(_itemsAssociations); }
        }

        /// <summary>Gets or sets the structure's job site information.
        /// </summary>
        public JobSiteInfo JobSiteInfo
        {
            get { return _jobSiteInfo; }
            set
            {
                if (_jobSiteInfo != value)
                {
                    _jobSiteInfo = value;
                    // A null site info leaves the previous site info id in place.
                    if (_jobSiteInfo != null)
                    {
                        _jobSiteInfoId = _jobSiteInfo.Id;
                    }

                    OnPropertyChanged(() => JobSiteInfo);
                }
            }
        }

        /// <summary>
        /// Id of the Transaction nenernated from the  Structure can be Quote or Order take Care while using
        /// </summary>
        /// <returns>Returns blank for Structure and real id of Quote or Order from Structure</returns>
        public Guid ParentId
        {
            get { return _transactionsId; }
        }

        /// <summary>
        /// DbId of the Transaction nenernated from the  Structure can be Quote or Order take Care while using
        /// </summary>
        /// <returns>Returns blank for Structure and real id of Quote or Order from Structure</returns>
        public long ParentDbId
        {
            get { return _transactionsDbId; }
        }

        /// <summary>
        /// Gets or sets the structure's building consent number.
        /// </summary>
        public string BuildingConsentNumber
        {
            get { return _buildingConsentNumber; }
            set { Set(ref _buildingConsentNumber, value); }
        }

        /// <summary>
        /// Gets the entity's user defined values.
        /// </summary>
        public EntityCollection<UserDefinedValue> UserDefinedValues
        {
            get { return _userDefinedValues; }
        }

        /// <summary>
        /// Gets the product properties.
        /// </summary>
        public EntityCollection<ProductProperty> ProductProperties
        {
            get { return _productProperties; }
        }

        IList<UserDefinedValue> IUserDefinedValuesAccessible.UserDefinedValues
        {
            get { return _userDefinedValues; }
        }

        public EntityCollection<FacilityRelation> FacilityRelations
        {
            get { return _facilityRelations; }
        }

        public Guid DesignFacilityId
        {
            get
            {
                return GetFacilityId(FacilityTypes.Design);
            }
            set { SetFacilityId(FacilityTypes.Design, value); OnPropertyChanged("DesignFacilityId"); }
        }

        public Guid ManufacturingFacilityId
        {
            get { return GetFacilityId(FacilityTypes.Manufacturing); }
            set { SetFacilityId(FacilityTypes.Manufacturing, value); OnPropertyChanged("ManufacturingFacilityId"); }
        }

        public Guid ShippingFacilityId
        {
            get { return GetFacilityId(FacilityTypes.Shipping); }
            set { SetFacilityId(FacilityTypes.Shipping, value); OnPropertyChanged("ShippingFacilityId"); }
        }

        /// <summary>
        /// Gets or sets the quantity rounding and wastage scheme id to be used when creating wastage.
        /// </summary>
        public Guid? QuantityRoundingWastageSchemeId
        {
            get { return _quantityRoundingWastageSchemeId; }
            set { Set(ref _quantityRoundingWastageSchemeId, value); }
        }

        /// <summary>
        /// gets or sets the length rounding and wastage scheme id to be used when creating structure wastage.
        /// </summary>
        public Guid? LengthRoundingWastageSchemeId
        {
            get { return _lengthRoundingWastageSchemeId; }
            set { Set(ref _lengthRoundingWastageSchemeId, value); }
        }

        /// <summary>
        /// Gets or sets the cost wastage scheme id to be used on structure.
        /// </summary>
        public Guid? CostWastageSchemeId
        {
            get { return _costWastageSchemeId; }
            set { Set(ref _costWastageSchemeId, value); }
        }

        /// <summary>
        /// Gets or sets the linked structure id.
        /// </summary>
        public Guid? LinkedStructureId
        {
            get { return _linkedStructureId; }
            set
            {
                // IsLinked derives from the linked id, so its change is raised as well.
                if (Set(ref _linkedStructureId, value))
                {
                    OnPropertyChanged(() => IsLinked);
                }
            }
        }

        /// <summary>
        /// Gets or sets the linked structure database id.
        /// </summary>
        public long? LinkedStructureDbId
        {
            get { return _linkedStructureDbId; }
            set { Set(ref _linkedStructureDbId, value); }
        }

        /// <summary>
        /// Gets or sets the tract master structure Id
        /// </summary>
        public long? TractMasterStructuresDbId
        {
            get { return _tractMasterStructuresDbId; }
            set
            {
                // HasTractMaster derives from this id, so its change is raised as well.
                if (Set(ref _tractMasterStructuresDbId, value))
                {
                    OnPropertyChanged(() => HasTractMaster);
                }
            }
        }


        /// <summary>
        /// Gets or sets the Auto Sync option with linked structure.
        /// </summary>
        public bool IsAutoSync
        {
            get { return _isAutoSync; }
            set { Set(ref _isAutoSync, value); }
        }

        /// <summary>
        /// Gets or sets the type of the job number.
        /// </summary>
        /// <value>
        /// The type of the job number.
        /// </value>
        public JobNumberType? SelectedJobNumberType
        {
            get { return _jobNumberType; }
            set { Set(ref _jobNumberType, value); }
        }

        /// <summary>
        /// Gets or sets the order disposition of the structure.
        /// </summary>
        /// <value>
        /// The order disposition.
        /// </value>
        public StructureOrderDispositionType? OrderDisposition
        {
            get { return _orderDisposition; }
            set { Set(ref _orderDisposition, value); }
        }

        /// <summary>
        /// Job number based on Global job number setting.
        /// </summary>
        /// <value>The job number.</value>
        public string JobNumber
        {
            get { return _jobNumber; }
            set { SetString(ref _jobNumber, value, true); }
        }

        /// <summary>
        /// Gets or sets the number of delivery groups, structure does not need to be loaded to populate.
        /// </summary>
        public int NumberOfDeliveryGroups
        {
            get { return _numberOfDeliveryGroups; }
            set { Set(ref _numberOfDeliveryGroups, value); }
        }

        /// <summary>
        /// Gets or sets the grand total of all piece price and item price.
        /// </summary>
        public decimal TotalPrice
        {
            get { return _totalPrice; }
            set { Set(ref _totalPrice, value); }
        }

        internal EntityCollection<BandingPack> BandingPackCollection
        {
            get { return _bandingPacks; }
            set { _bandingPacks = value; }
        }

        /// <summary>
        /// Gets the structures delivery collection.
        /// </summary>
        /// <value>The delivery groups.</value>
        internal OrderedEntityCollection<StructureDeliveryGroup> DeliveryGroupsCollection
        {
            get { return _deliveryGroups; }
        }

        /// <summary>
        /// Gets the structures production packs collection.
        /// </summary>
        internal OrderedEntityCollection<ProductionPack> ProductionPacksCollection
        {
            get { return _productionPacks; }
        }
        /// <summary>
        /// Gets the structures production collection.
        /// </summary>
        internal OrderedEntityCollection<StructureProductionGroup> ProductionGroupsCollection
        {
            get { return _productionGroups; }
        }

        internal EntityCollection<ItemsAssociation> ItemsAssociationCollection
        {
            get { return _itemsAssociations; }
        }

        internal EntityCollection<Pricing> GetPricings()
        {
            return _pricings;
        }

        /// <summary>
        /// The structure's options (part 180's option controller names new ones uniquely among them).
        /// </summary>
        public EntityCollection<Option> Options
        {
            get { return _options; }
        }

        private readonly EntityCollection<Option> _options = new EntityCollection<Option>();

        /// <summary>
        /// Gets the banding packs collection.
        /// </summary>
        internal EntityCollection<BandingPack> GetBandingPacks()
        {
            return _bandingPacks;
        }

        /// <summary>
        /// Gets the production packs collection.
        /// </summary>
        /// <returns></returns>
        internal EntityCollection<ProductionPack> GetProductionPacks()
        {
            return _productionPacks;
        }

        internal EntityCollection<PurchaseOrderNumber> GetPurchaseOrderNumbers()
        {
            return _purchaseOrderNumbers;
        }

        /// <summary>
        /// Gets the Scheduling units collection for a structure.
        /// </summary>
        public EntityCollection<SchedulingUnit> SchedulingUnitsCollection
        {
            get { return _schedulingUnitsCollection; }
        }

        /// <summary>
        /// Gets the associated delivery cost calculation.
        /// </summary>
        public DeliveryCostCalculation DeliveryCostCalculation
        {
            get { return _deliveryCostCalculations.FirstOrDefault(); }
        }

        /// <summary>
        /// Gets the project notes of the structure.
        /// </summary>
        public IEnumerable<ProjectNote> ProjectNotes
        {
            get { return _projectNotes; }
        }

        /// <summary>
        /// Gets the collection of project notes
        /// </summary>
        /// <returns>Observable collection of project notes</returns>
        public EntityCollection<ProjectNote> GetProjectNotes()
        {
            return _projectNotes;
        }

        #endregion

        #region IItemContainer Members

        /// <summary>
        /// Gets structures identifier.
        /// </summary>
        public Guid StructureId
        {
            get { return Id; }
        }

        #endregion

        #region write-read structure section
        /// <summary>
        /// Indicator that this structure was shallow loaded.
        /// </summary>
        public bool ShallowLoaded
        {
            get { return _shallowLoaded; }
            set { _shallowLoaded = value; }
        }
        /// <summary>
        /// Underlying Property for Created Time
        /// </summary>
        public long CreatedTime
        {
            get
            {
                return _createdTime;
            }
        }
        /// <summary>
        ///  Gets or sets structures parent structure id.
        /// </summary>
        public Guid? ParentStructureId
        {
            get { return _parentStructureId; }
            set { Set(ref _parentStructureId, value); }
        }
        /// <summary>
        ///  Gets or sets structures parent structure database id.
        /// </summary>
        public long? ParentStructureDbId
        {
            get { return _parentStructureDbId; }
            set { Set(ref _parentStructureDbId, value); }
        }
        /// <summary>
        /// Underlying Property for IsReversed
        /// </summary>
        public bool IsReversed
        {
            get
            {
                return _isReversed;
            }
            set
            {
                Set(ref _isReversed, value);
            }
        }
        /// <summary>Gets or sets whether the structure's price is locked.
        /// </summary>
        public bool IsPriceLocked
        {
            // A restricted structure always reads as price locked, whatever the stored flag is.
            get { return _isPriceLocked || _isRestricted; }
            set { Set(ref _isPriceLocked, value); }
        }
        #endregion

        #region IPriceableStructure Members

        /// <summary>Gets the level at which the pricing is applied.</summary>
        public PricingLevel PricingGroupLevel
        {
            get { return PricingLevel.GroupingLevelStructure; }
        }

        /// <summary>
        /// Estimated area
        /// </summary>
        public float EstimatedArea
        {
            get { return _estimatedArea; }
            set { _estimatedArea = value; }
        }
        /// <summary>
        /// Estimated QuoteStructureDbId for Revision history 
        /// </summary>
        public Int64? QuoteStructureDbId
        {
            get { return _quoteStructureDbId; }
            set { Set(ref _quoteStructureDbId, value); }
        }
        /// <summary>
        /// Estimated Volume
        /// </summary>
        public float EstimatedNominalVolume
        {
            get { return _estimatedNominalVolume; }
            set { _estimatedNominalVolume = value; }
        }

        /// <summary>
        /// Estimated Lineal Length
        /// </summary>
        public float EstimatedLinealLength
        {
            get { return _estimatedLinealLength; }
            set { _estimatedLinealLength = value; }
        }
        /// <summary>
        /// Elevation
        /// </summary>
        public string Elevation
        {
            get { return _elevation; }
            set { Set(ref _elevation, value); }
        }

        /// <summary>
        /// Underlying Property for SelectedOrientationDbId
        /// </summary>
        public long? SelectedOrientationDbId
        {
            get
            {
                return _selectedOrientationDbId;
            }
            set
            {
                _selectedOrientationDbId = value;
            }
        }

        /// <summary>
        /// Underlying Property for SentToProduction
        /// </summary>
        public bool SentToProduction
        {
            get
            {
                return _sentToProduction;
            }
            set
            {
                Set(ref _sentToProduction, value);
            }
        }

        /// <summary>
        /// Underlying Property for Truss library used
        /// </summary>
        public string TrussLibrary
        {
            get
            {
                return _trussLibrary;
            }
            set
            {
                _trussLibrary = value;
            }
        }
        /// <summary>
        /// Audit Description for save.
        /// </summary>
        public string AuditDescription
        {
            get
            {
                return _auditDescription;
            }
            set
            {
                _auditDescription = value;
            }
        }
        /// <summary>
        /// Gets or sets the structures cost effective date.
        /// </summary>
        public DateTime? CostEffectiveDate
        {
            get { return _costEffectiveDate; }
            set { Set(ref _costEffectiveDate, value); }
        }

        /// <summary>
        /// Gets or sets the structures labor cost scheme id.
        /// </summary>
        public Guid? LaborCostSchemeId
        {
            get { return _laborCostSchemeId; }
            set { Set(ref _laborCostSchemeId, value); }
        }

        /// <summary>
        /// Gets or sets the structures material cost scheme id.
        /// </summary>
        public Guid? MaterialCostSchemeId
        {
            get { return _materialCostSchemeId; }
            set { Set(ref _materialCostSchemeId, value); }
        }

        /// <summary>
        /// Gets or sets whether the structure is archived.
        /// </summary>
        public bool IsArchived
        {
            get { return _isArchived; }
            set { Set(ref _isArchived, value); }
        }

        /// <summary>
        /// Whether the structure's data has been purged, as its DAC reads and stores it.
        /// </summary>
        public bool IsPurged
        {
            get { return _isPurged; }
            set { Set(ref _isPurged, value); }
        }

        /// <summary>Gets or sets whether the structure is restricted.
        /// </summary>
        public bool IsRestricted
        {
            get { return _isRestricted; }
            set { Set(ref _isRestricted, value); }
        }
        #endregion

        /// <summary>
        /// Gets the item summaries for this structure.
        /// </summary>
        public ItemSummaries ItemSummaries
        {
            get { return _itemSummaries; }
        }
        /// <summary>
        /// Gets or sets whether the structure has any item marked for site specific.
        /// </summary>

        public bool HasSiteSpecificOptions
        {
            get
            {
                return _hasSiteSpecificOptions;
            }
            set
            {
                Set(ref _hasSiteSpecificOptions, value);
            }
        }
        /// <summary>
        /// Distance to site
        /// </summary>
        public float DistanceToSite
        {
            get { return _distanceToSite; }
            set { Set(ref _distanceToSite, value); }
        }
        /// <summary>
        /// If distance to site is editable
        /// </summary>
        public bool IsDistanceToSiteEditable
        {
            get { return _isDistanceToSiteEditable; }
            set { Set(ref _isDistanceToSiteEditable, value); }
        }

        /// <summary>
        /// Drive time
        /// </summary>
        public int DriveTime
        {
            get { return _driveTime; }
            set { Set(ref _driveTime, value); }
        }

        /// <summary>
        /// Gets the sets of the structure.
        /// </summary>
        /// <returns></returns>
        public EntityCollection<Set> GetSets()
        {
            return _sets;
        }
        /// <summary>
        /// Gets the items of the structure.
        /// </summary>
        /// <returns></returns>
        public EntityCollection<Item> GetItems()
        {
            return _items;
        }
        /// <summary>
        ///  Estimator Id 
        /// </summary>
        public Guid EstimatorId
        {
            get
            {
                return _estimatorId;
            }
            set
            {
                _estimatorId = value;
            }
        }
        /// <summary>
        ///  Designer Id
        /// </summary>
        public Guid DesignerId
        {
            get
            {
                return _designerId;
            }
            set
            {
                _designerId = value;
            }
        }

        public long? MultiFamilyLevelId
        {
            get
            {
                return _multiFamilyLevelId;
            }

            set
            {
                Set(ref _multiFamilyLevelId, value);
            }
        }

        IEnumerable<IPriceableSet> IPriceableStructure.Sets
        {
            get { return Sets; }
        }
        IEnumerable<IPriceableItem> IPriceableStructure.Items
        {
            get { return Items; }
        }
        IDeliveryCostCalculation IPriceableStructure.DeliveryCostCalculation
        {
            get { return DeliveryCostCalculation; }
        }
        IJobSiteInfo IPriceableStructure.JobSiteInfo
        {
            get { return JobSiteInfo; }
        }
        IPricingRecord IPriceableEntity.Pricing
        {
            get { return Pricing; }
        }

        /// <summary>Creates a clone of the object.</summary>
        public override object Clone()
        {
            Structure clone = (Structure)ManualClone();
            clone._pricings = CloningHelper.DeepCloneList(_pricings);
            clone._trackingPoints = CloningHelper.DeepCloneList(_trackingPoints);

            clone._components = new EntityCollection<Component>();
            CloningHelper.CopyListElements(_components, clone._components);

            //Clone Structure companies
            clone._structureCompanies = new EntityCollection<AssociatedCompany>();
            CloningHelper.CopyListElements(_structureCompanies, clone._structureCompanies);

            clone._sets = CloningHelper.DeepCloneList(_sets);
            clone._items = CloningHelper.DeepCloneList(_items);

            // set ComponentMember and Component clone references
            SetComponentReference(clone._items.OfType<ComponentItem>(), null, clone._components);
            SetComponentReferenceForItemsInSet(clone._sets, null, clone._components);

            clone._itemsAssociations = CloningHelper.DeepCloneList(_itemsAssociations);
            // The check is on the clone's field, which ManualClone copied from this instance, so
            // it is the same test as checking this instance's site info.
            if (clone._jobSiteInfo != null)
            {
                clone._jobSiteInfo = (JobSiteInfo)_jobSiteInfo.Clone();
            }


            clone._bandingPacks = CloningHelper.DeepCloneList(_bandingPacks);
            clone._deliveryGroups = CloningHelper.DeepCloneList(_deliveryGroups);
            clone._productionGroups = CloningHelper.DeepCloneList(_productionGroups);
            clone._productionPacks = CloningHelper.DeepCloneList(_productionPacks);
            clone._schedulingUnitsCollection = CloningHelper.DeepCloneList(_schedulingUnitsCollection);
            clone._userDefinedValues = CloningHelper.DeepCloneList(_userDefinedValues);
            clone._productProperties = CloningHelper.DeepCloneList(_productProperties);
            clone._assignedContacts = CloningHelper.DeepCloneList(_assignedContacts);
            clone._deliveryCostCalculations = CloningHelper.DeepCloneList(_deliveryCostCalculations);
            clone._purchaseOrderNumbers = CloningHelper.DeepCloneList(_purchaseOrderNumbers);
            clone._facilityRelations = CloningHelper.DeepCloneList(_facilityRelations);
            clone._itemSummaries = (ItemSummaries)_itemSummaries.Clone();
            clone._projectNotes = CloningHelper.DeepCloneList(_projectNotes);
            
            // The read-only views still refer to this instance's collections after ManualClone;
            // they are pointed at the clone's own items and sets so reads on the clone see its
            // data.
            clone._readOnlyItems = null;
            clone._readOnlySets = null;
            clone._readOnlyItems = clone._items;
            clone._readOnlySets = clone._sets;

            return clone;
        }

        /// <summary>Gets a copy of the object.</summary>
        public override object GetCopy(IDictionary<Guid, Guid> idDictionary)
        {
            Structure copy = (Structure)base.GetCopy(idDictionary);
            // Site info is copied only the first time its id is seen; when a prior copy already
            // registered it, the copy just takes the mapped id so structures copied together share
            // one site info.
            if (!idDictionary.ContainsKey(_jobSiteInfoId))
            {
                // Assumes site info is loaded whenever its id is not yet in the map; a null site
                // info here throws.
                copy.JobSiteInfo = (JobSiteInfo)_jobSiteInfo.GetCopy(idDictionary);
            }
            else
            {
                copy._jobSiteInfoId = idDictionary[_jobSiteInfoId];
            }

            // Children are copied after site info so the id map already holds the site info
            // mapping when child copies look it up.
            SetChildrenInCopy(copy, idDictionary);
            return copy;
        }

        /// <summary>
        /// Links the specified structure.
        /// </summary>
        /// <param name="structure">The structure.</param>
        public void Link(Structure structure)
        {
            // A structure that is itself linked passes on its own link target, so links always
            // point at the root structure rather than forming chains. ModelId must have a value or
            // Value throws.
            Link(structure.IsLinked ? structure.LinkedStructureId.Value : structure.Id,
                 structure.IsLinked ? structure.LinkedStructureDbId : structure.DatabaseId,
                 structure.ModelId.Value,
                 structure.ModelSavedDateTime,
                 structure.ModelSyncDateTime);
        }

        /// <summary>
        /// Unlinks this instance.
        /// </summary>
        public void Unlink()
        {
            LinkedStructureId = null;
            LinkedStructureDbId = null;
            // Unlinking gives the structure a new model id so it no longer shares a model with the
            // structure it was linked to.
            ModelId = Guid.NewGuid();
        }

        /// <summary>
        /// Gets the attachment paths of the children.
        /// </summary>
        /// <returns>The list of available attachment paths.</returns>
        public IEnumerable<string> GetChildrenAttachmentPaths(Func<string, bool> isValidAttachmentPath, Dictionary<ProjectManagementPermission, Privilege> privileges)
        {
            return new List<string>();
        }

        /// <summary>
        /// Merges the item references of the specified structure into the replaced structure while
        /// maintaining unique copies of everything in the design.
        /// </summary>
        /// <param name="replacedStructure">The model structure.</param>
        /// <param name="idDictionary">The id dictionary.</param>
        public void MergeStructureContents(Structure replacedStructure, IDictionary<Guid, Guid> idDictionary)
        {
            // The replaced structure gets a new model id and fresh copies of every child so that
            // nothing in its design is shared with this structure.
            replacedStructure.ModelId = Guid.NewGuid();

            // copy components of Structure
            replacedStructure._components = new EntityCollection<Component>(_components.Select(co => ((Component)co.GetCopy(idDictionary))));

            replacedStructure._items = new EntityCollection<Item>(_items.OrderBy(item => item.CreatedTime).Select(item => ((Item)item.GetCopy(idDictionary))));
            replacedStructure._sets = new EntityCollection<Set>(_sets.OrderBy(set => set.CreatedTime).Select(set => ((Set)set.GetCopy(idDictionary))));
            SetComponentReference(replacedStructure._items.OfType<ComponentItem>(), idDictionary, replacedStructure.Components);
            SetComponentReferenceForItemsInSet(replacedStructure._sets, idDictionary, replacedStructure.Components);
            replacedStructure._productionGroups = new OrderedEntityCollection<StructureProductionGroup>(_productionGroups.OrderBy(pg => pg.CreatedTime).Select(pg => ((StructureProductionGroup)pg.GetCopy(idDictionary))));
            // Banding packs are copied with a null id map, unlike the other children, so their
            // copies are not recorded in the map.
            replacedStructure._bandingPacks = new EntityCollection<BandingPack>(_bandingPacks.OrderBy(bp => bp.CreatedTime).Select(bp => ((BandingPack)bp.GetCopy(null))));
            replacedStructure._productionPacks = new OrderedEntityCollection<ProductionPack>(_productionPacks.OrderBy(pp => pp.CreatedTime).Select(pp => ((ProductionPack)pp.GetCopy(idDictionary))));
            replacedStructure._deliveryGroups = new OrderedEntityCollection<StructureDeliveryGroup>(_deliveryGroups.OrderBy(dg => dg.CreatedTime).Select(dg => ((StructureDeliveryGroup)dg.GetCopy(idDictionary))));
            replacedStructure._itemsAssociations = new EntityCollection<ItemsAssociation>(_itemsAssociations.Select(it => ((ItemsAssociation)it.GetCopy(idDictionary))));

            // The read-only views are re-pointed at the new collections so Items and Sets show the
            // merged contents.
            replacedStructure._readOnlyItems = replacedStructure._items;
            replacedStructure._readOnlySets = replacedStructure._sets;
        }

        /// <summary>
        /// Checks whether this entity has changes compared to the other entity.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity other)
        {
            // A change found by the base check wins outright; the field checks below only run when
            // the base finds none.
            if (base.CheckIfHasChanges(context, other) == true)
            {
                return true;
            }

            Structure otherStructure = other as Structure;
            if (otherStructure != null)
            {
                // Any field difference, or an other that is not a Structure, makes the method
                // return true. The paired null checks on each XML string make two nulls equal and
                // a null against a value unequal.
                if (Id == otherStructure.Id &&
                    _name == otherStructure._name &&
                    _reference == otherStructure._reference &&
                    _description == otherStructure._description &&
                    _modelName == otherStructure._modelName && _modelNumber == otherStructure._modelNumber &&
                    _numberOfLevel == otherStructure._numberOfLevel && _buildingConsentNumber == otherStructure._buildingConsentNumber &&
                    _categoryId == otherStructure._categoryId && _pricingMultiplier == otherStructure._pricingMultiplier &&
                    _transactionsId == otherStructure._transactionsId && _modelId == otherStructure._modelId &&
                    _modelImportPatternBasedOnName == otherStructure._modelImportPatternBasedOnName &&
                    (_modelImportPatternXML == null || _modelImportPatternXML.Equals(otherStructure._modelImportPatternXML)) &&
                    (_modelImportPatternXML != null || otherStructure._modelImportPatternXML == null) &&
                    (_manualComponentSettingsXML == null || _manualComponentSettingsXML.Equals(otherStructure._manualComponentSettingsXML)) &&
                    (_manualComponentSettingsXML != null || otherStructure._manualComponentSettingsXML == null) &&
                    (_releaseGroupLevelFilterXML == null || _releaseGroupLevelFilterXML.Equals(otherStructure._releaseGroupLevelFilterXML)) &&
                    (_releaseGroupLevelFilterXML != null || otherStructure._releaseGroupLevelFilterXML == null) &&
                    (_packagesGroupFilterXML == null || _packagesGroupFilterXML.Equals(otherStructure._packagesGroupFilterXML)) &&
                    (_packagesGroupFilterXML != null || otherStructure._packagesGroupFilterXML == null) &&
                    (_bomShoppingCartsFilterXML == null || _bomShoppingCartsFilterXML.Equals(otherStructure._bomShoppingCartsFilterXML)) &&
                    (_bomShoppingCartsFilterXML != null || otherStructure._bomShoppingCartsFilterXML == null) &&
                    _jobSiteInfoId == otherStructure._jobSiteInfoId && _exportPath.ToString() == otherStructure._exportPath.ToString() &&
                    _quantityRoundingWastageSchemeId == otherStructure._quantityRoundingWastageSchemeId &&
                    _lengthRoundingWastageSchemeId == otherStructure._lengthRoundingWastageSchemeId &&
                    _attachmentPath.ToString() == otherStructure._attachmentPath.ToString() &&
                    _linkedStructureId == otherStructure.LinkedStructureId && _linkedStructureDbId == otherStructure.LinkedStructureDbId &&
                    _isAutoSync == otherStructure.IsAutoSync && _jobNumber == otherStructure.JobNumber &&
                    _jobNumberType == otherStructure.SelectedJobNumberType && _hasImportPatternChangedSinceLastSync == otherStructure._hasImportPatternChangedSinceLastSync &&
                    _costWastageSchemeId == otherStructure._costWastageSchemeId && _jobName == otherStructure.JobName && _isReversed == otherStructure.IsReversed &&
                    PrecisionHelper.IsWithinTolerance(_estimatedArea, otherStructure.EstimatedArea, PrecisionHelper.PropertyType.Regular) &&
                    PrecisionHelper.IsWithinTolerance(_estimatedLinealLength, otherStructure.EstimatedLinealLength, PrecisionHelper.PropertyType.Regular) &&
                    PrecisionHelper.IsWithinTolerance(_estimatedNominalVolume, otherStructure.EstimatedNominalVolume, PrecisionHelper.PropertyType.Volume) &&
                    _elevation == otherStructure.Elevation && _isPriceLocked == otherStructure._isPriceLocked &&
                    _estimatorId == otherStructure.EstimatorId && _designerId == otherStructure.DesignerId &&
                    _sentToProduction == otherStructure.SentToProduction && _trussLibrary == otherStructure.TrussLibrary &&
                    _costEffectiveDate == otherStructure.CostEffectiveDate && _laborCostSchemeId == otherStructure.LaborCostSchemeId &&
                    _materialCostSchemeId == otherStructure.MaterialCostSchemeId && _selectedOrientationDbId == otherStructure.SelectedOrientationDbId &&
                    _orderDisposition == otherStructure.OrderDisposition && _isArchived == otherStructure.IsArchived &&
                    _multiFamilyLevelId == otherStructure.MultiFamilyLevelId && _isRestricted == otherStructure.IsRestricted &&
                    _hasSiteSpecificOptions == otherStructure.HasSiteSpecificOptions &&
                    PrecisionHelper.IsWithinTolerance(_distanceToSite, otherStructure.DistanceToSite, PrecisionHelper.PropertyType.Regular) &&
                    _isDistanceToSiteEditable == otherStructure.IsDistanceToSiteEditable && _driveTime == otherStructure.DriveTime && _totalPrice == otherStructure.TotalPrice)
                {
                    // Children are compared only in scoped detection; otherwise equal fields mean
                    // no change, whatever the children hold.
                    if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep)
                    {
                        return
                            ChangedEntityHelper.HasChanges(context, this._jobSiteInfo, otherStructure._jobSiteInfo) ||
                            ChangedEntityHelper.HasChanges(context, this._items, otherStructure._items) ||
                            ChangedEntityHelper.HasChanges(context, this._itemsAssociations, otherStructure._itemsAssociations) ||
                            ChangedEntityHelper.HasChanges(context, this._sets, otherStructure._sets) ||
                            ChangedEntityHelper.HasChanges(context, this._pricings, otherStructure._pricings) ||
                            ChangedEntityHelper.HasChanges(context, this._trackingPoints, otherStructure._trackingPoints) ||
                            ChangedEntityHelper.HasChanges(context, this._bandingPacks, otherStructure._bandingPacks) ||
                            ChangedEntityHelper.HasChanges(context, this._deliveryGroups, otherStructure._deliveryGroups) ||
                            ChangedEntityHelper.HasChanges(context, this._productionGroups, otherStructure._productionGroups) ||
                            ChangedEntityHelper.HasChanges(context, this._productionPacks, otherStructure._productionPacks) ||
                            ChangedEntityHelper.HasChanges(context, this._assignedContacts, otherStructure._assignedContacts) ||
                            ChangedEntityHelper.HasChanges(context, this._userDefinedValues, otherStructure._userDefinedValues) ||
                            ChangedEntityHelper.HasChanges(context, this._productProperties, otherStructure._productProperties) ||
                            ChangedEntityHelper.HasChanges(context, this._purchaseOrderNumbers, otherStructure._purchaseOrderNumbers) ||
                            ChangedEntityHelper.HasChanges(context, this._facilityRelations, otherStructure._facilityRelations) ||
                            ChangedEntityHelper.HasChanges(context, this._schedulingUnitsCollection, otherStructure._schedulingUnitsCollection) ||
                            ChangedEntityHelper.HasChanges(context, this._components, otherStructure._components) ||
                            ChangedEntityHelper.HasChanges(context, this._projectNotes, otherStructure._projectNotes);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the entity's changes to its children.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity> childChanges;
            Structure otherStructure;
            // The base's child changes are kept and each child collection's changes are added
            // under its field name; these names must match the field names used elsewhere, such as
            // the public constants above.
            if (TryCastToEntityType(other, out otherStructure))
            {
                childChanges = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();
                AddChildChanges(childChanges, context, "_components", _components, otherStructure != null ? otherStructure._components : null);
                AddChildChanges(childChanges, context, "_sets", _sets, otherStructure != null ? otherStructure._sets : null);
                AddChildChanges(childChanges, context, "_items", _items, otherStructure != null ? otherStructure._items : null);
                AddChildChanges(childChanges, context, "_itemsAssociations", _itemsAssociations, otherStructure != null ? otherStructure._itemsAssociations : null);
                AddChildChanges(childChanges, context, "_pricings", _pricings, otherStructure != null ? otherStructure._pricings : null);
                AddChildChanges(childChanges, context, "_assignedContacts", _assignedContacts, otherStructure != null ? otherStructure._assignedContacts : null);
                AddChildChanges(childChanges, context, "_trackingPoints", _trackingPoints, otherStructure != null ? otherStructure._trackingPoints : null);
                AddChildChanges(childChanges, context, BandingPacksField, _bandingPacks, otherStructure != null ? otherStructure._bandingPacks : null);
                AddChildChanges(childChanges, context, DeliveryGroupsField, _deliveryGroups, otherStructure != null ? otherStructure._deliveryGroups : null);
                AddChildChanges(childChanges, context, ProductionGroupsField, _productionGroups, otherStructure != null ? otherStructure._productionGroups : null);
                AddChildChanges(childChanges, context, ProductionPacksField, _productionPacks, otherStructure != null ? otherStructure._productionPacks : null);
                AddChildChanges(childChanges, context, "_userDefinedValues", _userDefinedValues, otherStructure != null ? otherStructure._userDefinedValues : null);
                AddChildChanges(childChanges, context, "_productProperties", _productProperties, otherStructure != null ? otherStructure._productProperties : null);
                AddChildChanges(childChanges, context, "_purchaseOrderNumbers", _purchaseOrderNumbers, otherStructure != null ? otherStructure._purchaseOrderNumbers : null);
                AddChildChanges(childChanges, context, "_facilityRelations", _facilityRelations, otherStructure != null ? otherStructure._facilityRelations : null);
                AddChildChanges(childChanges, context, "_schedulingUnitsCollection", _schedulingUnitsCollection, otherStructure != null ? otherStructure._schedulingUnitsCollection : null);
                AddChildChanges(childChanges, context, "_jobSiteInfo", _jobSiteInfo, otherStructure != null ? otherStructure._jobSiteInfo : null);
                AddChildChanges(childChanges, context, "_deliveryCostCalculations", _deliveryCostCalculations, otherStructure != null ? otherStructure._deliveryCostCalculations : null);
                AddChildChanges(childChanges, context, "_structureCompanies", _structureCompanies, otherStructure != null ? otherStructure._structureCompanies : null);
                AddChildChanges(childChanges, context, "_projectNotes", _projectNotes, otherStructure != null ? otherStructure._projectNotes : null);
            }
            else
            {
                childChanges = new LinkedCollection<ChangedEntity>();
            }

            return childChanges;
        }

        /// <summary>
        /// Links the specified linkTo structure id.
        /// </summary>
        /// <param name="linkToStructureId">The link to structure id.</param>
        /// <param name="linktoStructureDbId">The linkto structure database id.</param>
        /// <param name="linkToModelId">The link to model id.</param>
        /// <param name="linkToModelSavedDateTime">The link to model saved date time.</param>
        /// <param name="linkToModelSyncDateTime">The link to model synchronize date time.</param>
        internal void Link(Guid linkToStructureId, long? linktoStructureDbId, Guid linkToModelId, DateTime linkToModelSavedDateTime, DateTime linkToModelSyncDateTime)
        {
            LinkedStructureId = linkToStructureId;
            LinkedStructureDbId = linktoStructureDbId;
            ModelId = linkToModelId;
            ModelSavedDateTime = linkToModelSavedDateTime;
            ModelSyncDateTime = linkToModelSyncDateTime;
        }

        /// <summary>
        /// Undoes the link.
        /// </summary>
        /// <param name="originalStructure">The original structure.</param>
        internal void UndoLink(Structure originalStructure)
        {
            LinkedStructureId = originalStructure.LinkedStructureId;
            LinkedStructureDbId = originalStructure.LinkedStructureDbId;
            ModelId = originalStructure.ModelId;
            ModelSavedDateTime = originalStructure.ModelSavedDateTime;
            ModelSyncDateTime = originalStructure.ModelSyncDateTime;
        }

        internal void SetTractMaster(long tractMasterId)
        {
            TractMasterStructuresDbId = tractMasterId;
        }

        /// <summary>
        /// Internal method to pass the delivery cost calculation collection to another entity if needed.
        /// </summary>
        /// <returns>The delivery cost calculation collection.</returns>
        internal EntityCollection<DeliveryCostCalculation> GetDeliveryCostCalculations()
        {
            return _deliveryCostCalculations;
        }

        internal EntityCollection<AssociatedCompany> GetStructureCompanies()
        {
            return _structureCompanies;
        }

        private void SetChildrenInCopy(Structure structure, IDictionary<Guid, Guid> idDictionary)
        {
            // A copy starts unlinked, with a fresh model id, no database transaction id, a new
            // creation time and not sent to production; GetCopy with LinkStructure relinks it
            // afterwards.
            structure.LinkedStructureId = null;
            structure.LinkedStructureDbId = null;
            structure.ModelId = Guid.NewGuid();
            // The transaction id must already be in the map, so the owning transaction is copied
            // first; otherwise the indexer throws KeyNotFoundException.
            structure.TransactionsId = idDictionary[_transactionsId];
            structure.TransactionsDbId = 0;
            structure._createdTime = DateTimeHelper.UtcNowInTicks;
            structure._sentToProduction = false;

            //Copy structure Compnies
            structure._structureCompanies = new EntityCollection<AssociatedCompany>(_structureCompanies.Select(ac => ((AssociatedCompany)ac.GetCopy(idDictionary))).ToArray());

            structure._components = new EntityCollection<Component>(_components.Select(co => ((Component)co.GetCopy(idDictionary))));
            structure._assignedContacts = new EntityCollection<AssignedContact>(_assignedContacts.Select(asc => ((AssignedContact)asc.GetCopy(idDictionary))));
            structure._trackingPoints = new EntityCollection<TrackingPoint>(_trackingPoints.Select(tp => ((TrackingPoint)tp.GetCopy(idDictionary))));
            // Items and sets are copied in creation order so the copies are created, and mapped,
            // in the same order as the source.
            structure._items = new EntityCollection<Item>(_items.OrderBy(item => item.CreatedTime).Select(item => ((Item)item.GetCopy(idDictionary))));
            structure._sets = new EntityCollection<Set>(_sets.OrderBy(set => set.CreatedTime).Select(set => ((Set)set.GetCopy(idDictionary))));

            // set ComponentMember and Component clone references
            SetComponentReference(structure._items.OfType<ComponentItem>(), idDictionary, structure.Components);
            SetComponentReferenceForItemsInSet(structure._sets, idDictionary, structure.Components);

            structure._productionGroups = new OrderedEntityCollection<StructureProductionGroup>(_productionGroups.OrderBy(pg => pg.CreatedTime).Select(pg => ((StructureProductionGroup)pg.GetCopy(idDictionary))));
            structure._productionPacks = new OrderedEntityCollection<ProductionPack>(_productionPacks.OrderBy(pp => pp.CreatedTime).Select(pp => ((ProductionPack)pp.GetCopy(idDictionary))));
            structure._bandingPacks = new EntityCollection<BandingPack>(_bandingPacks.OrderBy(bp => bp.CreatedTime).Select(bp => ((BandingPack)bp.GetCopy(idDictionary))));
            structure._deliveryGroups = new OrderedEntityCollection<StructureDeliveryGroup>(_deliveryGroups.OrderBy(dg => dg.CreatedTime).Select(dg => ((StructureDeliveryGroup)dg.GetCopy(idDictionary))));
            structure._facilityRelations = new EntityCollection<FacilityRelation>(_facilityRelations.Select(fr => ((FacilityRelation)fr.GetCopy(idDictionary))));
            structure._schedulingUnitsCollection = new EntityCollection<SchedulingUnit>(_schedulingUnitsCollection.Select(sch => ((SchedulingUnit)sch.GetCopy(idDictionary))));
            structure._pricings = new EntityCollection<Pricing>(_pricings.Select(pr => ((Pricing)pr.GetCopy(idDictionary))));
            structure._userDefinedValues = new EntityCollection<UserDefinedValue>(_userDefinedValues.Select(udf => ((UserDefinedValue)udf.GetCopy(idDictionary))));
            structure._productProperties = new EntityCollection<ProductProperty>(_productProperties.Select(udf => ((ProductProperty)udf.GetCopy(idDictionary))));
            structure._itemsAssociations = new EntityCollection<ItemsAssociation>(_itemsAssociations.Select(it => ((ItemsAssociation)it.GetCopy(idDictionary))));
            structure._purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>(_purchaseOrderNumbers.Select(po => ((PurchaseOrderNumber)po.GetCopy(idDictionary))));
            structure._deliveryCostCalculations = new EntityCollection<DeliveryCostCalculation>(_deliveryCostCalculations.Select(dcc => ((DeliveryCostCalculation)dcc.GetCopy(idDictionary))).ToArray());
            // An empty labor scheme id is normalized to null so that the copy has no scheme rather
            // than an empty one.
            structure.LaborCostSchemeId = structure.LaborCostSchemeId == Guid.Empty ? (Guid?)null : structure.LaborCostSchemeId;
            structure._projectNotes = new EntityCollection<ProjectNote>(_projectNotes.Select(pn => ((ProjectNote)pn.GetCopy(idDictionary))).ToArray());
            // The read-only views must follow the replaced collections, or Items and Sets would
            // still show the source's contents.
            structure._readOnlyItems = structure._items;
            structure._readOnlySets = structure._sets;
        }

        /// <summary>
        /// Recursively sets the component references of the items in a set using a collection of components.
        /// </summary>
        /// <param name="sets">The sets.</param>
        /// <param name="idDictionary">The id dictionary for looking up old and new id's, null if there is no cross referencing.</param>
        /// <param name="copiedComponents">The copied components.</param>
        private void SetComponentReferenceForItemsInSet(IEnumerable<Set> sets, IDictionary<Guid, Guid> idDictionary, IEnumerable<Component> copiedComponents)
        {
            foreach (Set set in sets)
            {
                SetComponentReference(set.Items.OfType<ComponentItem>(), idDictionary, copiedComponents);
                // Sets nest through SubSets, so recursion reaches component items at every depth.
                SetComponentReferenceForItemsInSet(set.SubSets, idDictionary, copiedComponents);
            }
        }

        /// <summary>
        /// Sets the component references of a specified group of component items based on their copied components.
        /// </summary>
        /// <param name="componentItems">The component items.</param>
        /// <param name="idDictionary">The id dictionary for looking up old and new id's, null if there is no cross referencing.</param>
        /// <param name="copiedComponents">The copied components.</param>
        /// <param name="copiedComponentsById">The dictionary of copied components.</param>
        private void SetComponentReference(IEnumerable<ComponentItem> componentItems, IDictionary<Guid, Guid> idDictionary, IEnumerable<Component> copiedComponents,
                                           Dictionary<Guid, Component> copiedComponentsById = null)
        {
            if (copiedComponentsById == null)
            {
                // The lookup is built once at the top call and passed down the recursion, so
                // nested component items reuse it instead of rebuilding it per level. ToDictionary
                // throws if two components share an id.
                copiedComponentsById = copiedComponents.ToDictionary(c => c.Id);
            }

            foreach (ComponentItem componentItem in componentItems)
            {
                Guid componentId = componentItem.Component.Id;
                if (idDictionary != null)
                {
                    // When an id map is given, the item still holds the source component, so its
                    // id is translated to the new component's id before lookup; with no map the
                    // ids are taken to be unchanged.
                    componentId = idDictionary[componentItem.Component.Id];
                }

                // Every component item must point at a component in the copied set; a missing id
                // throws KeyNotFoundException, so components must be copied before items and sets
                // are rewired.
                componentItem.Component = copiedComponentsById[componentId];
                Dictionary<Guid, ComponentMember> componentMembersById = componentItem.Component.ComponentMembers.ToDictionary(cm => cm.Id);
                // Only pieces with a member id are rewired; pieces without one keep whatever
                // member they had.
                Array.ForEach(componentItem.Pieces.Where(x => x.ComponentMemberId != null).ToArray(), p =>
                {
                    // A piece may hold the member object or only its id; either is translated
                    // through the id map when one is given, then resolved against the members of
                    // the newly assigned component.
                    var componentMemberId = p.ComponentMember != null ? (idDictionary == null ? p.ComponentMember.Id : idDictionary[p.ComponentMember.Id]) : (idDictionary == null ? p.ComponentMemberId.Value : idDictionary[p.ComponentMemberId.Value]);
                    p.ComponentMember = componentMembersById[componentMemberId];
                });
                // Nested component items are resolved against the same copied components, so a
                // nested item can point at any component of the structure, not only its parent's.
                SetComponentReference(componentItem.ComponentItemsCollection, idDictionary, copiedComponents, copiedComponentsById);
            }
        }


        internal Structure GetCopy(ProjectCopySettings setting, IDictionary<Guid, Guid> idDictionary)
        {
            Structure copy = (Structure)base.GetCopy(idDictionary);
            if (!idDictionary.ContainsKey(_jobSiteInfoId))
            {
                copy.JobSiteInfo = _jobSiteInfo.GetCopy(idDictionary, setting.HasFlag(ProjectCopySettings.ExcludeStructureDelivery));
            }
            else
            {
                copy._jobSiteInfoId = idDictionary[_jobSiteInfoId];
            }

            SetChildrenInCopy(copy, idDictionary);
            // Linking happens after SetChildrenInCopy, which clears the link, so the copy ends up
            // linked to this structure.
            if (setting.HasFlag(ProjectCopySettings.LinkStructure))
            {
                copy.Link(this);
            }

            // A copy is never restricted, whatever the source was; this also means its price lock
            // rests only on IsPriceLocked.
            copy.IsRestricted = false;
            return copy;
        }

        /// <summary>
        /// Copies the contents to specified entity.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            if (base.CopyContentsImplicitlyTo(context, target))
            {
                Structure structureTarget = target as Structure;
                // When extension file references are copied, the target's component items are
                // rebound to the target's own components by id.
                if (!context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChildEntities))
                {

                    SetComponentReference(structureTarget.Items.OfType<ComponentItem>(), null, structureTarget.Components);
                    SetComponentReferenceForItemsInSet(structureTarget.Sets, null, structureTarget.Components);
                }

                return true;
            }
            return false;
        }

        private Guid GetFacilityId(FacilityTypes facilityTypes)
        {
            Guid facilityId = Guid.Empty;
            if (_facilityRelations != null && _facilityRelations.Any())
            {
                // Once any facility relation exists, exactly one of each type must exist; Single
                // throws on none or on more than one. With no relations the id is Guid.Empty.
                facilityId = _facilityRelations.Where(fr => fr.RelationType == facilityTypes).Single().FacilityId;
            }
            return facilityId;
        }

        internal void SetFacilityId(FacilityTypes facilityTypes, Guid facilityId)
        {
            if (_facilityRelations != null && _facilityRelations.Any())
            {
                // With no relations the set is ignored silently; with relations present but none
                // of this type, First throws.
                _facilityRelations.Where(fr => fr.RelationType == facilityTypes).First().FacilityId = facilityId;
            }
        }

        #region Private Members
        private string _name;
        private string _description;
        private string _modelNumber;
        private string _modelName;
        private string _numberOfLevel;
        private long _transactionsDbId;
        private Guid _categoryId;
        private string _reference;
        private Guid? _modelId;
        private string _buildingConsentNumber;
        private string _modelImportPatternXML;
        private long _jobSiteInfoDbId;
        private bool _hasImportPatternChangedSinceLastSync;
        private DirectoryPath _exportPath;
        private string _modelImportPatternBasedOnName;
        private long _createdTime;
        private DirectoryPath _attachmentPath;
        private bool _isAutoSync;
        private string _jobName;
        private bool _isPriceLocked;
        private long? _selectedOrientationDbId;
        private Guid _estimatorId;
        private Guid _designerId;
        private bool _sentToProduction;
        private DateTime _modelSavedDateTime;
        private DateTime _modelSyncDateTime;
        private bool _isMaster;
        private Guid _transactionsId;
        [Associate("_categoryId")]
        private ApplicationSelectionListItem _category;
        private EntityCollection<Item> _items;
        private EntityCollection<ItemsAssociation> _itemsAssociations;
        private EntityCollection<Set> _sets;
        [SharedEntity("_jobSiteInfoId")]
        private JobSiteInfo _jobSiteInfo;
        private Guid _jobSiteInfoId;
        private EntityCollection<Pricing> _pricings;
        private EntityCollection<TrackingPoint> _trackingPoints;
        private EntityCollection<BandingPack> _bandingPacks;
        private OrderedEntityCollection<StructureDeliveryGroup> _deliveryGroups;
        private OrderedEntityCollection<StructureProductionGroup> _productionGroups;
        private OrderedEntityCollection<ProductionPack> _productionPacks;
        private EntityCollection<AssignedContact> _assignedContacts;
        /// <summary>
        /// The read-only views are not serialized, so the getters and the copy methods rebuild them
        /// from the backing collections.
        /// </summary>
        [NonSerialized]
        private IEnumerable<Item> _readOnlyItems;
        [NonSerialized]
        private IEnumerable<Set> _readOnlySets;
        private string _manualComponentSettingsXML;
        private string _releaseGroupLevelFilterXML;
        private string _packagesGroupFilterXML;
        private string _bomShoppingCartsFilterXML;
        private EntityCollection<UserDefinedValue> _userDefinedValues;
        private EntityCollection<ProductProperty> _productProperties;
        private EntityCollection<FacilityRelation> _facilityRelations;
        private Guid? _quantityRoundingWastageSchemeId;
        private Guid? _lengthRoundingWastageSchemeId;
        private Guid? _costWastageSchemeId;
        [NonSerialized]
        private bool _shallowLoaded;
        private Guid? _linkedStructureId;
        private long? _linkedStructureDbId;
        [NonSerialized]
        private int _numberOfDeliveryGroups;
        private EntityCollection<Component> _components;
        private Guid? _parentStructureId;
        private long? _parentStructureDbId;
        private bool _isReversed;
        private long? _quoteStructureDbId;
        private float _estimatedArea;
        private float _estimatedNominalVolume;
        private float _estimatedLinealLength;
        private string _elevation;
        private string _trussLibrary;
        private string _auditDescription;
        private DateTime? _costEffectiveDate;
        private Guid? _laborCostSchemeId;
        private Guid? _materialCostSchemeId;
        private EntityCollection<AssociatedCompany> _structureCompanies;
        private long? _tractMasterStructuresDbId;
        private bool _isArchived;
        private bool _isPurged;
        private long? _multiFamilyLevelId;
        private bool _isRestricted;
        private ItemSummaries _itemSummaries;
        private bool _hasSiteSpecificOptions;
        private bool _isTractQuote;
        private float _distanceToSite;
        private bool _isDistanceToSiteEditable;
        private int _driveTime;
        private ProjectNote _selectedNote;
        private decimal _totalPrice;
        private int _pricingMultiplier = 1;
        private JobNumberType? _jobNumberType = JobNumberType.Automatic;
        /// <summary>
        /// A new structure starts with an automatic job number whose text is that type's display
        /// string.
        /// </summary>
        private string _jobNumber = EnumToDisplayConverter.ToDisplayString(JobNumberType.Automatic);
        private StructureOrderDispositionType? _orderDisposition = StructureOrderDispositionType.None;
        private EntityCollection<PurchaseOrderNumber> _purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>();
        private EntityCollection<SchedulingUnit> _schedulingUnitsCollection = new EntityCollection<SchedulingUnit>();
        private EntityCollection<DeliveryCostCalculation> _deliveryCostCalculations = new EntityCollection<DeliveryCostCalculation>();
        private EntityCollection<ProjectNote> _projectNotes = new EntityCollection<ProjectNote>();
        #endregion
    }
}
