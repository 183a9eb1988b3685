/*
 * Models an invoice group: a Group carrying payment terms, purchase order numbers, and child
 * collections of pricings, structure infos, invoicings and ordered group items, with dates read
 * from its tracking points. Callers read the child collections through read-only wrappers or take
 * the live collections through the Get methods, and the explicit IPriceableInvoiceGroup members
 * expose the same data through pricing interfaces. Copying rebuilds each child collection from
 * per-item copies that share one id dictionary. Change detection handles the purchase order
 * collection here and passes every other field to the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    [Serializable]
    public class InvoiceGroup : Group, IPriceableInvoiceGroup, IParentId
    {
        static readonly Guid _createdTrackingPointId = new Guid("b05f6eba-4912-4ee1-b0f0-401fc291b53e");
        static readonly Guid _paidTrackingPointId = new Guid("927fcdbc-7649-4caa-969e-c8857531f95b");
        static readonly Guid _sentTrackingPointId = new Guid("90cdd518-791b-470f-b595-0eb7ef751ff3");
        string _paymentTermText;
        Guid? _paymentTermId;

        [RelatedEntityCollection]
        EntityCollection<PurchaseOrderNumber> _purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>();
        EntityCollection<Pricing> _pricings;
        EntityCollection<GroupStructureInfo> _groupStructureInfos;
        OrderedEntityCollection<IOrderable> _groupItems;
        GroupManageLevel _systemManageLevel;
        private EntityCollection<GroupInvoicing> _invoicings;
        private bool _referenceUpdated;

        /// <summary>
        /// In this constructor and the Id-only one, SystemManageLevel keeps the enum default,
        /// payment terms stay null and ReferenceUpdated is false until set.
        /// </summary>
        public InvoiceGroup()
            : base(GroupType.InvoiceGroup)
        {
            _pricings = new EntityCollection<Pricing>();
            _groupStructureInfos = new EntityCollection<GroupStructureInfo>();
            _groupItems = new OrderedEntityCollection<IOrderable>();
            _invoicings = new EntityCollection<GroupInvoicing>();
        }

        public InvoiceGroup(Guid Id)
            : base(Id, GroupType.InvoiceGroup)
        {
            _pricings = new EntityCollection<Pricing>();
            _groupStructureInfos = new EntityCollection<GroupStructureInfo>();
            _groupItems = new OrderedEntityCollection<IOrderable>();
            _invoicings = new EntityCollection<GroupInvoicing>();
        }

        /// <summary>
        /// Builds a group from stored values, including the row timestamp, and is the only
        /// constructor that sets payment terms, manage level and the reference-updated flag.
        /// </summary>
        public InvoiceGroup(Guid Id, long databaseId, Guid containerId, long containerDbId, string reference, string description, string note, string paymentTerm, Guid? paymentTermId, int order, long createdTime, System.Data.SqlTypes.SqlBinary timestamp, GroupManageLevel systemManageLevel, bool referenceUpdated)
            : base(Id, databaseId, containerId, containerDbId, GroupType.InvoiceGroup, reference, description, note, order, createdTime, timestamp)
        {
            _paymentTermText = paymentTerm;
            _paymentTermId = paymentTermId;
            _referenceUpdated = referenceUpdated;
            _pricings = new EntityCollection<Pricing>();
            _groupStructureInfos = new EntityCollection<GroupStructureInfo>();
            _groupItems = new OrderedEntityCollection<IOrderable>();
            _systemManageLevel = systemManageLevel;
            _invoicings = new EntityCollection<GroupInvoicing>();
        }

        public override BusinessObjectType BusinessObjectType
        {
            get { return BusinessObjectType.InvoiceGroup; }
        }

        /// <summary>
        /// Each of these dates requires a tracking point with the matching fixed definition id,
        /// because First throws InvalidOperationException when none exists; the returned date can
        /// still be null.
        /// </summary>
        public DateTime? CreatedDate { get { return TrackingPoints.First(x => x.TrackingPointDefinitionId == _createdTrackingPointId).TrackingPointDate; } }
        public DateTime? PaidDate { get { return TrackingPoints.First(x => x.TrackingPointDefinitionId == _paidTrackingPointId).TrackingPointDate; } }
        public DateTime? SentDate { get { return TrackingPoints.First(x => x.TrackingPointDefinitionId == _sentTrackingPointId).TrackingPointDate; } }

        public IReadOnlyList<PurchaseOrderNumber> PurchaseOrderNumbers
        {
            // Each read wraps the live collection in a new read-only view, so callers see later
            // additions but cannot modify the collection through it.
            get { return new ReadOnlyObservableCollection<PurchaseOrderNumber>(_purchaseOrderNumbers); }
        }

        public string PaymentTermText
        {
            get { return _paymentTermText; }
            set { Set(ref _paymentTermText, value, "PaymentTermText"); }
        }

        public Guid? PaymentTermId { get { return _paymentTermId; } set { Set(ref _paymentTermId, value, "PaymentTermId"); } }

        /// <summary>
        /// Both return the first element, or null when the collection is empty; any further
        /// elements are reachable only through Pricings or the Get methods.
        /// </summary>
        public Pricing Pricing { get { return _pricings.FirstOrDefault(); } }
        public GroupInvoicing Invoicing { get { return _invoicings.FirstOrDefault(); } }

        public IReadOnlyList<Pricing> Pricings
        {
            get { return new ReadOnlyObservableCollection<Pricing>(_pricings); }
        }

        public IReadOnlyList<GroupStructureInfo> GroupStructureInfos
        {
            get { return new ReadOnlyObservableCollection<GroupStructureInfo>(_groupStructureInfos); }
        }
        public override IEntityCollection GroupItems { get { return _groupItems; } }

        public GroupManageLevel SystemManageLevel { get { return _systemManageLevel; } set { Set(ref _systemManageLevel, value, "SystemManageLevel"); } }

        /// <summary>
        /// Relies on enum ordering: any level at or above Assembly counts as system managed.
        /// </summary>
        public bool IsSystemManaged { get { return _systemManageLevel >= GroupManageLevel.Assembly; } }
        public bool ReferenceUpdated
        {
            get { return _referenceUpdated; }
            set { Set(ref _referenceUpdated, value, "ReferenceUpdated"); }
        }

        public GroupStructureInfo GetSystemStructureInfo()
        {
            return _groupStructureInfos.FirstOrDefault();
        }

        /// <summary>
        /// Returns the live collection, unlike the Pricings property, so changes made by the caller
        /// modify this group directly; the other Get methods below behave the same way.
        /// </summary>
        public EntityCollection<Pricing> GetPricings()
        {
            return _pricings;
        }

        public EntityCollection<GroupInvoicing> GetInvoicings()
        {
            return _invoicings;
        }

        internal EntityCollection<GroupStructureInfo> GetGroupStructureInfos()
        {
            return _groupStructureInfos;
        }

        internal EntityCollection<PurchaseOrderNumber> GetPurchaseOrderNumbers()
        {
            return _purchaseOrderNumbers;
        }

        #region IPriceableInvoiceGroup Members

        IInvoicing IPriceableInvoiceGroup.Invoicing
        {
            get { return Invoicing; }
        }

        IEnumerable<IPriceableGroupMember> IPriceableInvoiceGroup.GroupItems
        {
            // Cast throws InvalidCastException when the list is built if any item is not an
            // IPriceableGroupMember, and ToList yields a snapshot that does not follow later
            // changes.
            get { return _groupItems.Cast<IPriceableGroupMember>().ToList(); }
        }

        IGroupStructureInfo IPriceableInvoiceGroup.GetSystemStructureInfo()
        {
            return GetSystemStructureInfo();
        }

        IPricingRecord IPriceableInvoiceGroup.Pricing
        {
            get { return Pricing; }
        }
        #endregion

        /// <summary>
        /// Runs after the base copy and gives the copy new collections, so the copy shares no
        /// collection instance with this group.
        /// </summary>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            var g = (InvoiceGroup)copy;
            // Every child copy receives the same idDictionary, so all children copied in one
            // operation share one id mapping.
            g._groupStructureInfos = new EntityCollection<GroupStructureInfo>(_groupStructureInfos.Select(gsinfo => (GroupStructureInfo)gsinfo.GetCopy(idDictionary)).ToArray());
            // Purchase order numbers are not carried over: the copy starts with an empty
            // collection.
            g._purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>();
            g._pricings = new EntityCollection<Pricing>(_pricings.Select(pr => (Pricing)pr.GetCopy(idDictionary)));

            // Checked before any item is copied, so a single non-copyable item aborts the whole
            // copy with NotImplementedException.
            if (_groupItems.Any(item => !(item is ICopyable)))
                throw new NotImplementedException("Item in InvoiceGroup is not GroupItem. Please implement copy for this new type");

            g._groupItems = new OrderedEntityCollection<IOrderable>(_groupItems.Cast<ICopyable>().Select(item => (IOrderable)item.GetCopy(idDictionary)).ToArray());
            g._invoicings = new EntityCollection<GroupInvoicing>(_invoicings.Select(x => (GroupInvoicing)x.GetCopy(idDictionary)).ToArray());
        }

        protected override LinkedCollection<ChangedEntity> GetChangesFromEntityCollectionField(ChangedEntityContext context, BaseEntity other)
        {
            // Only the purchase order collection gets custom comparison, and only when there is
            // another entity; every other field, and a null other, goes to the base
            // implementation.
            if (context.FieldName != "_purchaseOrderNumbers" || other == null)
                return base.GetChangesFromEntityCollectionField(context, other);

            var changes = new LinkedCollection<ChangedEntity>();
            var g = other as InvoiceGroup;

            // When the other group is system managed, the empty list is returned and no purchase
            // order differences are reported.
            if (!g.IsSystemManaged)
            {
                // The guard compares counts and then ids in order, but the loops test membership
                // only, so a pure reordering passes the guard and adds no entries. Example: here
                // {A, B}, other {B, C} reports C as Added and A as Removed.
                if (_purchaseOrderNumbers.Count != g._purchaseOrderNumbers.Count || !_purchaseOrderNumbers.Select(pon => pon.Id).SequenceEqual(g._purchaseOrderNumbers.Select(o => o.Id)))
                {
                    foreach (var po in g._purchaseOrderNumbers)
                    {
                        if (!_purchaseOrderNumbers.Any(p => p.Id == po.Id))
                            changes.Add(ChangedEntityHelper.CreateChangedEntity(context, po, ChangedStatus.Added));
                    }

                    foreach (var po in _purchaseOrderNumbers)
                    {
                        // Removed entries carry this group's instance, while Added entries above
                        // carry the other group's instance.
                        if (g._purchaseOrderNumbers.FirstOrDefault(s => s.Id == po.Id) == null)
                            changes.Add(ChangedEntityHelper.CreateChangedEntity(context, po, ChangedStatus.Removed));
                    }
                }
            }

            return changes;
        }
    }
}
