/*
 * Entity Framework entity for a row of BusinessMgmt.Structures: a structure under an order
 * transaction, with its mapped columns, its navigation collections (items, sets, services,
 * delivery cost calculations, pricings, facility references) and unmapped UI state that raises
 * property-change notifications. Pricing code reads it through the explicit IPriceableStructure
 * members, which expose only top-level sets, items and services. Those three views are filtered
 * once, on first access, through Lazy fields set up in the constructor. Changes inside the
 * attached job site info are re-raised as a change of JobSiteInfo itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Facility;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.EntityFramework.Models.Notes;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;
using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.Management.Projects.EntityFramework.Models.Transactions;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

using PricingLevel = LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingLevel;

namespace LormeNix.Management.Projects.EntityFramework.Models
{
    [Table("BusinessMgmt.Structures")]
    public class StructureModel : ObservableObject,
        IPriceableStructure,
        IPriceableEntity,
        IStructureJobInfo,
        IJobSiteInfoContainer,
        IStructureNavigationNode,
        IChildNavigationNode<IOrderTransactionNavigationNode>,
        INavigationNode,
        IGenericSourceFileAttachable,
        IFileAttachable,
        IManagementBusinessObject,
        IStructureContactsModel,
        IStandardContactsModel,
        IBusinessObjectModel,
        ICacheable,
        IAuditableEntity,
        IFacilityReferenceContainer,
        IModelStructure
    {
        private JobSiteInfoModel _jobSiteInfo;
        private ApplicationSelectionListModel _category;
        /// <summary>
        /// Each Lazy runs its filter once, on first Value access, and keeps that list for the life
        /// of the instance. Items, sets or services added after that first read do not show up
        /// through IPriceableStructure.
        /// </summary>
        private readonly Lazy<IEnumerable<ItemModel>> _filteredItems;
        private readonly Lazy<IEnumerable<SetModel>> _filteredSets;
        private readonly Lazy<IEnumerable<TransactionServiceModel>> _filteredServices;
        /// <summary>
        /// Backing fields for unmapped flags. They start false and are not persisted.
        /// </summary>
        private bool _isSyncRequired;
        private bool _hasLooseItems;
        private bool _hasProductionGroups;

        /// <summary>
        /// Not mapped to a column, so it starts empty on every load and must be filled by the
        /// caller.
        /// </summary>
        [NotMapped]
        public EnhancedObservableCollection<AssignedContactModel> AssignedContacts { get; } = new EnhancedObservableCollection<AssignedContactModel>();

        /// <summary>
        /// Paired with the Structure navigation on ItemModel. Unlike Sets and Services, this
        /// collection can be replaced because it has a setter.
        /// </summary>
        [InverseProperty("Structure")]
        internal ICollection<ItemModel> Items { get; set; } = new List<ItemModel>();

        [InverseProperty("Structure")]
        internal ICollection<SetModel> Sets { get; } = new List<SetModel>();

        [InverseProperty("Structure")]
        internal ICollection<TransactionServiceModel> Services { get; } = new List<TransactionServiceModel>();

        [InverseProperty("Structure")]
        internal ICollection<DeliveryCostCalculationModel> DeliveryCostCalculations { get; } = new List<DeliveryCostCalculationModel>();

        [InverseProperty("Structure")]
        internal ICollection<StructurePricingModel> Pricings { get; } = new List<StructurePricingModel>();

        [InverseProperty("Structure")]
        public virtual ICollection<StructureFacilityReferenceModel> FacilityReferences { get; set; } = new HashSet<StructureFacilityReferenceModel>();

        public StructureModel()
        {
            // The filters are passed as method groups, so they read whatever the collections hold
            // when Value is first requested, not what they hold now.
            _filteredItems = new Lazy<IEnumerable<ItemModel>>(FilterItems);
            _filteredSets = new Lazy<IEnumerable<SetModel>>(FilterSets);
            _filteredServices = new Lazy<IEnumerable<TransactionServiceModel>>(FilterServices);
        }

        /// <summary>
        /// Store-generated long key used for relationships; the Guid Id below is a separate
        /// identifier.
        /// </summary>
        [Column("Structures_Id")]
        [Key]
        public long DatabaseId { get; internal set; }

        [Column("StructuresId")]
        public Guid Id { get; internal set; }

        [Column("CategoryId")]
        [ForeignKey("Category")]
        public Guid CategoryId { get; private set; }

        [Column("StructureName")]
        public string StructureName { get; set; }

        [Column("Transactions_Id")]
        [ForeignKey("OrderTransaction")]
        public long ParentDbId { get; private set; }

        [Column("Reference")]
        public string Reference { get; internal set; }

        [Column("DesignerId")]
        public Guid? DesignerId { get; private set; }

        [Column("EstimatorId")]
        public Guid? EstimatorId { get; private set; }

        [Column("AttachmentPath")]
        public string RelativeAttachmentPath { get; private set; }

        [Column("RootPath")]
        public string RootPath { get; private set; }

        /// <summary>
        /// Marked as a timestamp, so Entity Framework treats it as a row-version concurrency token
        /// when updating.
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")]
        public byte[] RecordVersion { get; private set; }

        [Column("JobSiteInfo_Id")]
        [ForeignKey("JobSiteInfo")]
        public long JobSiteInfoDatabaseId { get; internal set; }

        [Column("EstimatedArea")]
        public float? EstimatedArea { get; internal set; }

        [Column("IsPriceLocked")]
        public bool IsPriceLocked { get; set; }

        [Column("LaborCostSchemesId")]
        [ForeignKey("LaborCostScheme")]
        public Guid? LaborCostSchemesId { get; set; }

        [Column("MaterialCostCategoriesId")]
        [ForeignKey("MaterialCostCategory")]
        public Guid? MaterialCostSchemeId { get; set; }

        [Column("DeliveryNotesId")]
        [ForeignKey("DeliveryNoteModel")]
        public Guid? DeliveryNotesId { get; set; }

        [Column("SummaryNotesId")]
        [ForeignKey("SummaryNoteModel")]
        public Guid? SummaryNotesId { get; set; }

        [Column("JobName")]
        public string JobName { get; internal set; }

        [Column("JobNumber")]
        public string JobNumber { get; internal set; }

        [Column("CostEffectiveDate")]
        public DateTime? CostEffectiveDate { get; set; }

        [Column("IsRestricted")]
        public bool IsRestricted { get; set; }

        public BusinessObjectType BusinessObjectType { get { return BusinessObjectType.Structure; } }

        public TreeBusinessObjectType TreeBusinessObjectType { get { return TreeBusinessObjectType.Structure; } }

        [NotMapped]
        public PricingLevel PricingGroupLevel { get { return PricingLevel.Structure; } }

        public ApplicationSelectionListModel Category
        {
            get
            {
                return _category;
            }
            set
            {
                // A null value is ignored, so the category cannot be cleared through this setter.
                // Assigning a category with the same Id keeps the existing instance; otherwise
                // CategoryId is updated along with it.
                if (value != null && _category?.Id != value.Id)
                {
                    _category = value;
                    CategoryId = _category.Id; // making up for not having a foreign key getter
                }
            }
        }

        [NotMapped]
        public string PurchaseOrderNumber
        {
            get
            {
                return PurchaseOrderNumberModel?.PurchaseOrderNumber;
            }
            set
            {
                // With no model yet, one is created even when the value is null. Otherwise the
                // existing model is only written when the number actually differs.
                if (PurchaseOrderNumberModel == null)
                {
                    PurchaseOrderNumberModel = CreatePurchaseOrderNumberModel(value);
                }
                else if (PurchaseOrderNumber != value)
                {
                    PurchaseOrderNumberModel.PurchaseOrderNumber = value;
                }
            }
        }

        [NotMapped]
        public Guid? SalesPersonId
        {
            get
            {
                return OrderTransaction?.SalesPersonId;
            }
        }
        [NotMapped]
        public PurchaseOrderNumberModel PurchaseOrderNumberModel { get; set; }

        /// <summary>
        /// Effective path is made up of the root path and the relative attachment path
        /// </summary>
        [NotMapped]
        public DirectoryPath AttachmentPath
        {
            // Built fresh on every read from RootPath and RelativeAttachmentPath. The setter
            // always throws, so those two columns are the only way to change the path.
            get { return new DirectoryPath(RootPath, RelativeAttachmentPath); }

            set { throw new NotSupportedException(); }
        }

        [NotMapped]
        public string FacilityAttachmentFolder { get { return OrderTransaction.Project.Facility.TransactionAttachmentFolder; } }

        [NotMapped]
        public IPricingRecord Pricing
        {
            get
            {
                // Returns the first pricing record, or null when none is attached.
                return Pricings.Any() ? Pricings.First() : null;
            }
        }

        [NotMapped]
        public List<TrackingPointModel> TrackingPoints { get; internal set; }

        [NotMapped]
        public IDeliveryCostCalculation DeliveryCostCalculation
        {
            get
            {
                return DeliveryCostCalculations.FirstOrDefault();
            }
        }

        [NotMapped]
        public DateTime ModelSavedDateTime
        {
            // Falls back to default(DateTime), which is DateTime.MinValue, when no SyncVersion row
            // is loaded. ExternalDateTime below uses the same fallback.
            get { return SyncVersion?.ManagementVersion ?? default(DateTime); }
        }

        [NotMapped]
        public DateTime ExternalDateTime
        {
            get { return SyncVersion?.ExternalVersion ?? default(DateTime); }
        }

        [Column("HasImportPatternChanged")]
        public bool HasImportPatternChanged { get; }

        public JobSiteInfoModel JobSiteInfo
        {
            get
            {
                return _jobSiteInfo;
            }
            internal set
            {
                var oldValue = _jobSiteInfo;
                // Instances are compared by DatabaseId, not by reference. For example, if the old
                // info has DatabaseId 5 and a different instance also with 5 is assigned, the old
                // instance is kept and no handlers change.
                if (_jobSiteInfo?.DatabaseId != value?.DatabaseId)
                {
                    _jobSiteInfo = value;

                    if (_jobSiteInfo != null)
                    {
                        // The handler is attached to the new value before it is detached from the
                        // old one. The two can never be the same instance here because their ids
                        // differ.
                        _jobSiteInfo.PropertyChanged += JobSiteInfo_PropertyChanged;
                    }

                    if (oldValue != null)
                    {
                        oldValue.PropertyChanged -= JobSiteInfo_PropertyChanged;
                    }
                }
            }
        }

        public OrderTransactionModel OrderTransaction { get; set; }

        public LaborCostSchemeModel LaborCostScheme { get; set; }

        public MaterialCostCategoryModel MaterialCostCategory { get; set; }

        public CommonNoteModel DeliveryNoteModel { get; set; }

        public CommonNoteModel SummaryNoteModel { get; set; }

        public SyncVersionModel SyncVersion { get; internal set; }

        [NotMapped]
        public bool IsSyncRequired
        {
            get
            {
                return _isSyncRequired;
            }
            set
            {
                Set(ref _isSyncRequired, value);
            }
        }

        public bool IsArchived { get; set; }

        [NotMapped]
        public bool HasLooseItems
        {
            get
            {
                return _hasLooseItems;
            }
            set
            {
                Set(ref _hasLooseItems, value);
                // DisplayLooseItemsWarningIcon is derived from this flag, so listeners are told it
                // may have changed too. The same applies in HasProductionGroups.
                OnPropertyChanged(nameof(DisplayLooseItemsWarningIcon));
            }
        }

        [NotMapped]
        public bool HasProductionGroups
        {
            get
            {
                return _hasProductionGroups;
            }
            set
            {
                Set(ref _hasProductionGroups, value);
                OnPropertyChanged(nameof(DisplayLooseItemsWarningIcon));
            }
        }

        public bool DisplayLooseItemsWarningIcon
        {
            get
            {
                // The facility lookup only runs when both flags are true, thanks to
                // short-circuiting. It then needs a manufacturing facility reference with a loaded
                // Facility; with no such reference, First throws InvalidOperationException.
                if (HasLooseItems && HasProductionGroups
                    && FacilityReferences.First(facilityReference => facilityReference.ReferenceType == (byte)FacilityTypes.Manufacturing).Facility.UnassignedItemAlert)
                {
                    return true;
                }

                return false;
            }
        }

        [Column("ModelFilesId")]
        public Guid? ModelId { get; set; }

        [Column("TotalPrice")]
        public decimal TotalPrice { get; set; }

        #region ShallowLoaded Stuff
        /// <summary>
        /// This type always reports itself as fully loaded.
        /// </summary>
        bool IModelStructure.ShallowLoaded { get { return false; } }
        #endregion

        /// <summary>
        /// Whether the structure's data has been purged (its column beside IsArchived).
        /// </summary>
        public bool IsPurged { get; set; }

        public IEnumerable<string> GetChildrenAttachmentPaths(Func<string, bool> isValidAttachmentPath,
            Dictionary<ProjectManagementPermission, Privilege> privileges)
        {
            // Ignores both arguments and always returns a new empty list.
            return new List<string>();
        }

        public IEnumerable<ItemModel> GetItems()
        {
            // Keeps items whose every component link has no associated item id; an item with no
            // links passes, because All is true on an empty sequence. Unlike FilterItems, items
            // belonging to a set are not excluded here.
            return Items.Where(x => x.ComponentLinkedItems.All(y => y.AssociatedItemDatabaseId.Equals(null))).ToList();
        }

        public IEnumerable<ItemModel> GetAllItems()
        {
            // Returns a copy, so changes to the result do not touch the tracked collection.
            return Items.ToList();
        }

        public IEnumerable<TransactionServiceModel> GetAllServiceItems()
        {
            return Services.ToList();
        }

        public void AddDeliveryCostCalculation(IDeliveryCostCalculation deliveryCostCalculation)
        {
            // Any other implementation of IDeliveryCostCalculation is dropped without an error.
            if (deliveryCostCalculation is DeliveryCostCalculationModel delivery)
            {
                DeliveryCostCalculations.Add(delivery);
            }
        }

        private IEnumerable<ItemModel> FilterItems()
        {
            // Top-level items: not part of a set, and with no component link pointing at an
            // associated item.
            return Items.Where(x => !x.SetDatabaseId.HasValue && x.ComponentLinkedItems.All(y => !y.AssociatedItemDatabaseId.HasValue)).ToList();
        }

        private IEnumerable<SetModel> FilterSets()
        {
            // Only root sets. Nested sets are reached through their parents.
            return Sets.Where(x => !x.ParentSetDatabaseId.HasValue).ToList();
        }

        private IEnumerable<TransactionServiceModel> FilterServices()
        {
            // Only services not attached to a set.
            return Services.Where(x => !x.SetDbId.HasValue).ToList();
        }

        private PurchaseOrderNumberModel CreatePurchaseOrderNumberModel(string purchaseOrderNumber)
        {
            // The owner id is copied from DatabaseId at the moment of creation. On a structure not
            // yet saved, that is still 0 and is not updated later by this code.
            return new PurchaseOrderNumberModel
            {
                CreatedDate = DateTime.Now,
                Id = Guid.NewGuid(),
                IsNew = true,
                OwnerDatabaseId = DatabaseId,
                OwnerTypeByte = 1,
                PurchaseOrderNumber = purchaseOrderNumber
            };
        }

        private void JobSiteInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change inside the job site info, whatever its name, is reported as a
            // change of JobSiteInfo.
            OnPropertyChanged(nameof(JobSiteInfo));
        }

        #region IPriceableStructure Interface
        IEnumerable<IPriceableSet> IPriceableStructure.Sets { get { return _filteredSets.Value; } }

        IEnumerable<IPriceableItem> IPriceableStructure.Items
        {
            // Items come first, followed by services. The items are copied into a new list, and
            // the concatenation is built again on each read from the cached filtered lists.
            get { return new List<IPriceableItem>(_filteredItems.Value).Concat(_filteredServices.Value); }
        }

        IJobSiteInfo IPriceableStructure.JobSiteInfo { get { return JobSiteInfo; } }
        #endregion

        #region IPriceableEntity
        long? IPriceableEntity.DatabaseId { get { return DatabaseId; } }
        #endregion

        #region IAuditableEntity
        long? IAuditableEntity.DatabaseId
        {
            get
            {
                return DatabaseId;
            }
            set
            {
                // A null id is stored as 0.
                DatabaseId = value.GetValueOrDefault();
            }
        }
        #endregion

        #region IFacilityReferenceContainer
        ICollection<FacilityReferenceModel> IFacilityReferenceContainer.FacilityReferences
        {
            get
            {
                // Cast to the base type and copied into a new list, so adding to or removing from
                // the result does not change FacilityReferences.
                return FacilityReferences.Cast<FacilityReferenceModel>().ToList();
            }
        }

        FacilityReferenceModel IFacilityReferenceContainer.ManufacturingFacility
        {
            get
            {
                // Throws InvalidOperationException when no manufacturing reference is loaded.
                return FacilityReferences.First(facilityReference => facilityReference.ReferenceType == (byte)FacilityTypes.Manufacturing);
            }
        }
        #endregion
    }
}
