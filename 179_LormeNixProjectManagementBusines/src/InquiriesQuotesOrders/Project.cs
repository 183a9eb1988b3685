/*
 * Holds a project's header data together with its child collections: order transactions, releases,
 * multi-family phases and levels, ordered delivery and production groups, postal addresses and
 * user-defined values. Setters go through the base Set and SetString helpers, and Category and
 * Facility use Set's boolean result to keep their id fields in step. Change detection is split in
 * two: CheckIfHasChanges compares scalar fields, and GetChangesFromChildren adds user-defined
 * value and postal address differences to the base results. GetCopy empties the transaction,
 * phase, level and release collections, while ShallowClone rebuilds every collection field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.Logging;
using LormeNix.ProjectManagement.BusinessEntities.ProcessingManagement;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.IntegrationManagement.JobManagement.JdtInfo;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.ProductionManagement.Building;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Materials.Common.Interfaces;
using ProjectResources = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A cacheable entity that also serves as a file-attachment root, a work-assignment target, a
    /// reference holder and a sealable business object for tracking logs.
    /// </summary>
    [Serializable]
    public class Project : CacheableEntity, IUserDefinedValuesAccessible, IFileAttachable, IWorkAssignmentAware, IReferenceable, IManagementBusinessObject, ISealable
    {
        /// <summary>
        /// Passed as the notification name by the Reference setter, so listeners can match on this
        /// constant instead of a literal.
        /// </summary>
        public const string ReferencePropertyName = "Reference";
        public const string IsAutoNumberPropertyName = "IsAutoNumber";

        /// <summary>
        /// Must equal the private field name below; renaming either field without its constant
        /// breaks any lookup made by name.
        /// </summary>
        public const string DeliveryGroupsField = "_deliveryGroups";

        public const string ProductionGroupsField = "_productionGroups";

        private string _reference = string.Empty;

        private string _name = string.Empty;

        /// <summary>
        /// Replaced wholesale by the setter or the constructors; its string form is what change
        /// detection compares.
        /// </summary>
        private DirectoryPath _attachmentPath;

        private DateTime? _createdDate;

        private string _siteName = string.Empty;

        private string _note = string.Empty;

        private DateTime? _lastUpdated;

        private bool _isActive;

        /// <summary>
        /// Filled from the linkedProjectDBId constructor argument and exposed as MasterProjectDBId.
        /// </summary>
        private long? _masterProjectDBId;

        private Guid _facilityId;

        /// <summary>
        /// The Associate attribute ties this reference to _facilityId; assigning through the
        /// Facility property updates both.
        /// </summary>
        [Associate("_facilityId")]
        private Facility _facility;

        private Guid _categoryId;

        /// <summary>
        /// Paired with _categoryId in the same way; the Category setter keeps the id in step, but
        /// setting CategoryId directly leaves this object unchanged.
        /// </summary>
        [Associate("_categoryId")]
        private ApplicationSelectionListItem _category;

        private EntityCollection<PostalAddress> _postalAddresses;

        private EntityCollection<OrderTransaction> _orderTransactions;

        private EntityCollection<MultiFamilyPhase> _phases;

        private EntityCollection<MultiFamilyLevel> _levels;

        /// <summary>
        /// Holds OrderTransaction items, like _orderTransactions, but as a separate collection
        /// exposed through Releases.
        /// </summary>
        private EntityCollection<OrderTransaction> _releases;

        /// <summary>
        /// Ordered collection; the DeliveryGroupsCollection property hands it out for
        /// change-tracked edits.
        /// </summary>
        private OrderedEntityCollection<ProjectDeliveryGroup> _deliveryGroups;

        private OrderedEntityCollection<ProjectProductionGroup> _productionGroups;
        
        private EntityCollection<UserDefinedValue> _userDefinedValues;

        private SortType _projectTreeSortType;

        private bool _showReportGroupsInProjectTree;

        private long? _siteDbId;

        private Guid? _builderId;

        /// <summary>
        /// Starts a new project as active, with user-defined tree sorting and every collection
        /// created empty, so no getter ever returns null.
        /// </summary>
        public Project()
        {
            _isActive = true;

            _orderTransactions = new EntityCollection<OrderTransaction>();

            _phases = new EntityCollection<MultiFamilyPhase>();
            _levels = new EntityCollection<MultiFamilyLevel>();
            _releases = new EntityCollection<OrderTransaction>();

            _deliveryGroups = new OrderedEntityCollection<ProjectDeliveryGroup>();

            _productionGroups = new OrderedEntityCollection<ProjectProductionGroup>();

            _postalAddresses = new EntityCollection<PostalAddress>();



            _projectTreeSortType = SortType.UserDefined;

            // The empty attachment path uses a true final flag, whereas the loading constructor
            // passes false.
            _attachmentPath = new DirectoryPath(string.Empty, null, null, true);

            _userDefinedValues = new EntityCollection<UserDefinedValue>();
        }

        /// <summary>
        /// Rebuilds a stored project. It chains to the default constructor first so all collections
        /// exist, and then overwrites the scalar fields. Category and Facility objects stay null
        /// here; only their ids are set.
        /// </summary>
        public Project(Guid projectId,
                       long databaseId,
                       string reference,
                       string projectName,
                       string siteName,
                       long? siteDbId,
                       string note,
                       Guid categoryId,
                       Guid facilityId,
                       bool isActive,
                       DateTime createdDate,
                       DateTime? lastUpdated,
                       string rootPath,
                       string attachmentPath,
                       SortType projectTreeSortType,
                       bool showReportGroupsInProjectTree,
                       long? linkedProjectDBId,
                       Guid? builderId,
                       SqlBinary timeStamp)
            : this()
        { 
            _id = projectId;
            _databaseId = databaseId;
            _reference = reference;
            _name = projectName;
            _siteName = siteName;
            _note = note;
            _siteDbId = siteDbId;
            _categoryId = categoryId;
            _facilityId = facilityId;
            _isActive = isActive;
            _createdDate = createdDate;
            _lastUpdated = lastUpdated;
            // Builds the attachment folder from the stored root and relative path; the flag is
            // false here, unlike the true flag used for a new project.
            _attachmentPath = new DirectoryPath(rootPath, attachmentPath, null, false);
            _projectTreeSortType = projectTreeSortType;
            _showReportGroupsInProjectTree = showReportGroupsInProjectTree;
            // The linked project id argument becomes the master project id.
            _masterProjectDBId = linkedProjectDBId;
            _builderId = builderId;
            TimeStamp = timeStamp;
        }

        public WorkAssignmentAssociatedObjectType WorkAssignmentAssociatedObjectType => WorkAssignmentAssociatedObjectType.Project;

        /// <summary>
        /// Joins the resource type name, a space and Reference; an empty reference leaves a
        /// trailing space.
        /// </summary>
        public string WorkAssignmentBusinessObjectName => ProjectResources.Project_TypeName + " " + Reference;

        public EntityCollection<UserDefinedValue> UserDefinedValues => _userDefinedValues;

        /// <summary>
        /// Retrieves the delivery groups. This is an IEnumerable that doesn't support change tracking, but returns read-only entities. If you want something that supports change tracking, use DeliveryGroupsCollection.
        /// </summary>
        public IEnumerable<ProjectDeliveryGroup> DeliveryGroups => _deliveryGroups;

        /// <summary>
        /// Retrieves the production groups. This is an IEnumerable that doesn't support change tracking, but returns read-only entities. If you want something that supports change tracking, use ProductionGroupsCollection.
        /// </summary>
        public IEnumerable<ProjectProductionGroup> ProductionGroups => _productionGroups;

        /// <summary>
        /// Retrieves the delivery and production groups. This is an IEnumerable that doesn't support change tracking, but returns read-only entities.
        /// </summary>
        public IEnumerable<ProjectGroup> Groups => _deliveryGroups.Concat<ProjectGroup>(_productionGroups);

        public string Reference
        {
            // Uses the ReferencePropertyName constant as its notification name.
            get => _reference; set => SetString(ref _reference, value, true, ReferencePropertyName);
        }

        public string Name
        {
            get => _name; set => SetString(ref _name, value, true, "Name");
        }

        public DateTime? CreatedDate
        {
            get => _createdDate; set => Set(ref _createdDate, value, "CreatedDate");
        }

        public bool IsActive
        {
            get => _isActive; set => Set(ref _isActive, value, "IsActive");
        }

        public string SiteName
        {
            get => _siteName; set => Set(ref _siteName, value, "SiteName");
        }

        public long? SiteDbId
        {
            get => _siteDbId; set => Set(ref _siteDbId, value, "SiteDbId");
        }

        public Guid CategoryId
        {
            get => _categoryId; set => Set(ref _categoryId, value, "CategoryId");
        }

        public string Note
        {
            get => _note; set => Set(ref _note, value, "Note");
        }

        public string SummaryNoteValue
        {
            // Recomputed from the rich-text note on every read; nothing is cached.
            get => FlowDocumentXmlHandler.ParsePlainTextFromRichText(_note);
        }

        public DateTime? LastUpdated
        {
            get => _lastUpdated; set => Set(ref _lastUpdated, value, "LastUpdated");
        }

        public Guid FacilityId
        {
            get => _facilityId; set => Set(ref _facilityId, value, "FacilityId");
        }

        public long? MasterProjectDBId
        {
            get => _masterProjectDBId; set => Set(ref _masterProjectDBId, value, "MasterProjectDBId");
        }

        /// <summary>
        /// Returns the live backing collection, the same instance that GetOrderTransactions
        /// returns.
        /// </summary>
        public EntityCollection<OrderTransaction> OrderTransactions
        {
            get
            {
                return _orderTransactions;
            }
        }

        public EntityCollection<MultiFamilyPhase> Phases
        {
            get
            {
                return _phases;
            }
        }

        public EntityCollection<MultiFamilyLevel> Levels
        {
            get
            {
                return _levels;
            }
        }

        /// <summary>
        /// A second OrderTransaction collection, distinct from OrderTransactions.
        /// </summary>
        public EntityCollection<OrderTransaction> Releases
        {
            get
            {
                return _releases;
            }
        }

        /// <summary>
        /// Internal accessors that return the same instances as the public collection properties
        /// above.
        /// </summary>
        internal EntityCollection<OrderTransaction> GetOrderTransactions()
        {
            return _orderTransactions;
        }

        internal EntityCollection<MultiFamilyPhase> GetPhases()
        {
            return _phases;
        }

        internal EntityCollection<MultiFamilyLevel> GetLevels()
        {
            return _levels;
        }

        internal EntityCollection<OrderTransaction> GetReleases()
        {
            return _releases;
        }

        public ApplicationSelectionListItem Category
        {
            // CategoryId is updated only when Set reports a change; a null category resets the id
            // to Guid.Empty.
            get => _category; set
            {
                if (Set(ref _category, value, "Category"))
                    CategoryId = _category == null ? Guid.Empty : _category.Id;
            }
        }

        /// <summary>
        /// Marked as the parent link; assigning it also rewrites FacilityId, with null giving
        /// Guid.Empty.
        /// </summary>
        [Parent]
        public Facility Facility
        {
            get => _facility; set
            {
                if (Set(ref _facility, value, "Facility"))
                    FacilityId = _facility == null ? Guid.Empty : _facility.Id;
            }
        }

        public DirectoryPath AttachmentPath
        {
            get => _attachmentPath; set => Set(ref _attachmentPath, value, "AttachmentPath");
        }

        /// <summary>
        /// Retrieves the postal addresses. This is an IEnumerable that doesn't support change tracking, but returns read-only entities. If you want something that supports change tracking, use PostalAddressesCollection.
        /// </summary>
        public IReadOnlyList<PostalAddress> PostalAddresses => new ReadOnlyObservableCollection<PostalAddress>(_postalAddresses);
        
        /// <summary>
        /// Retrieves only the Billing Postal Address.
        /// </summary>
        public PostalAddress PostalAddress => _postalAddresses.FirstOrDefault();

        public SortType ProjectTreeSortType
        {
            get => _projectTreeSortType; set => Set(ref _projectTreeSortType, value, "ProjectTreeSortType");
        }

        public bool ShowReportGroupsInProjectTree
        {
            get => _showReportGroupsInProjectTree; set => Set(ref _showReportGroupsInProjectTree, value, "ShowReportGroupsInProjectTree");
        }

        public Guid? BuilderId
        {
            get => _builderId; set => Set(ref _builderId, value, "BuilderId");
        }

        /// <summary>
        /// Explicit interface view of the same user-defined value collection, typed as IList.
        /// </summary>
        IList<UserDefinedValue> IUserDefinedValuesAccessible.UserDefinedValues => _userDefinedValues;

        /// <summary>
        /// Returns the mutable backing collection, whereas PostalAddresses wraps it in a new
        /// read-only view on each read.
        /// </summary>
        internal EntityCollection<PostalAddress> PostalAddressesCollection()
        {
            return _postalAddresses;
        }

        
       /// <summary>
       /// Gathers attachment folder paths from the order transactions, not including the project's
       /// own folder. A transaction's own path is added only when the predicate accepts it and the
       /// order transaction privilege includes Read. Its descendants' paths are added whenever the
       /// structure privilege includes Read, whatever the transaction privilege is. For example,
       /// with two transactions whose paths both pass, Read on transactions only gives two paths.
       /// </summary>
       public IEnumerable<string> GetChildrenAttachmentPaths(Func<string, bool> isValidAttachmentPath, Dictionary<ProjectManagementPermission, Privilege> privileges)
       {
            List<string> filePaths = new List<string>();

            // A permission missing from the map leaves the privilege at the enum's default value
            // instead of throwing.
            privileges.TryGetValue(ProjectManagementPermission.OrderTransactionAttachments, out Privilege otPrivilege);
            privileges.TryGetValue(ProjectManagementPermission.StructureAttachments, out Privilege structurePrivilege);
           
            foreach (OrderTransaction ot in OrderTransactions)
            {
                if (isValidAttachmentPath.Invoke(ot.AttachmentPath.FullPath) && otPrivilege.HasFlag(Privilege.Read))
                {
                    filePaths.Add(ot.AttachmentPath.FullPath);
                }
                if (structurePrivilege.HasFlag(Privilege.Read))
                {
                    filePaths.AddRange(ot.GetChildrenAttachmentPaths(isValidAttachmentPath, privileges));
                }  
            }
            return filePaths;
       }

        /// <summary>
        /// Internal ordered collections for change-tracked group edits.
        /// </summary>
        internal OrderedEntityCollection<ProjectDeliveryGroup> DeliveryGroupsCollection => _deliveryGroups;

        internal OrderedEntityCollection<ProjectProductionGroup> ProductionGroupsCollection => _productionGroups;

        public BusinessObjectType BusinessObjectType => BusinessObjectType.Project;

        /// <summary>
        /// When the other entity casts to Project, this starts from the base changes, or an empty
        /// list if the base returns null. It then appends differences in user-defined values and
        /// postal addresses. When the cast fails, it returns an empty list without consulting the
        /// base.
        /// </summary>
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity> changes;

            if (TryCastToEntityType<Project>(other, out var otherAsT))
            {
                changes = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();

                AddChildChanges(changes, context, "_userDefinedValues", _userDefinedValues, otherAsT?._userDefinedValues);
                AddChildChanges(changes, context, "_postalAddresses", _postalAddresses, otherAsT?._postalAddresses);
            }
            else
            {
                changes = new LinkedCollection<ChangedEntity>();
            }
            return changes;
        }

        /// <summary>
        /// Produces a copy for a new project. Postal addresses and user-defined values are copied
        /// through the same id dictionary, so their ids map consistently with the rest of the copy.
        /// Transactions, phases, levels and releases start empty.
        /// </summary>
        internal Project GetCopy(ProjectCopySettings setting, IDictionary<Guid, Guid> idDictionary)
        {
            Project copy = (Project)base.GetCopy(idDictionary);

            // Reads through the PostalAddresses read-only view and copies each address.
            copy._postalAddresses = new EntityCollection<PostalAddress>(PostalAddresses.Select(pa => (PostalAddress)pa.GetCopy(idDictionary)).ToArray());

            copy._orderTransactions = new EntityCollection<OrderTransaction>();
            copy._phases = new EntityCollection<MultiFamilyPhase>();
            copy._levels = new EntityCollection<MultiFamilyLevel>();
            copy._releases = new EntityCollection<OrderTransaction>();

            copy._userDefinedValues = new EntityCollection<UserDefinedValue>(UserDefinedValues.Select(udv => (UserDefinedValue)udv.GetCopy(idDictionary)));
            return copy;
        }

        /// <summary>
        /// After the base shallow clone, every collection field is given a fresh collection built
        /// from the original's items, so the clone's collection fields are not the same objects.
        /// User-defined values go through DeepCloneList instead.
        /// </summary>
        public override BaseEntity ShallowClone()
        {
            Project clone = (Project)base.ShallowClone();

            clone._postalAddresses = new EntityCollection<PostalAddress>(_postalAddresses);
            
            clone._deliveryGroups = new OrderedEntityCollection<ProjectDeliveryGroup>(_deliveryGroups);

            clone._productionGroups = new OrderedEntityCollection<ProjectProductionGroup>(_productionGroups);

            clone._phases = new EntityCollection<MultiFamilyPhase>(_phases);

            clone._levels = new EntityCollection<MultiFamilyLevel>(_levels);

            clone._releases = new EntityCollection<OrderTransaction>(_releases);

            clone._orderTransactions = new EntityCollection<OrderTransaction>(_orderTransactions);

            clone._userDefinedValues = _userDefinedValues.DeepCloneList();

            return clone;
        }

        


        /// <summary>
        /// Returns false when the other entity is not a Project or has a different id. Otherwise it
        /// returns true if any scalar field differs. CreatedDate, LastUpdated and all collections
        /// are not part of this comparison, and the result is never null.
        /// </summary>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity other)
        {
            bool hasChanged = false;

            if (other is Project otherAsT && _id == otherAsT._id)
                hasChanged = _attachmentPath.ToString() != otherAsT._attachmentPath.ToString()
                            || _categoryId != otherAsT._categoryId
                            || _facilityId != otherAsT._facilityId
                            || _isActive != otherAsT._isActive
                            || _masterProjectDBId != otherAsT._masterProjectDBId
                            || _name != otherAsT._name
                            || _note != otherAsT._note
                            || _projectTreeSortType != otherAsT._projectTreeSortType
                            || _reference != otherAsT._reference
                            || _showReportGroupsInProjectTree != otherAsT._showReportGroupsInProjectTree
                            || _siteDbId != otherAsT._siteDbId
                            || _siteName != otherAsT._siteName
                            || (_builderId == null && otherAsT._builderId != null) || (_builderId != otherAsT._builderId);
            return hasChanged;
        }
    }
}
