/*
 * Entity Framework entity for one row of BusinessMgmt.Transactions, a project's order transaction,
 * which also serves that row through navigation, job-info, contacts and pricing interfaces. Mapped
 * columns hold foreign keys for the Project, Customer, SalesEmployee, JobSiteInfo, TaxRateGroup
 * and TradingCountry navigations and for several child collections. Many computed members read
 * those navigations, so they must be loaded first. The pricing-related child collections are
 * internal and reach callers only as interface views, mostly as their first element or null. The
 * JobSiteInfo setter keeps a PropertyChanged subscription on the current job site, so changes
 * inside it appear as a change of this transaction.
 */
namespace LormeNix.Management.Projects.EntityFramework.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;

    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.Interfaces;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
    using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
    using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing;
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates;
    using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
    using LormeNix.ProjectManagement.BusinessEntities;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

    [Table("BusinessMgmt.Transactions")]
    public class OrderTransactionModel
        : ObservableObject, IOrderTransactionNavigationNode, IOrderTransactionJobInfo, IOrderTransactionContactsModel, IPriceableTransaction
    {
        /// <summary>
        /// Backing field for Customer. Its setter keeps CustomerId in step with this object.
        /// </summary>
        private CompanyProfileModel _customer;
        /// <summary>
        /// Backing field for JobSiteInfo. It holds the object whose PropertyChanged this
        /// transaction is currently subscribed to.
        /// </summary>
        private JobSiteInfoModel _jobSiteInfo;

        /// <summary>
        /// Store-side long key, separate from the Guid in Id. The IAuditableEntity.DatabaseId
        /// setter below also writes into it.
        /// </summary>
        [Column("Transactions_Id")]
        [Key]
        public long DatabaseId
        {
            get;
            set;
        }

        [Column("TransactionsId")]
        public Guid Id
        {
            get;
            internal set;
        }

        /// <summary>
        /// Foreign key to Project. ParentId below reads the Guid from the loaded Project, not from
        /// this column.
        /// </summary>
        [Column("Projects_Id")]
        [ForeignKey("Project")]
        public long ParentDbId
        {
            get;
            internal set;
        }

        [Column("TransactionStatusesId")]
        public Guid StatusId
        {
            get;
            set;
        }

        /// <summary>
        /// Besides data loading, this value changes through the Customer setter, which copies the
        /// new customer's Id here.
        /// </summary>
        [Column("CompanyProfilesId")]
        [ForeignKey("Customer")]
        public Guid CustomerId
        {
            get;
            internal set;
        }

        [Column("EmployeesId")]
        [ForeignKey("SalesEmployee")]
        public Guid? EmployeeId
        {
            get;
            private set;
        }

        /// <summary>
        /// Foreign key for JobSiteInfo. The JobSiteInfo setter decides whether to swap objects by
        /// comparing the job sites' own DatabaseId values, not by reading this column.
        /// </summary>
        [Column("JobSiteInfo_Id")]
        [ForeignKey("JobSiteInfo")]
        public long JobSiteInfoDatabaseId
        {
            get;
            internal set;
        }

        [Column("IsPriceLocked")]
        public bool IsPriceLocked
        {
            get;
            set;
        }

        [Column("TaxRateGroupsId")]
        [ForeignKey("TaxRateGroup")]
        public Guid? TaxRateGroupId
        {
            get;
            set;
        }

        [Column("CountriesId")]
        [ForeignKey("TradingCountry")]
        public Guid? TradingCountryId
        {
            get;
            internal set;
        }

        [Column("TransactionName")]
        public string TransactionName
        {
            get;
            internal set;
        }

        [Column("Reference")]
        public string Reference
        {
            get;
            internal set;
        }

        [Column("AttachmentPath")]
        public string RelativeAttachmentPath
        {
            get;
            private set;
        }

        [Column("RootPath")]
        public string RootPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Concurrency token: Entity Framework adds it to update and delete conditions, so saving a
        /// transaction changed elsewhere since load fails with a concurrency exception.
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")]
        public Byte[] RecordVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds LinkedTransactionsModel rows whose LinkedOrderTransaction navigation points back
        /// at this transaction. This getter-only collection starts empty and is filled in place.
        /// </summary>
        [InverseProperty("LinkedOrderTransaction")]
        public ICollection<LinkedTransactionsModel> LinkedOrderTransactions
        {
            get;
        } = new List<LinkedTransactionsModel>();

        #region IOrderTransactionNavigationNode members
        public BusinessObjectType BusinessObjectType
        {
            get
            {
                return BusinessObjectType.OrderTransaction;
            }
        }

        public TreeBusinessObjectType TreeBusinessObjectType
        {
            get
            {
                return TreeBusinessObjectType.OrderTransaction;
            }
        }

        /// <summary>
        /// Navigation-tree view of Structures. The setter copies the sequence into a new List and
        /// replaces the collection instead of merging into it; a null value makes ToList throw
        /// ArgumentNullException.
        /// </summary>
        [NotMapped]
        public IEnumerable<StructureModel> Children
        {
            get
            {
                return Structures;
            }
            set
            {
                Structures = value.ToList();
            }
        }

        [InverseProperty("OrderTransaction")]
        public ICollection<StructureModel> Structures
        {
            get;
            internal set;
        } = new List<StructureModel>();

        /// <summary>
        /// Reads through Project and its Facility, so the getter throws NullReferenceException if
        /// either one is not loaded.
        /// </summary>
        [NotMapped]
        public string FacilityAttachmentFolder
        {
            get
            {
                return this.Project.Facility.TransactionAttachmentFolder;
            }
        }

        /// <summary>
        /// Built on each read from RootPath plus RelativeAttachmentPath, whose setters are private.
        /// Assigning this property throws NotSupportedException unconditionally.
        /// </summary>
        [NotMapped]
        public DirectoryPath AttachmentPath 
        {
            get
            {
                return new DirectoryPath(this.RootPath, this.RelativeAttachmentPath);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Taken from the loaded Project, so it throws NullReferenceException when Project has not
        /// been loaded.
        /// </summary>
        [NotMapped]
        public Guid ParentId
        {
            get
            {
                return this.Project.Id;
            }
        }

        /// <summary>
        /// Null when no SalesEmployee is set or loaded; otherwise that employee's PersonnelId.
        /// </summary>
        [NotMapped]
        public Guid? SalesPersonId
        {
            get
            {
                return this.SalesEmployee?.PersonnelId;
            }
        }

        public ProjectModel Project
        {
            get;
            internal set;
        }
        #endregion

        #region IOrderTransactionJobInfo members

        /// <summary>
        /// This and the following internal child collections reach callers outside the assembly
        /// only through the interface members below, which cast the collection or pick its first
        /// row.
        /// </summary>
        [InverseProperty("OrderTransaction")]
        internal ICollection<TransactionGroupModel> InvoiceGroups
        {
            get;
        } = new List<TransactionGroupModel>();

        [InverseProperty("OrderTransaction")]
        internal ICollection<TransactionInvoicingModel> Invoicings
        {
            get;
        } = new List<TransactionInvoicingModel>();

        [InverseProperty("OrderTransaction")]
        internal ICollection<OrderTransactionPricingModel> Pricings
        {
            get;
        } = new List<OrderTransactionPricingModel>();

        [NotMapped]
        public bool IsHistory { get; internal set; }

        [InverseProperty("OrderTransaction")]
        internal ICollection<DeliveryCostCalculationModel> DeliveryCostCalculations
        {
            get;
        } = new List<DeliveryCostCalculationModel>();

        [InverseProperty("OrderTransaction")]
        internal ICollection<TransactionPriceSettingsModel> TransactionPriceSettings
        {
            get;
        } = new List<TransactionPriceSettingsModel>();

        /// <summary>
        /// Returns the first pricing row, or null when the collection is empty. Any and First each
        /// enumerate Pricings separately.
        /// </summary>
        [NotMapped]
        public IPricingRecord Pricing
        {
            get
            {
                return this.Pricings.Any() ? this.Pricings.First() : null;
            }
        }

        [NotMapped]
        public PricingLevel PricingGroupLevel
        {
            get
            {
                return PricingLevel.OrderTransaction;
            }
        }

        /// <summary>
        /// Taken from the only child structure. With exactly one structure its DesignerId is
        /// returned; with zero, or with two or more, the result is null. For example, three
        /// structures give null even if they all share one designer. Children is enumerated twice,
        /// once by Count and once by First.
        /// </summary>
        [NotMapped]
        public Guid? DesignerId
        {
            get
            {
                Nullable<Guid> designerId = default(Nullable<Guid>);

                if (Children.Count() == 1)
                {
                    designerId = Children.First().DesignerId;
                }

                return designerId;
            }
        }

        /// <summary>
        /// Follows the same single-structure rule as DesignerId, but reads the child's EstimatorId.
        /// </summary>
        [NotMapped]
        public Guid? EstimatorId
        {
            get
            {
                Nullable<Guid> designerId = default(Nullable<Guid>);

                if (Children.Count() == 1)
                {
                    designerId = Children.First().EstimatorId;
                }

                return designerId;
            }
        }

        /// <summary>
        /// First delivery cost calculation row, or null when the collection is empty.
        /// </summary>
        [NotMapped]
        public IDeliveryCostCalculation DeliveryCostCalculation
        {
            get
            {
                return DeliveryCostCalculations.FirstOrDefault();
            }
        }

        /// <summary>
        /// Applies the same first-or-null rule to TransactionPriceSettings.
        /// </summary>
        [NotMapped]
        public ITransactionPricingSetting TransactionPricingSetting
        {
            get
            {
                return TransactionPriceSettings.FirstOrDefault();
            }
        }

        /// <summary>
        /// Declared virtual, unlike the other navigations here, and paired with the TaxRateGroupId
        /// foreign key.
        /// </summary>
        public virtual TaxRateGroupModel TaxRateGroup
        {
            get;
            internal set;
        }

        IJobSiteInfo IPriceableTransaction.JobSiteInfo
        {
            get
            {
                return this.JobSiteInfo;
            }
        }

        public CompanyProfileModel Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                // Ignores null and any customer whose Id equals the current one. For example, the
                // first assignment, made when no customer is set, stores the value and copies its
                // Id to CustomerId. A later assignment of a different instance with the same Id
                // keeps the old instance and leaves CustomerId unchanged. This setter raises no
                // PropertyChanged.
                if (value != null && _customer?.Id != value.Id)
                {
                    _customer = value;
                    CustomerId = _customer.Id;
                }
            }
        }

        public JobSiteInfoModel JobSiteInfo
        {
            get
            {
                return _jobSiteInfo;
            }
            internal set
            {
                var oldValue = _jobSiteInfo;

                // Swaps only when the DatabaseId values differ. Two nulls, or a new instance with
                // the same DatabaseId, leave both the field and the subscriptions as they are.
                if (_jobSiteInfo?.DatabaseId != value?.DatabaseId)
                {
                    _jobSiteInfo = value;

                    // Subscribes to the new job site and then unsubscribes from the old one, so
                    // the handler moves to the current object. The setter itself raises no change
                    // notification.
                    if (_jobSiteInfo != null)
                    {
                        _jobSiteInfo.PropertyChanged += JobSiteInfo_PropertyChanged;
                    }

                    if (oldValue != null)
                    {
                        oldValue.PropertyChanged -= JobSiteInfo_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Not mapped, so Entity Framework leaves it empty. This getter-only collection is changed
        /// in place.
        /// </summary>
        [NotMapped]
        public EnhancedObservableCollection<AssignedContactModel> AssignedContacts { get; } = new EnhancedObservableCollection<AssignedContactModel>();

        public EmployeeModel SalesEmployee
        {
            get; set;
        }

        /// <summary>
        /// Explicit interface members like this one give pricing code, which is typed against
        /// IPriceableTransaction, access to the internal collections and to single-row lookups.
        /// </summary>
        IEnumerable<IPriceableStructure> IPriceableTransaction.Structures
        {
            get
            {
                return this.Structures;
            }
        }

        IEnumerable<IPriceableInvoiceGroup> IPriceableTransaction.InvoiceGroups
        {
            get
            {
                return this.InvoiceGroups;
            }
        }

        public CountryModel TradingCountry
        {
            get; internal set;
        }

        ICountry IPriceableTransaction.TradingCountry
        {
            get
            {
                return this.TradingCountry;
            }
        }

        /// <summary>
        /// Returns the first invoicing row, or null when there is none.
        /// </summary>
        IInvoicing IPriceableTransaction.Invoicing
        {
            get
            {
                return this.Invoicings.FirstOrDefault();
            }
        }

        /// <summary>
        /// Rows are added and removed through AddTransactionTax and ClearTransactionTaxes below.
        /// </summary>
        [InverseProperty("OrderTransaction")]
        internal ICollection<TransactionTaxModel> TransactionTaxes
        {
            get;
        } = new List<TransactionTaxModel>();

        public bool IsArchived
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the transaction's data has been purged (its column beside IsArchived, as the structure's).
        /// </summary>
        public bool IsPurged
        {
            get;
            set;
        }

        #endregion

        #region IPriceableTransaction members

        #region IPriceableEntity members

        /// <summary>
        /// Exposes the non-nullable key as long? for IPriceableEntity, so the value read here is
        /// never null.
        /// </summary>
        long? IPriceableEntity.DatabaseId
        {
            get
            {
                return DatabaseId;
            }
        }
        #endregion

        void IPriceableTransaction.AddTransactionTax(ITransactionTax tax)
        {
            // Adds only TransactionTaxModel instances, the element type of the mapped collection.
            // Any other ITransactionTax implementation is dropped without an error.
            if (tax is TransactionTaxModel t)
            {
                this.TransactionTaxes.Add(t);
            }
        }

        void IPriceableTransaction.ClearTransactionTaxes()
        {
            // Empties the collection in place.
            this.TransactionTaxes.Clear();
        }
        #endregion

        long? IAuditableEntity.DatabaseId
        {
            get
            {
                return DatabaseId;
            }
            set
            {
                // Writing needs a value: assigning null makes value.Value throw
                // InvalidOperationException.
                DatabaseId = value.Value;
            }
        }

        /// <summary>
        /// Returns the full attachment paths of child structures that pass isValidAttachmentPath,
        /// but only when the StructureAttachments privilege includes Read; otherwise the list is
        /// empty.
        /// </summary>
        public IEnumerable<string> GetChildrenAttachmentPaths(Func<string, bool> isValidAttachmentPath, Dictionary<ProjectManagementPermission, Privilege> privileges)
        {
            var paths = new List<string>();

            // A missing entry leaves documentPrivilege at the default Privilege value, so paths
            // are added only if that default value carries the Read flag.
            privileges.TryGetValue(ProjectManagementPermission.StructureAttachments, out var documentPrivilege);

            if (documentPrivilege.HasFlag(Privilege.Read))
            {
                // Each structure's FullPath is built twice, once for the filter and once for the
                // result.
                paths.AddRange(this.Structures.Where(x => isValidAttachmentPath(x.AttachmentPath.FullPath)).Select(x => x.AttachmentPath.FullPath).ToList());
            }

            return paths;
        }

        public IInvoicing GetStructureInvoicing(long structureDbId)
        {
            // Takes the first invoice group whose system structure info names this structure
            // database id. Later groups with the same id are ignored.
            IPriceableInvoiceGroup groupModel = this.InvoiceGroups.FirstOrDefault(x => x.GetSystemStructureInfo().StructuresDbId == structureDbId);

            // Returns that group's Invoicing only when the group is managed at Structure level. No
            // match, or a group managed at any other level, gives null.
            return groupModel == null || groupModel.SystemManageLevel != GroupManageLevel.Structure ? null : groupModel.Invoicing;
        }

        /// <summary>
        /// Re-raises any change inside the job site as a PropertyChanged for JobSiteInfo, whatever
        /// the name of the inner property that changed.
        /// </summary>
        private void JobSiteInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(nameof(JobSiteInfo));
        }
    }
}
