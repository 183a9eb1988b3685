/*
 * Holds one facility's configuration as an entity under a parent Business: folder paths,
 * job-number and grouping defaults, delivery-costing and shipping limits, tax, discount and
 * mark-up rate groups, formulas, wastage schemes and many child collections. Scalar settings are
 * stored through Set or SetString, whose boolean result some setters use to react to a real
 * change. Each referenced object is paired with an id field, and its setter keeps the two in step.
 * Referenced objects and child collections are read through
 * ThrowExceptionIfFacilityNotFullyRealized, so they can only be used once that check passes. The
 * parameterless constructor sets defaults and creates every collection empty, and the long
 * constructor then writes stored values straight into the fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Infrastructure.Common.ConfigurationSource;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// A facility is an Organization whose Parent is a Business. IsFacility is overridden to true,
    /// and the listed interfaces expose its ids, delivery data, permission and price settings to
    /// code that does not know this class.
    /// </summary>
    [ReferencesEntityCache(typeof(Organization))]

	[Serializable]
	public class Facility : Organization, IMasterContainerId, IRoundingAndWastageSchemeAware, IDeliveryFacility, IPermissionFacility, IFacilityPriceInformation
	{
        /// <summary>
        /// Like most scalar settings below, this setter hands the field, the new value and a
        /// property expression to Set. Set stores the value and raises the change notice, and the
        /// other setters treat its result as whether anything changed.
        /// </summary>
        public string StandardFilesFolderPath
        {
            get { return _standardFilesFolderPath; }
            set { Set(ref _standardFilesFolderPath, value, () => StandardFilesFolderPath); }
        }

        public string ThirdPartyCredentialsPath
        {
            get { return _thirdPartyCredentialsPath; }
            set { Set(ref _thirdPartyCredentialsPath, value, () => ThirdPartyCredentialsPath); }
        }

        /// <summary>
        /// Nullable, so an absent key stays null rather than becoming Guid.Empty. The constructor
        /// copies it as given.
        /// </summary>
        public Guid? ThirdPartyCredentialsKey
        {
            get { return _thirdPartyCredentialsKey; }
            set { Set(ref _thirdPartyCredentialsKey, value, () => ThirdPartyCredentialsKey); }
        }

        /// <summary>
        /// The type suggests three choices, but only the value is stored here. Nothing else in this
        /// class reads it.
        /// </summary>
        public AlwaysNeverPromptOption MoveAssociatedItemsOption
        {
            get { return _moveAssociatedItemsOption; }
            set { Set(ref _moveAssociatedItemsOption, value, () => MoveAssociatedItemsOption); }
        }

        /// <summary>
        /// The parameterless constructor starts this at JobNumberType.StructureReference. The long
        /// constructor replaces that with the stored value.
        /// </summary>
        public JobNumberType DefaultJobNumberType
        {
            get { return _defaultJobNumberType; }
            set { Set(ref _defaultJobNumberType, value, () => DefaultJobNumberType); }
        }

        public string ProductionConnectionString
        {
            get { return _productionConnectionString; }
            set { Set(ref _productionConnectionString, value, () => ProductionConnectionString); }
        }

        public string MvpAlternateRootPath
        {
            get { return _mvpAlternateRootPath; }
            set { Set(ref _mvpAlternateRootPath, value, () => MvpAlternateRootPath); }
        }

        public string FacilityId
        {
            get { return _facilityId; }
            set { Set(ref _facilityId, value, () => FacilityId); }
        }

        public string TaxId
        {
            get { return _taxId; }
            set { Set(ref _taxId, value, () => TaxId); }
        }

		/// <summary>
		/// Hides the inherited Business member and keeps no field of its own. The value lives in
		/// Parent, so this property and Parent always agree.
		/// </summary>
		[Parent]
		public new Business Business
		{
			// A direct cast, so a null Parent gives null. A Parent that is some other Organization
			// type throws InvalidCastException instead of returning null.
			get => (Business)Parent;
            set
            {
                // Parent is assigned first, and the notice is raised for Business by hand because
                // Parent's own setter knows nothing of this name.
                Parent = value;
                OnPropertyChanged(() => Business);
            }
		}
        
        public FacilityTypes ProductType
        {
            get { return _productType; }
            set { Set(ref _productType, value, () => ProductType); }
        }

        public RemoteDesignerDownloads RemoteDesignerDownloads
        {
            get { return _remoteDesignerDownloads; }
            set { Set(ref _remoteDesignerDownloads, value, () => RemoteDesignerDownloads); }
        }

		/// <summary>
		/// The long constructor writes this directly. Only assignments after construction raise a
		/// change notice.
		/// </summary>
		public ActiveStatus Active
		{
			get { return _active; }
			set { Set(ref _active, value, () => Active); }
		}
        
        public string URL
		{
			get { return _uRL; }
			set { Set(ref _uRL, value, () => URL); }
		}

        /// <summary>
        /// The public name differs from its field, _rootPath. The parameterless constructor fills
        /// it from ConfigLibraryConfigurationSource.JobPath, and the long constructor replaces it
        /// with sharedRootPath.
        /// </summary>
        public string SharedRootPath
        {
            get { return _rootPath; }
            set { Set(ref _rootPath, value, () => SharedRootPath); }
        }
        
        public string LocalRootPath
        {
            get { return _localRootPath; }
            set { Set(ref _localRootPath, value, () => LocalRootPath); }
        }

        /// <summary>
        /// Starts as a copy of the shared root path in the parameterless constructor. Later changes
        /// to SharedRootPath do not carry over to it.
        /// </summary>
        public string ArchivePath
        {
            get { return _archivePath; }
            set { Set(ref _archivePath, value, () => ArchivePath); }
        }

        /// <summary>
        /// Starts as string.Empty rather than null, unlike most other path fields, which stay null
        /// until set.
        /// </summary>
        public string InvoicePath
        {
            get { return _invoicePath; }
            set { Set(ref _invoicePath, value, () => InvoicePath); }
        }

        /// <summary>
        /// This folder setter and the others down to ExitMessage use SetString with a true flag
        /// instead of Set. Keep that call form when adding another setting of the same kind.
        /// </summary>
        public string StructureExportFolder
        {
            get { return _structureExportFolder; }
            set { SetString(ref _structureExportFolder, value, () => StructureExportFolder, true); }
        }

        public string StructureModelFolder
        {
            get { return _structureModelFolder; }
            set { SetString(ref _structureModelFolder, value, () => StructureModelFolder, true); }
        }

        public string StructureAttachmentFolder
        {
            get { return _structureAttachmentFolder; }
            set { SetString(ref _structureAttachmentFolder, value, () => StructureAttachmentFolder, true); }
        }

        public string ProjectAttachmentFolder
        {
            get { return _projectAttachmentFolder; }
            set { SetString(ref _projectAttachmentFolder, value, () => ProjectAttachmentFolder, true); }
        }

        public string TransactionAttachmentFolder
        {
            get { return _transactionAttachmentFolder; }
            set { SetString(ref _transactionAttachmentFolder, value, () => TransactionAttachmentFolder, true); }
        }

        public string Note
		{
			get { return _note; }
			set { SetString(ref _note, value, () => Note, true); }
		}
		
        public string ExitMessage
        {
            get { return _exitMessage; }
            set { SetString(ref _exitMessage, value, () => ExitMessage, true); }
        }

        /// <summary>
        /// Setting the id alone leaves _country as it was. Only the DefaultCountry setter moves
        /// both together.
        /// </summary>
        public Guid DefaultCountriesId
        {
            get { return _countriesId; }
            set { Set(ref _countriesId, value, () => DefaultCountriesId); }
        }
        
        public Country DefaultCountry
        {
            get 
            {
                // The country object is guarded by the realization check, while the id above is
                // not. Code that may run on a partly loaded facility should read
                // DefaultCountriesId.
                ThrowExceptionIfFacilityNotFullyRealized();
                return _country; 
            }
            set 
            {
                // Whenever Set reports a change the id follows the object; assigning null clears
                // the id to Guid.Empty.
                if (Set(ref _country, value, () => DefaultCountry))
                {
                    _countriesId = value?.Id ?? Guid.Empty;
                }
            }
        }

		/// <summary>
		/// There is no setter, so callers change the contents of the collection the constructor
		/// created. They cannot swap in another one.
		/// </summary>
		public EntityCollection<MgmtScheme> MgmtSchemes
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
                return _mgmtSchemes;
			}
		}

		public bool GenerateFoldersById
		{
			get { return _generateFoldersById; }
			set { Set(ref _generateFoldersById, value, () => GenerateFoldersById); }
		}

	    public bool AutoPopulateSdg
	    {
	        get { return _autoPopulateSdg; }
	        set { Set(ref _autoPopulateSdg, value, () => AutoPopulateSdg); }
	    }

        public bool UnassignedItemAlert
        {
            get { return _unassignedItemAlert; }
            set { Set(ref _unassignedItemAlert, value, () => UnassignedItemAlert); }
        }
        
        public bool NoGroupTypeForDeliveryGroups
	    {
            get { return _noGroupTypeForDeliveryGroups; }
            set { Set(ref _noGroupTypeForDeliveryGroups, value, () => NoGroupTypeForDeliveryGroups); }
	    }

	    public bool NoGroupTypeForProductionGroups
	    {
            get { return _noGroupTypeForProductionGroups; }
            set { Set(ref _noGroupTypeForProductionGroups, value, () => NoGroupTypeForProductionGroups); }
	    }

	    /// <summary>
	    /// Assigns the field directly without Set, so changing it raises no change notice, unlike
	    /// its neighbours.
	    /// </summary>
	    public long? ProductionRegistrationDatabaseId
		{
			get { return _productionRegistrationDatabaseId; }
            set { _productionRegistrationDatabaseId = value; }
		}

        /// <summary>
        /// Gets or sets whether a facility is enabled for data warehouse.
        /// If a facility is enabled, a data warehouse id is generated.
        /// </summary>
        public bool IsDataWarehouseEnabled
        {
            get { return _isDataWarehouseEnabled; }
            set
            {
                // A new id is made only when Set reports a change and the new value is true. For
                // example, false to true stores id A. True to false keeps A. False to true again
                // replaces A with a new id B. Assigning true when already true leaves A.
                if (Set(ref _isDataWarehouseEnabled, value, () => IsDataWarehouseEnabled))
                {
                    if (value)
                    {
                        _dataWarehouseId = Guid.NewGuid();
                    }
                }
            }
        }

        /// <summary>
        /// Unique Id generated for a facility. A data warehouse id is generated, 
        /// if a facility is enabled for data warehouse in Administration.
        /// </summary>
        public Guid DataWarehouseId
        {
            // Read-only. Outside construction it changes only through the IsDataWarehouseEnabled
            // setter.
            get { return _dataWarehouseId; }
        }

        /// <summary>
        /// Setting the id alone does not clear or reload _taxRateGroup. The object setter below
        /// updates both fields together.
        /// </summary>
        public Guid? TaxRateGroupId
        {
            get { return _taxRateGroupId; }
            set { Set(ref _taxRateGroupId, value, () => TaxRateGroupId); }
        }

        public Guid? DiscountRateGroupId
	    {
	        get { return _discountRateGroupId; }
	        set { Set(ref _discountRateGroupId, value, () => DiscountRateGroupId); }
	    }

	    public Guid? MarkUpRateGroupId
	    {
	        get { return _markUpRateGroupId; }
	        set { Set(ref _markUpRateGroupId, value, () => MarkUpRateGroupId); }
	    }

        /// <summary>
        /// Paired with _deliveryCostCalculationFormula through its Associate attribute. The
        /// constructor sets only this id.
        /// </summary>
        public Guid? DeliveryCostCalculationFormulaId
        {
            get { return _deliveryCostCalculationFormulaId; }
            set { Set(ref _deliveryCostCalculationFormulaId, value, () => DeliveryCostCalculationFormulaId); }
        }

        public Guid? DeliveryAreaAutoSetFormulaId
        {
            get { return _deliveryAreaAutoSetFormulaId; }
            set { Set(ref _deliveryAreaAutoSetFormulaId, value, () => DeliveryAreaAutoSetFormulaId); }
        }

        /// <summary>
        /// Uses the full type name for Formula, which keeps the setter's assignments on one fixed
        /// type.
        /// </summary>
        public LormeNix.Common.BusinessEntities.Formulas.Formula DeliveryCostCalculationFormula
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _deliveryCostCalculationFormula;
            }
            set
            {
                // Compares references, so assigning the same instance again returns early and
                // raises no notice. An equal but distinct instance goes on.
                if (_deliveryCostCalculationFormula == value) return;

                // A formula whose Id is Guid.Empty is treated like null. Both the id and the
                // object are cleared rather than storing an unsaved formula.
                if ((value != null) && (value.Id != Guid.Empty))
                {
                    _deliveryCostCalculationFormulaId = value.Id;
                    _deliveryCostCalculationFormula = value;
                }
                else
                {
                    _deliveryCostCalculationFormulaId = null;
                    _deliveryCostCalculationFormula = null;
                }
                // Raised by string name, while the rate-group setters below use an expression.
                // Either form names this same property.
                OnPropertyChanged("DeliveryCostCalculationFormula");
            }
        }

        /// <summary>
        /// Follows the same rule as DeliveryCostCalculationFormula. A non-null value with a
        /// non-empty Id sets both fields, and anything else clears both to null.
        /// </summary>
        public LormeNix.Common.BusinessEntities.Formulas.Formula DeliveryAreaAutoSetFormula
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _deliveryAreaAutoSetFormula;
            }
            set
            {
                if (_deliveryAreaAutoSetFormula == value) return;

                if ((value != null) && (value.Id != Guid.Empty))
                {
                    _deliveryAreaAutoSetFormulaId = value.Id;
                    _deliveryAreaAutoSetFormula = value;
                }
                else
                {
                    _deliveryAreaAutoSetFormulaId = null;
                    _deliveryAreaAutoSetFormula = null;
                }
                OnPropertyChanged("DeliveryAreaAutoSetFormula");
            }
        }

        /// <summary>
        /// Follows the same pattern as the formula setters, with a reference check, Guid.Empty
        /// treated as null, and both fields set or cleared together. Only then is the change notice
        /// raised.
        /// </summary>
        public TaxRateGroup TaxRateGroup
		{
            get 
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _taxRateGroup; 
            }
			set
            {
                if (_taxRateGroup == value) return;

                if ((value != null) && (value.Id != Guid.Empty))
                {
                    _taxRateGroupId = value.Id;
                    _taxRateGroup = value;
                }
                else
                {
                    _taxRateGroupId = null;
                    _taxRateGroup = null;
                }
                OnPropertyChanged(() => TaxRateGroup);
            }
		}

        /// <summary>
        /// Same type and same pairing rule as MarkUpRateGroup. Each keeps its own id field.
        /// </summary>
        public RateGroup DiscountRateGroup
        {
            get 
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _discountRateGroup; 
            }
            set
            {
                if (_discountRateGroup == value) return;

                if ((value != null) && (value.Id != Guid.Empty))
                {
                    _discountRateGroupId = value.Id;
                    _discountRateGroup = value;
                }
                else
                {
                    _discountRateGroupId = null;
                    _discountRateGroup = null;
                }
                OnPropertyChanged(() => DiscountRateGroup);
            }
        }

        public RateGroup MarkUpRateGroup
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _markUpRateGroup;
            }
            set
            {
                if (_markUpRateGroup == value) return;

                if ((value != null) && (value.Id != Guid.Empty))
                {
                    _markUpRateGroupId = value.Id;
                    _markUpRateGroup = value;
                }
                else
                {
                    _markUpRateGroupId = null;
                    _markUpRateGroup = null;
                }
                OnPropertyChanged(() => MarkUpRateGroup);
            }
        }

	    public bool IsOfflineLockout
	    {
            get{return _isLockout;}
            set{Set(ref _isLockout, value, () => IsOfflineLockout);}
	    }

	    /// <summary>
	    /// Starts at 0 in the parameterless constructor. The long constructor turns a null
	    /// fixedCost into 0.
	    /// </summary>
	    public decimal? DefaultFixedCost
	    {
            get { return _defaultFixedCost; }
            set { Set(ref _defaultFixedCost, value, () => DefaultFixedCost); }
	    }

	    public DistributionLevel DistributionLevel
	    {
            get { return _distributionLevel; }
            set { Set(ref _distributionLevel, value, () => DistributionLevel); }
	    }
	    
        public GroupManageLevel InvoiceGroupManageLevel
        {
            get { return _invoiceGroupManageLevel; }
            set { Set(ref _invoiceGroupManageLevel, value, () => InvoiceGroupManageLevel); }
        }

	    public bool CanMaterialAddOn
	    {
            get { return _canMaterialAddOn; }
            set { Set(ref _canMaterialAddOn, value, () => CanMaterialAddOn); }
	    }

	    /// <summary>
	    /// The long constructor fills this from deliveryCostCalculationMethods and
	    /// DeliveryCostMethod from defaultDeliveryCostMethod. The two share one enum type but are
	    /// separate settings.
	    /// </summary>
	    public DeliveryCostMethod DeliveryCostCalculationMethods
	    {
            get { return _deliveryCostCalculationMethods; }
            set { Set(ref _deliveryCostCalculationMethods, value, () => DeliveryCostCalculationMethods); }
	    }

	    public SortType ProjectDefaultProjectTreeSortType
	    {
            get { return _projectDefaultProjectTreeSortType; }
            set { Set(ref _projectDefaultProjectTreeSortType, value, () => ProjectDefaultProjectTreeSortType); }
	    }
	    
        public bool ProjectDefaultShowReportGroupsInProjectTree
        {
            get { return _projectDefaultShowReportGroupsInProjectTree; }
            set { Set(ref _projectDefaultShowReportGroupsInProjectTree, value, () => ProjectDefaultShowReportGroupsInProjectTree); }
        }

	    public DistanceToSiteCalculationMethod DistanceToSiteCalculationMethod
	    {
            get { return _distanceToSiteCalculationMethod; }
            set { Set(ref _distanceToSiteCalculationMethod, value, () => DistanceToSiteCalculationMethod); }
	    }

	    /// <summary>
	    /// Starts at 0, and the long constructor turns a null argument into 0. It is null only when
	    /// set to null afterwards.
	    /// </summary>
	    public double? MinimumDistanceToSite
	    {
            get { return _minimumDistanceToSite; }
            set { Set(ref _minimumDistanceToSite, value, () => MinimumDistanceToSite); }
	    }
        
        public decimal? CostPerDistance
	    {
            get{ return _costPerDistance; }
            set { Set(ref _costPerDistance, value, () => CostPerDistance); }
	    }

        /// <summary>
        /// The long constructor copies dropCharge without substituting 0, unlike the other nullable
        /// money values. A stored null therefore stays null here, while the parameterless
        /// constructor starts it at 0.
        /// </summary>
        public decimal? DropCharge
	    {
            get { return _dropCharge; }
            set { Set(ref _dropCharge, value, () => DropCharge); }
	    }

	    public Guid? SalesDeliveryAreaId
	    {
            get { return _salesDeliveryAreaId; }
            set { Set(ref _salesDeliveryAreaId, value, () => SalesDeliveryAreaId); }
	    }
        
        /// <summary>
        /// Getting it runs the realization check. Setting it updates the id whenever Set reports a
        /// change.
        /// </summary>
        public SalesDeliveryArea SalesDeliveryArea
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _salesDeliveryArea;
            }
            set
            {
                if (Set(ref _salesDeliveryArea, value, () => SalesDeliveryArea))
                {
                    // A null area sets the id to null, so clearing the object also clears the id.
                    _salesDeliveryAreaId = value?.Id;
                }
            }
        }
        
		public decimal? DeliveryCostToArea
		{
			get { return _deliveryCostToArea; }
			set { Set(ref _deliveryCostToArea, value, () => DeliveryCostToArea); }
		}

        public bool ApplyDeliveryMarkup
	    {
            get { return _applyDeliveryMarkup; }
            set { Set(ref _applyDeliveryMarkup, value, () => ApplyDeliveryMarkup); }
	    }

        public Guid? DeliverySetLoadingId
	    {
            get { return _deliverySetLoadingId; }
            set { Set(ref _deliverySetLoadingId, value, () => DeliverySetLoadingId); }
	    }

        /// <summary>
        /// Same pattern as SalesDeliveryArea, where the nullable id follows the object and null
        /// clears both.
        /// </summary>
        public ApplicationSelectionListItem DeliverySetLoading
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _deliverySetLoading;
            }
            set
            {
                if (Set(ref _deliverySetLoading, value, () => DeliverySetLoading))
                {
                    _deliverySetLoadingId = value?.Id;
                }
            }
        }

	    public DeliveryCostMethod DeliveryCostMethod
	    {
            get { return _deliveryCostMethod; }
            set { Set(ref _deliveryCostMethod, value, () => DeliveryCostMethod); }
	    }

        public bool IsUseQuantityAsDeliveryQuantity
        {
            get { return _isUseQuantityAsDeliveryQuantity; }
            set { Set(ref _isUseQuantityAsDeliveryQuantity, value, () => IsUseQuantityAsDeliveryQuantity); }
        }

        public double? MaxShippingHeight
        {
            get { return _maxShippingHeight; }
            set { Set(ref _maxShippingHeight, value, () => MaxShippingHeight); }
        }

        public double? MaxShippingWidth
        {
            get { return _maxShippingWidth; }
            set { Set(ref _maxShippingWidth, value, () => MaxShippingWidth); }
        }

        public double? MaxEscortWidth
        {
            get { return _maxEscortWidth; }
            set { Set(ref _maxEscortWidth, value, () => MaxEscortWidth); }
        }

        public double? MinEscortWidth
        {
            get { return _minEscortWidth; }
            set { Set(ref _minEscortWidth, value, () => MinEscortWidth); }
        }

        /// <summary>
        /// Non-nullable, unlike the escort widths, and the long constructor does not take it.
        /// MaxEscortHeight and MinEscortHeight stay at 0 after construction until assigned.
        /// </summary>
        public double MaxEscortHeight
        {
            get { return _maxEscortHeight; }
            set { Set(ref _maxEscortHeight, value, () => MaxEscortHeight); }
        }

        public double MinEscortHeight
        {
            get { return _minEscortHeight; }
            set { Set(ref _minEscortHeight, value, () => MinEscortHeight); }
        }
        
        /// <summary>
        /// The id is copied only when Set reports a change and the value is non-null. Assigning
        /// null clears the object but leaves _deliveryQuantityId at its previous id.
        /// </summary>
        public ApplicationSelectionListItem DeliveryQuantity
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _deliveryQuantity;
            }
            set
            {
                if (Set(ref _deliveryQuantity, value, () => DeliveryQuantity) && (value != null))
                {
                    _deliveryQuantityId = value.Id;
                }
            }
        }

        /// <summary>
        /// A non-nullable Guid, so "none" is Guid.Empty here, whereas most other reference ids in
        /// this class use null.
        /// </summary>
        public Guid DeliveryQuantityId
        {
            get { return _deliveryQuantityId; }
            set { Set(ref _deliveryQuantityId, value, () => DeliveryQuantityId); }
        }

        public bool CalculateVolumePerItem
	    {
            get { return _calculateVolumePerItem; }
            set { Set(ref _calculateVolumePerItem, value, () => CalculateVolumePerItem); }
	    }
        
        /// <summary>
        /// Non-nullable and starts at 0. The long constructor copies plateThickness as given.
        /// </summary>
        public double PlateThickness
	    {
            get { return _plateThickness; }
            set { Set(ref _plateThickness, value, () => PlateThickness); }
	    }
        
		/// <summary>
		/// Each Associate attribute names the id field that belongs with this object field. The
		/// property setters keep such a pair in step, while the constructor fills only the id side.
		/// </summary>
		[Associate("_deliverySetLoadingId")]
		private ApplicationSelectionListItem _deliverySetLoading = null;

		[Associate("_deliveryQuantityId")]
		private ApplicationSelectionListItem _deliveryQuantity = null;

        [Associate("_deliveryCostCalculationFormulaId")]
        private LormeNix.Common.BusinessEntities.Formulas.Formula _deliveryCostCalculationFormula = null;

        [Associate("_deliveryAreaAutoSetFormulaId")]
        private LormeNix.Common.BusinessEntities.Formulas.Formula _deliveryAreaAutoSetFormula = null;

        [Associate("_taxRateGroupId")]
        private TaxRateGroup _taxRateGroup = null;

        [Associate("_discountRateGroupId")]
        private RateGroup _discountRateGroup = null;

        [Associate("_markUpRateGroupId")]
        private RateGroup _markUpRateGroup = null;

        /// <summary>
        /// No initializer, unlike the other associated objects, but as a reference field it still
        /// starts as null.
        /// </summary>
        [Associate("_countriesId")]
		private Country _country;

        [Associate("_salesDeliveryAreaId")]
        private SalesDeliveryArea _salesDeliveryArea = null;

        /// <summary>
        /// Nothing in the constructors sets these two, so they start at 0.0.
        /// </summary>
        private double _maxEscortHeight;
        private double _minEscortHeight;

        private ActiveStatus _active;
		private string _uRL;
		private string _note;
        private string _exitMessage;
	    private string _facilityId;

        private string _rootPath;
        private string _localRootPath;
        private string _archivePath;
        private string _invoicePath;
        private string _structureExportFolder;
        private string _structureModelFolder;
        private string _structureAttachmentFolder;
        private string _transactionAttachmentFolder;
        private string _projectAttachmentFolder;

        /// <summary>
        /// The AssociateChildren attribute carries the names for this collection's link data. The
        /// constructor only creates it empty.
        /// </summary>
        [AssociateChildren("BusinessMgmt", "FacilitySchemes", "FacilitiesID", "MgmtSchemesId")]
		private EntityCollection<MgmtScheme> _mgmtSchemes;
        
        private bool _generateFoldersById;
        private bool _autoPopulateSdg;
	    private bool _noGroupTypeForDeliveryGroups;
	    private bool _noGroupTypeForProductionGroups;
	    private string _thirdPartyCredentialsPath;
	    private Guid? _thirdPartyCredentialsKey;
        private FacilityTypes _productType;
        private RemoteDesignerDownloads _remoteDesignerDownloads;
        private bool _unassignedItemAlert;
        /// <summary>
        /// Nullable database id, written without change notices by both its setter and the long
        /// constructor.
        /// </summary>
        private long? _productionRegistrationDatabaseId;
        private bool _isDataWarehouseEnabled;
        /// <summary>
        /// Guid.Empty until the data warehouse is enabled or a stored id is passed to the long
        /// constructor.
        /// </summary>
        private Guid _dataWarehouseId;
        private Guid _countriesId;
        private string _taxId;
	    private Guid? _taxRateGroupId;
        private Guid? _deliveryCostCalculationFormulaId;
        private Guid? _deliveryAreaAutoSetFormulaId;
        private Guid? _discountRateGroupId;
	    private Guid? _markUpRateGroupId;
        private bool _isLockout;
        private DistributionLevel _distributionLevel;
        private bool _canMaterialAddOn;
        private SortType _projectDefaultProjectTreeSortType;
        private bool _projectDefaultShowReportGroupsInProjectTree;
        private GroupManageLevel _invoiceGroupManageLevel;
        private DistanceToSiteCalculationMethod _distanceToSiteCalculationMethod;
        private double? _minimumDistanceToSite;
        private decimal? _costPerDistance;
        private decimal? _dropCharge;
        private decimal? _defaultFixedCost;
        private Guid? _salesDeliveryAreaId;
        private decimal? _deliveryCostToArea;
        private bool _applyDeliveryMarkup;
        private bool _isUseQuantityAsDeliveryQuantity;
        private Guid? _deliverySetLoadingId;
        private Guid _deliveryQuantityId;
        private DeliveryCostMethod _deliveryCostMethod;
        private double? _maxShippingHeight;
	    private double? _maxEscortWidth;
	    private double? _minEscortWidth;
	    private double? _maxShippingWidth;
        private bool _calculateVolumePerItem;
        private double _plateThickness;
        private EntityCollection<FacilityProduct> _facilityProducts;
        private DeliveryCostMethod _deliveryCostCalculationMethods;
        private EntityCollection<DeliveryCostToArea> _deliveryCostToAreas;
        private EntityCollection<FacilityService> _facilityServices;
		/// <summary>
		/// Readonly, so the instance made in the parameterless constructor is the one used for the
		/// object's whole life. The other collection fields are not readonly, and some have
		/// internal setters.
		/// </summary>
		private readonly EntityCollection<FacilityWorkStation> _facilityWorkStations;
        private EntityCollection<ConfigureUserDefinedField> _userDefinedFieldCollection;
        private EntityCollection<CuttingScheme> _cuttingSchemes;
        private EntityCollection<PricingSetting> _pricingSettings;
        private EntityCollection<TrackingPointFacility> _trackingPointFacilities;
        private EntityCollection<LaborCostSchemeFacility> _laborCostSchemeFacilities;
        private EntityCollection<MaterialCostCategoryFacility> _materialCostCategoryFacilities;
        private EntityCollection<FacilityMaterial> _facilityMaterialRateTypes;
        private EntityCollection<FacilityMaterialCategory> _facilityMaterialCategoryRateTypes;
        private EntityCollection<ProductCategoryType> _facilityProductCategoryRateTypes;
        private EntityCollection<FacilityItemList> _facilityItemLists;
        private EntityCollection<ProductionScheduleTrackingPoint> _productionScheduleTrackingPoints;

        private Guid? _lengthRoundingWastageSchemeId;
        private Guid? _quantityRoundingWastageSchemeId;
        private Guid? _costWastageSchemeId;
        private AlwaysNeverPromptOption _moveAssociatedItemsOption;
	    private JobNumberType _defaultJobNumberType;
        private string _productionConnectionString;
        private string _standardFilesFolderPath;
        private string _mvpAlternateRootPath;
        /// <summary>
        /// The explicit interface member goes through the public DeliveryCostToAreas property. It
        /// is therefore subject to the same realization check.
        /// </summary>
        IEnumerable<IDeliveryCostToArea> IDeliveryFacility.DeliveryCostToAreas => DeliveryCostToAreas;
	    /// <summary>
	    /// The internal setter can replace the collection, including with null. The PricingSetting
	    /// getter allows for that null.
	    /// </summary>
	    internal EntityCollection<PricingSetting> PricingSettingCollection
	    {
	        get 
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _pricingSettings;
            }
	        set { _pricingSettings = value; }
	    }

        internal EntityCollection<FacilityProduct> FacilityProductsCollection
        {
            get 
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _facilityProducts;
            }
            set { _facilityProducts = value; } 
        }

		public IEnumerable<FacilityProduct> FacilityProducts
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
                return _facilityProducts;
			}
		}

	    /// <summary>
	    /// Does not run the realization check. It returns null when the collection is null or
	    /// empty, and otherwise the element at index 0, whatever else the collection holds.
	    /// </summary>
	    public PricingSetting PricingSetting
	    {
            get 
            {
                if(_pricingSettings == null || !_pricingSettings.Any()) return null;
                return _pricingSettings[0];
            }
	    }

	    public IEnumerable<PricingSetting> PricingSettings
	    {
            get 
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _pricingSettings; 
            }
	    }
        
        public EntityCollection<FacilityService> FacilityServiceCollection
        {
            get 
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _facilityServices;
            }
        }

        public IEnumerable<FacilityService> FacilityServices
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _facilityServices;
            }
        }

        internal EntityCollection<DeliveryCostToArea> DeliveryCostToAreaCollection
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _deliveryCostToAreas;
            }

            set { _deliveryCostToAreas = value; } 
        }

        /// <summary>
        /// Returns the field without the realization check, while DeliveryCostToAreaCollection and
        /// DeliveryCostToAreas both run it.
        /// </summary>
        internal EntityCollection<DeliveryCostToArea> GetDeliveryCostToAreas()
        {
            return _deliveryCostToAreas;
        }

        public IEnumerable<DeliveryCostToArea> DeliveryCostToAreas
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _deliveryCostToAreas;
			}
		}

		/// <summary>
		/// Runs the realization check, as does LaborCostSchemeFacilityCollection, but
		/// LaborCostSchemeFacilities below does not.
		/// </summary>
		internal EntityCollection<LaborCostSchemeFacility> GetLaborCostSchemeFacilities()
		{
			ThrowExceptionIfFacilityNotFullyRealized();
			return _laborCostSchemeFacilities;
		}

        public EntityCollection<MaterialCostCategoryFacility> GetMaterialCostCategoryFacilities()
		{
			ThrowExceptionIfFacilityNotFullyRealized();
			return _materialCostCategoryFacilities;
		}

        internal EntityCollection<TrackingPointFacility> TrackingPointFacilitiesCollection
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _trackingPointFacilities;
            }
        }

        public IEnumerable<TrackingPointFacility> TrackingPointFacilities
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _trackingPointFacilities;
            }
        }

        internal EntityCollection<LaborCostSchemeFacility> LaborCostSchemeFacilityCollection
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _laborCostSchemeFacilities;
            }
        }

        /// <summary>
        /// No realization check here, so this returns the field even where the guarded accessors
        /// would throw.
        /// </summary>
        public IEnumerable<LaborCostSchemeFacility> LaborCostSchemeFacilities
        {
            get
            {
                return _laborCostSchemeFacilities;
            }
        }

        /// <summary>
        /// Also skips the realization check, while GetMaterialCostCategoryFacilities and
        /// MaterialCostCategoryFacilities both run it.
        /// </summary>
        public EntityCollection<MaterialCostCategoryFacility> MaterialCostCategoryFacilityCollection
        {
            get
            {
                return _materialCostCategoryFacilities;
            }
        }

        public IEnumerable<MaterialCostCategoryFacility> MaterialCostCategoryFacilities
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _materialCostCategoryFacilities;
			}
		}

        public IEnumerable<CuttingScheme> CuttingSchemes
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _cuttingSchemes;
			}
		}

        /// <summary>
        /// Public and returns the live collection, so callers can change the facility's item lists
        /// through it.
        /// </summary>
        public EntityCollection<FacilityItemList> FacilityItemListCollection
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _facilityItemLists;
			}
			
		}

		public IEnumerable<FacilityItemList> FacilityItemLists
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _facilityItemLists;
			}
		}

        internal EntityCollection<ProductionScheduleTrackingPoint> ProductionScheduleTrackingPointsCollection
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _productionScheduleTrackingPoints;
            }
        }

        public IEnumerable<ProductionScheduleTrackingPoint> ProductionScheduleTrackingPoints
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _productionScheduleTrackingPoints;
			}
		}

        /// <summary>
        /// A list of all work stations
        /// </summary>
        public EntityCollection<FacilityWorkStation> FacilityWorkStations
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _facilityWorkStations;
			}
		}
        /// <summary>
        /// A list of all fields that have user defined values.
        /// </summary>
        public EntityCollection<ConfigureUserDefinedField> UserDefinedFieldCollection
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _userDefinedFieldCollection;
			}
		}

        internal EntityCollection<CuttingScheme> CuttingSchemesCollection
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _cuttingSchemes;
            }
            
        }
                
        public EntityCollection<FacilityMaterial> FacilityMaterialRateTypes
        {
            get
            {
                ThrowExceptionIfFacilityNotFullyRealized();
                return _facilityMaterialRateTypes;
            }
        }

        public EntityCollection<FacilityMaterialCategory> FacilityMaterialCategoryRateTypes
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _facilityMaterialCategoryRateTypes;
			}
		}

        public EntityCollection<ProductCategoryType> FacilityProductCategoryRateTypes
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _facilityProductCategoryRateTypes;
			}
		}

        /// <summary>
        /// Always true for this type. It is the override code can test on an Organization without
        /// casting.
        /// </summary>
        public override bool IsFacility => true;

        /// <summary>
        /// Unique identifier for the Length Rounding Wastage Scheme.
        /// </summary>
        public Guid? LengthRoundingWastageSchemeId
        {
            // Only the id is held for each wastage scheme. No scheme object is paired with it, so
            // these getters need no realization check.
            get { return _lengthRoundingWastageSchemeId; }
            set { Set(ref _lengthRoundingWastageSchemeId, value, () => LengthRoundingWastageSchemeId); }
        }

        /// <summary>
        /// Unique identifier for the Quantity Rounding Wastage Scheme.
        /// </summary>
        public Guid? QuantityRoundingWastageSchemeId
        {
            get { return _quantityRoundingWastageSchemeId; }
            set { Set(ref _quantityRoundingWastageSchemeId, value, () => QuantityRoundingWastageSchemeId); }
        }

        /// <summary>
        /// Unique identifier for the Cost Wastage Scheme.
        /// </summary>
        public Guid? CostWastageSchemeId
        {
            get { return _costWastageSchemeId; }
            set { Set(ref _costWastageSchemeId, value, () => CostWastageSchemeId); }
        }

        /// <summary>
        /// Sets every default, creates every child collection empty, and is reached by every other
        /// constructor through chaining. New collection fields need creating here, or the guarded
        /// getters will return null.
        /// </summary>
        public Facility()
		{
			_mgmtSchemes = new EntityCollection<MgmtScheme>();
            _invoiceGroupManageLevel = GroupManageLevel.Structure;
            _minimumDistanceToSite = 0;
            _costPerDistance = 0;
            _dropCharge = 0;
            _defaultFixedCost = 0;
            _facilityWorkStations = new EntityCollection<FacilityWorkStation>();
            _userDefinedFieldCollection = new EntityCollection<ConfigureUserDefinedField>();
            _cuttingSchemes = new EntityCollection<CuttingScheme>();
            _facilityMaterialRateTypes = new EntityCollection<FacilityMaterial>();
            _facilityMaterialCategoryRateTypes = new EntityCollection<FacilityMaterialCategory>();
            _facilityProductCategoryRateTypes = new EntityCollection<ProductCategoryType>();
            _defaultJobNumberType = JobNumberType.StructureReference;
            _isUseQuantityAsDeliveryQuantity = true;
            // Read from configuration at construction time. The long constructor overwrites it
            // with sharedRootPath.
            _rootPath = ConfigLibraryConfigurationSource.JobPath;
            _facilityProducts = new EntityCollection<FacilityProduct>();
            _facilityServices = new EntityCollection<FacilityService>();
            _deliveryCostToAreas = new EntityCollection<DeliveryCostToArea>();
            _pricingSettings = new EntityCollection<PricingSetting>();
            _trackingPointFacilities = new EntityCollection<TrackingPointFacility>();
            _laborCostSchemeFacilities = new EntityCollection<LaborCostSchemeFacility>();
            _materialCostCategoryFacilities = new EntityCollection<MaterialCostCategoryFacility>();
            _facilityItemLists = new EntityCollection<FacilityItemList>();
            _productionScheduleTrackingPoints = new EntityCollection<ProductionScheduleTrackingPoint>();
            _invoicePath = string.Empty;
            // Must come after _rootPath is set, or the archive path would copy null instead of the
            // configured job path.
            _archivePath = _rootPath;
            _applyDeliveryMarkup = true;
            _mvpAlternateRootPath = string.Empty;
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the defaults and empty collections are
		/// in place before the id and name are written.
		/// </summary>
		public Facility(Guid id, string name)
			: this()
		{
			_id = id;
			Name = name;
		}

		public Facility(Guid id, string name, Guid parentID)
			: this(id, name)
		{
			_id = id;
			Name = name;
			// ParentId is set last, after _id and Name have been written again. For the long
			// constructor this makes businessId the parent that the Business property later casts.
			ParentId = parentID;
		}

		/// <summary>
		/// Builds a facility from stored values. It chains through (id, name, businessId) so
		/// defaults and collections exist, then overwrites them field by field. The final parameter
		/// is optional and defaults to DistanceToSiteCalculationMethod.Off.
		/// </summary>
		public Facility(Guid id, string name, ActiveStatus active, Guid businessId, FacilityTypes productType, 
            string url, string note, 
            Guid? taxRateGroupId, Guid? discountRateGroupId, Guid? markUpRateGroupId, 
            Guid? salesDeliveryAreaId, double? minimumDistanceToSite, decimal? costPerDistance, decimal? dropCharge, 
            decimal? deliveryCostToArea, bool isUseQuantityAsDeliveryQuantity, Guid? deliverySetLoadingId,
			double? maxShippingHeight, double? maxEscortWidth, double? minEscortWidth, double? maxShippingWidth, string facilityId, SqlBinary timeStamp, 
            bool isLockout, Guid countriesID, DistributionLevel distributionLevel, decimal? fixedCost, 
            DeliveryCostMethod deliveryCostCalculationMethods, DeliveryCostMethod defaultDeliveryCostMethod, Guid deliveryQuantityId,
            bool canMaterialAddOn, string exitMessage, 
			string sharedRootPath, string localRootPath, string structureExportFolder,string structureModelFolder,
			SortType projectDefaultProjectTreeSortType, bool projectDefaultShowReportGroupsInProjectTree, string structureAttachmentFolder, string transactionAttachmentFolder, string projectAttachmentFolder,
            string taxId,
            Guid? quantityRoundingWastageSchemeID, Guid? lengthRoundingWastageSchemeID,
			AlwaysNeverPromptOption moveAssociatedItemsOption, JobNumberType defaultJobNumberType,
			bool generateFoldersById, string productionConnectionString, Guid? costWastageSchemeID, bool autoPopulateSdg,
            string standardFilesFolderPath, bool calculateVolumePerItem, double plateThickness, bool noGroupTypeForDeliveryGroups, bool noGroupTypeForProductionGroups, 
            string thirdPartyCredentialsPath, Guid? thirdPartyCredentialsKey, 
            Guid? deliveryCostCalculationFormulaId, Guid? deliveryAreaAutoSetFormulaId,
            RemoteDesignerDownloads attachmentDownloads,
            string invoicePath, GroupManageLevel invoiceGroupManageLevel, bool unassignedItemAlert, long? productionRegistrationDatabaseId,
			string archivePath, bool applyDeliveryMarkup, string mvpAlternateRootPath, bool isDataWarehouseEnabled, Guid dataWarehouseId,
			DistanceToSiteCalculationMethod distanceToSiteCalculationMethod = DistanceToSiteCalculationMethod.Off)
			: this(id, name, businessId)
		{
			// Fields are written directly rather than through the property setters. Construction
			// raises no change notices, and paired objects such as the country or rate groups are
			// not set, only their ids.
			_active = active;
			_productType = productType;
			_uRL = url;
			_note = note;
            _taxRateGroupId = taxRateGroupId;
	        _discountRateGroupId = discountRateGroupId;
	        _markUpRateGroupId = markUpRateGroupId;
            // Several nullable inputs fall back to 0. A null minimumDistanceToSite stores 0, but a
            // stored 5.5 stays 5.5.
            _minimumDistanceToSite = minimumDistanceToSite ?? 0;
            _costPerDistance = costPerDistance ?? 0;
            // No fallback here, so a null dropCharge replaces the 0 default with null.
            _dropCharge = dropCharge;
            _deliveryCostToArea = deliveryCostToArea ?? 0;
		    _isUseQuantityAsDeliveryQuantity = isUseQuantityAsDeliveryQuantity;
            _salesDeliveryAreaId = salesDeliveryAreaId;
            _deliverySetLoadingId = deliverySetLoadingId;
			// The shipping and escort widths and heights here become 0 when null, so after this
			// constructor these four are never null.
			_maxShippingHeight = maxShippingHeight ?? 0;
		    _maxEscortWidth = maxEscortWidth ?? 0;
		    _minEscortWidth = minEscortWidth ?? 0;
		    _maxShippingWidth = maxShippingWidth ?? 0;
		    _facilityId = facilityId;
            _isLockout = isLockout;
            // Only the id is set. DefaultCountry stays null until something assigns the object.
            _countriesId = countriesID;
            _distributionLevel = distributionLevel;
            _defaultFixedCost = fixedCost ?? 0;
            _deliveryCostCalculationMethods = deliveryCostCalculationMethods;
            _deliveryCostMethod = defaultDeliveryCostMethod;
            _deliveryQuantityId = deliveryQuantityId;
            _canMaterialAddOn = canMaterialAddOn;
            _exitMessage = exitMessage;
			// Replaces the configured job path. _archivePath keeps the JobPath copy until
			// archivePath is assigned further down.
			_rootPath = sharedRootPath;
            _localRootPath = localRootPath;
            _structureExportFolder = structureExportFolder;
            _structureModelFolder = structureModelFolder;
            _projectDefaultProjectTreeSortType = projectDefaultProjectTreeSortType;
            _projectDefaultShowReportGroupsInProjectTree = projectDefaultShowReportGroupsInProjectTree;
			_structureAttachmentFolder = structureAttachmentFolder;
			_transactionAttachmentFolder = transactionAttachmentFolder;
			_projectAttachmentFolder = projectAttachmentFolder;
            // Set through the TimeStamp property, which is not declared in this class, rather than
            // through a field.
            TimeStamp = timeStamp;
            _taxId = taxId;
            _quantityRoundingWastageSchemeId = quantityRoundingWastageSchemeID;
            _lengthRoundingWastageSchemeId = lengthRoundingWastageSchemeID;
			_moveAssociatedItemsOption = moveAssociatedItemsOption;
			_defaultJobNumberType = defaultJobNumberType;
			_generateFoldersById = generateFoldersById;
			_productionConnectionString = productionConnectionString;
            _costWastageSchemeId = costWastageSchemeID;
		    _autoPopulateSdg = autoPopulateSdg;
            _standardFilesFolderPath = standardFilesFolderPath;
            _calculateVolumePerItem = calculateVolumePerItem;
            _plateThickness = plateThickness;
		    _noGroupTypeForDeliveryGroups = noGroupTypeForDeliveryGroups;
		    _noGroupTypeForProductionGroups = noGroupTypeForProductionGroups;
		    _thirdPartyCredentialsPath = thirdPartyCredentialsPath;
		    _thirdPartyCredentialsKey = thirdPartyCredentialsKey;
            _deliveryCostCalculationFormulaId = deliveryCostCalculationFormulaId;
            _deliveryAreaAutoSetFormulaId = deliveryAreaAutoSetFormulaId;
			_remoteDesignerDownloads = attachmentDownloads;
			_invoicePath = invoicePath;
			_invoiceGroupManageLevel = invoiceGroupManageLevel;
			_unassignedItemAlert = unassignedItemAlert;
			_productionRegistrationDatabaseId = productionRegistrationDatabaseId;
			_archivePath = archivePath;
			_applyDeliveryMarkup = applyDeliveryMarkup;
			_mvpAlternateRootPath = mvpAlternateRootPath;
			// Both data warehouse values are written directly, so no new id is generated. The
			// stored dataWarehouseId is kept even when isDataWarehouseEnabled is false.
			_isDataWarehouseEnabled = isDataWarehouseEnabled;
			_dataWarehouseId = dataWarehouseId;
			_distanceToSiteCalculationMethod = distanceToSiteCalculationMethod;
		}

		#region IMasterContainerId Members

		/// <summary>
		/// Returns the inherited _id, so the master container id is the facility's own id.
		/// </summary>
		public Guid MasterContainerId
		{
			get { return _id; }
		}
        /// <summary>
        /// Returns the inherited _databaseId. It may be null when that field is null.
        /// </summary>
        public long? MasterContainerDatabaseId
        {
            get { return _databaseId; }
        }

		#endregion
	}
}
