/*
 * Represents an item built from a single Component. Its total quantity is the user quantity plus a
 * calculated quantity, and the setup quantity can optionally follow the total. It owns two child
 * collections: cost breakdowns and nested component items. Initialize gives both collections empty
 * instances before the database constructor writes its scalar fields. The entity hooks work in
 * order: CopyContentsTo deep-clones the children, CheckIfHasChanges and GetChangesFromChildren
 * compare against another ComponentItem, and ResolveDependencies remaps the parent id through an
 * id dictionary and rebuilds the children as copies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Pieces;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using Ply = System.Byte;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class ComponentItem : Item, IItemParent, IImageDecorator, IHasComponent
    {
        #region Constants

        /// <summary>
        /// These strings match the private composition field names, and GetChangesFromChildren
        /// passes the same names as literals, so renaming either field means updating both places.
        /// </summary>
        public static class Constant
        {
            public const string ItemCostBreakDownsFieldName = "_itemCostBreakDowns";
            public const string ComponentItemsFieldName = "_componentItems";
        }

        #endregion

        #region Fields
        
        /// <summary>
        /// This value is added to UserQuantity to form TotalQuantity, and the TotalQuantity setter
        /// keeps it fixed while changing UserQuantity.
        /// </summary>
        private float _calculatedQuantity;
        /// <summary>
        /// Initialize zeroes this, and the TotalQuantity setter overwrites it with the new total
        /// when LinkSetupQuantityToQuantity is true.
        /// </summary>
        private float _setupQuantity;
        private bool _linkSetupQuantityToQuantity;
        private string _systemNote;
        private bool _isSealed;
        /// <summary>
        /// When this has a value, ParentId returns it instead of the base parent, and
        /// IsChildOfComponentItem is true.
        /// </summary>
        private Guid? _parentItemsId;
        private long? _parentItemsDbId;
        /// <summary>
        /// The Component setter copies this from Component.DatabaseId only when that id has a
        /// value, and ResolveDependencies resets it to 0 on copies.
        /// </summary>
        private long _componentDbID;

        [Associate(true)]
        private Component _component;
        /// <summary>
        /// This holds the same object as _component when that is a ComponentWall, otherwise null;
        /// IsColorInFieldFramedItem reads it.
        /// </summary>
        private ComponentWall _wall;

        private Guid? _laborCostSchemeId;

        private EntityCollection<ItemCostBreakdown> _itemCostBreakDowns;
        /// <summary>
        /// This lazily built read-only view over _itemCostBreakDowns is not serialized, so it is
        /// rebuilt on first read; it is dropped whenever the collection is replaced.
        /// </summary>
        [NonSerialized]
        private IReadOnlyList<ItemCostBreakdown> _readonlyItemCostBreakDowns;

        private EntityCollection<ComponentItem> _componentItems;

        #endregion

        #region Constructors

        public ComponentItem()
        {
            // Both child collections are created here, so instances made through these
            // constructors start with empty, non-null collections.
            Initialize();
        }

        public ComponentItem(Guid id) : this()
        {
            _id = id;
        }

        /// <summary>
        /// Reconstructs a component from a database record
        /// </summary>
        public ComponentItem(Guid id, long databaseId, string name, byte itemType, string description, float setupQuantity,
            float userQuantity, float calculatedQuantity, string note, Guid? applicationCategoriesId,
            Guid? setsId, Guid structuresId, bool isSealed, Guid? laborCostSchemesID, long componentItemsDbId, System.Data.SqlTypes.SqlBinary timeStamp,
            Guid orderTransactionId, long? parentItemsDbID, Guid? parentItemsID, ManualCostChangeStatus manualCostChangedStatus, bool linkSetupQuantityToQuantity, Guid? itemSettingsId,
            Guid? reportGroupId, Guid? assemblyWorkStationId, Guid? materialCostCategoryId, double actualVolume, double nominalVolume, long createdTime, long? setsDbId,
            long structuresDbId, long orderTransactionDbId, int lumberPieces, int platePieces, int totalPieces, MarkupCalculationMethod markupCalculationMethod,
            bool isSpecialOrder, bool isPackageItem, double weight, double shippingVolume, Guid changeoverValueId,
            bool isBOMItem) :
            base(id, databaseId, name, itemType, description, note, userQuantity, manualCostChangedStatus, applicationCategoriesId, setsId, structuresId,
            orderTransactionId, setsDbId, structuresDbId, orderTransactionDbId, itemSettingsId, reportGroupId, assemblyWorkStationId, materialCostCategoryId, actualVolume,
            nominalVolume, createdTime, timeStamp, lumberPieces, platePieces, totalPieces, default(SimpleDesignStatus?), markupCalculationMethod, (string)null, isSpecialOrder, isPackageItem, weight, 
            shippingVolume, changeoverValueId, isBOMItem)
        {
            // Initialize runs first, so the record's setupQuantity assigned below replaces the
            // zero Initialize writes.
            Initialize();
            _calculatedQuantity = calculatedQuantity;
            _linkSetupQuantityToQuantity = linkSetupQuantityToQuantity;
            _setupQuantity = setupQuantity;
            _componentDbID = componentItemsDbId;
            _laborCostSchemeId = laborCostSchemesID;
            _parentItemsDbId = parentItemsDbID;
            _parentItemsId = parentItemsID;
            _isSealed = isSealed;
        }

        protected ComponentItem(ComponentItem toCopy) : base((Item)toCopy) { }

        #endregion

        #region Properties

        public Component Component
        {
            get
            {
                return _component;
            }
            // The reference comparison means reassigning the same instance neither notifies nor
            // recomputes _componentDbID or _wall. A new component without a DatabaseId leaves the
            // previous _componentDbID in place.
            set
            {
                if (!ReferenceEquals(_component, value))
                {
                    _component = value;
                    OnPropertyChanged(nameof(Component));
                    if (_component.DatabaseId.HasValue)
                    {
                        _componentDbID = _component.DatabaseId.Value;
                    }
                    _wall = _component as ComponentWall;
                }
            }
        }

        public int TrussDesign => 1;
        public Guid? LaborCostSchemeId
        {
            get { return _laborCostSchemeId; }
            internal set { Set(ref _laborCostSchemeId, value); }
        }
        public float SetupQuantity
        {
            get { return _setupQuantity; }
            set { Set(ref _setupQuantity, value); }
        }
        public float CalculatedQuantity
        {
            get { return _calculatedQuantity; }
            set
            {
                // TotalQuantity is derived from this field, so its change is raised too, but only
                // when Set reports an actual change.
                if (Set(ref _calculatedQuantity, value))
                {
                    OnPropertyChanged(() => TotalQuantity);
                }
            }
        }
        public bool LinkSetupQuantityToQuantity
        {
            get { return _linkSetupQuantityToQuantity; }
            set { Set(ref _linkSetupQuantityToQuantity, value); }
        }
        public bool IsSealed 
        { 
            get => _isSealed;
            set => Set(ref _isSealed, value);
        }

        public override Guid ParentId
        {
            get
            {
                if (_parentItemsId.HasValue)
                {
                    return _parentItemsId.Value;
                }
                else
                {
                    return base.ParentId;
                }
            }
        }
        public bool IsEligibleForElevationView
        {
            get
            {
                // An item qualifies when it has framing model references and either has no parent
                // database id or its parent id is Guid.Empty.
                return FramingModelReferences.Any() && (ParentItemsDbId.HasValue ? ParentItemsId.Value == Guid.Empty : true);
            }
        }
        public string SystemNote
        {
            get { return _systemNote; }
            set { Set(ref _systemNote, value); }
        }

        /// <summary>
        /// This is true whenever a parent item id is stored, even if that id is Guid.Empty.
        /// </summary>
        public bool IsChildOfComponentItem => _parentItemsId.HasValue ? true : false;

        public long ComponentDbID 
        { 
            get => _componentDbID;
            set => Set(ref _componentDbID, value);
        }

        public Guid? ParentItemsId 
        { 
            get => _parentItemsId;
            set => Set(ref _parentItemsId, value);
        }

        public long? ParentItemsDbId 
        { 
            get => _parentItemsDbId;
            set => Set(ref _parentItemsDbId, value);
        }

        [XmlIgnore]
        internal EntityCollection<ItemCostBreakdown> ItemCostBreakDownCollection 
        { 
            get => _itemCostBreakDowns;
            // Replacing the collection discards the cached view so the next ItemCostBreakDowns
            // read wraps the new collection; a notification is raised only if a view had been
            // handed out.
            set
            {
                _itemCostBreakDowns = value;
                if (_readonlyItemCostBreakDowns != null)
                {
                    _readonlyItemCostBreakDowns = null;
                    OnPropertyChanged(nameof(ItemCostBreakDowns));
                }
            }
        }

        [XmlIgnore]
        public IReadOnlyList<ItemCostBreakdown> ItemCostBreakDowns
        {
            get
            {
                // The view is built once over the current collection and reflects later adds and
                // removes; it stays null while the collection is null.
                if(_readonlyItemCostBreakDowns == null && ItemCostBreakDownCollection != null)
                {
                    _readonlyItemCostBreakDowns = new ReadOnlyObservableCollection<ItemCostBreakdown>(ItemCostBreakDownCollection);
                }
                return _readonlyItemCostBreakDowns;
            }
        }

        [XmlIgnore]
        public EntityCollection<ComponentItem> ComponentItemsCollection 
        { 
            get => _componentItems;
            private set => _componentItems = value;
        }

        /// <summary>
        /// For example, with UserQuantity 3 and calculated 2 the total is 5. Setting 8 makes
        /// UserQuantity 6 and, when linked, SetupQuantity 8. Setting the current total does
        /// nothing.
        /// </summary>
        public override float TotalQuantity
        {
            get
            {
                return UserQuantity + _calculatedQuantity;
            }
            set
            {
                if (TotalQuantity != value)
                {
                    UserQuantity = value - _calculatedQuantity;
                    if (LinkSetupQuantityToQuantity)
                    {
                        SetupQuantity = value;
                    }
                }
            }
        }

        public override SimpleDesignStatus? DesignStatus
        {
            // The status always comes from the component, and assignments are discarded.
            get { return _component.DesignStatus; }
            set { }
        }

        /// <summary>
        /// This is true only when the component is a ComponentWall whose fabrication type is
        /// FieldFramed.
        /// </summary>
        public bool IsColorInFieldFramedItem => _wall?.WallFabricationType != null && _wall.WallFabricationType == WallFabricationType.FieldFramed;

        public bool HasComponent => true;

        #endregion

        #region Methods

        public override object Clone()
        {
            return new ComponentItem(this);
        }

        private void Initialize()
        {
            ItemCostBreakDownCollection = new EntityCollection<ItemCostBreakdown>();
            ComponentItemsCollection = new EntityCollection<ComponentItem>();

            _setupQuantity = 0.0f; //  set to 0 only the first time we create the component item.
        }
        /// <summary>
        /// After the base copy, scalars are written through property setters and the component is
        /// shared by reference. The two child collections are deep-cloned, so copy and source do
        /// not share children.
        /// </summary>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            // Initialize the copy:
            base.CopyContentsTo(context, target);

            var copy = (ComponentItem)target;
            // This flag is set before the setters below so they can run without raising change
            // notifications when the context asks for that; it is cleared again before returning.
            copy._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            // Copy the attributes:
            copy.CalculatedQuantity = _calculatedQuantity;
            copy.SetupQuantity = _setupQuantity;
            copy.LinkSetupQuantityToQuantity = _linkSetupQuantityToQuantity;
            copy.SystemNote = _systemNote;
            copy.IsSealed = _isSealed;
            copy.ParentItemsId = _parentItemsId;
            copy.ParentItemsDbId = _parentItemsDbId;
            copy.ComponentDbID = _componentDbID;
            copy.LaborCostSchemeId = _laborCostSchemeId;

            // Copy the associations:
            copy.Component = _component;
            // This is assigned directly because the Component setter skips recomputing _wall when
            // the copy already holds the same component reference.
            copy._wall = _wall;

            // Copy the compositions:
            copy._itemCostBreakDowns = _itemCostBreakDowns.DeepCloneList();
            // Clearing this ensures the copy's ItemCostBreakDowns wraps its own cloned collection
            // rather than a view left over from before.
            copy._readonlyItemCostBreakDowns = null;
            copy._componentItems = _componentItems.DeepCloneList();
            copy._ignoreChangeNotifications = false;
            return true;
        }
        /// <summary>
        /// Scalars are checked in nested steps: note, parent id, then quantities within tolerance,
        /// flags, component db id and labor scheme. Only when all match does a Deep context go on
        /// to compare both child collections; other methods report no change.
        /// </summary>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // First let the base class check the modifications
            if (base.CheckIfHasChanges(context, target).GetValueOrDefault())
            {
                return true;
            }

            if (target is ComponentItem other)
            {
                // Id, DesignStatus and Name are ignored!
                // We assume if they are changed they don't affect the project.
                if (string.Equals(_systemNote, other._systemNote))
                {
                    // Parent ids count as equal when both are absent or both hold the same Guid.
                    if (!_parentItemsId.HasValue && !other._parentItemsId.HasValue || _parentItemsId.HasValue && other._parentItemsId.HasValue && _parentItemsId.Value == other._parentItemsId.Value)
                    {
                        if (PrecisionHelper.IsWithinTolerance(_calculatedQuantity, other._calculatedQuantity, PrecisionHelper.PropertyType.Quantity)
                            && PrecisionHelper.IsWithinTolerance(_setupQuantity, other._setupQuantity, PrecisionHelper.PropertyType.Quantity)
                            && _linkSetupQuantityToQuantity == other._linkSetupQuantityToQuantity
                            && _isSealed == other._isSealed
                            && _componentDbID == other._componentDbID
                            && (_laborCostSchemeId.HasValue && other._laborCostSchemeId.HasValue && _laborCostSchemeId.Value == other._laborCostSchemeId.Value || !_laborCostSchemeId.HasValue && !other._laborCostSchemeId.HasValue))
                        {
                            // Let's compare the children
                            if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep)
                            {
                                return ChangedEntityHelper.HasChanges(context, ItemCostBreakDownCollection, other.ItemCostBreakDownCollection) ||
                                    ChangedEntityHelper.HasChanges(context, ComponentItemsCollection, other.ComponentItemsCollection);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                // Reached when any scalar differs. A null system note equals only another null
                // system note.
                return true;
            }
            else
            {
                // If target is not a of the same type return true because the object has clearly been changed
                // (it could not find it in the collection because it's of a different type)
                return true;
            }
        }
        /// <summary>
        /// Only a ComponentItem peer yields changes: the base result (or an empty list) plus
        /// changes from each composition, tagged with the field name. For any other type an empty
        /// list is returned and the base is not consulted.
        /// </summary>
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity> changedEntities;
            if (TryCastToEntityType<ComponentItem>(other, out var otherType))
            {
                changedEntities = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();
                var changes = changedEntities;
                var context2 = context;
                // Compositions:
                AddChildChanges(changes, context2, "_itemCostBreakDowns", ItemCostBreakDownCollection, otherType?.ItemCostBreakDownCollection);
                AddChildChanges(changes, context2, "_componentItems", ComponentItemsCollection, otherType?.ComponentItemsCollection);
            }
            else
            {
                changedEntities = new LinkedCollection<ChangedEntity>();
            }
            return changedEntities;
        }
        /// <summary>
        /// The parent id is remapped through idDictionary, so the dictionary must contain the
        /// parent's id or the lookup throws. Database ids are cleared, and after the base runs both
        /// child collections are rebuilt from each child's GetCopy using the same dictionary.
        /// </summary>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            var target = (ComponentItem)copy;
            target.ParentItemsId = _parentItemsId.HasValue ? new Guid?(idDictionary[_parentItemsId.Value]) : _parentItemsId;
            target.ParentItemsDbId = new long?();
            target.ComponentDbID = 0;
            base.ResolveDependencies(copy, idDictionary);
            target.ComponentItemsCollection = new EntityCollection<ComponentItem>(
                ComponentItemsCollection.Select(cp => (ComponentItem)cp.GetCopy(idDictionary)).ToArray());
            target.ItemCostBreakDownCollection = new EntityCollection<ItemCostBreakdown>(
                ItemCostBreakDownCollection.Select(icb => (ItemCostBreakdown)icb.GetCopy(idDictionary)).ToArray());
        }
        /// <summary>
        /// Pieces are collected depth-first: this item's own pieces first, then for each child its
        /// pieces followed by its descendants'. For example, with child B (which has child C) and
        /// child D, the order is this, B, C, D.
        /// </summary>
        public override IEnumerable<Piece> GetAllPieces()
        {
            List<Piece> pieces = new List<Piece>();

            pieces.AddRange(this.Pieces);
            GetAllPiecesOfComponentItem(pieces, this);
            return pieces;
        }

        private void GetAllPiecesOfComponentItem(List<Piece> pieces, ComponentItem component)
        {
            if (component.ComponentItemsCollection != null)
            {
                foreach (ComponentItem childComponent in component.ComponentItemsCollection)
                {
                    pieces.AddRange(childComponent.Pieces);
                    GetAllPiecesOfComponentItem(pieces, childComponent);
                }
            }
        }

        /// <summary>
        /// Gives all polygon members in the component item.
        /// </summary>
        /// <returns>the polygon members</returns>
        public IEnumerable<IPolygonMember> GetPolygonMembers()
        {
            // Pieces whose ComponentMember is null or not an IPolygonMember are dropped by OfType.
            return GetAllPieces().Select(p => p.ComponentMember).OfType<IPolygonMember>();
        }

        #endregion

        /// <summary>
        /// The id of the library truss the item's component was filled from (its component files
        /// id); none where the component is no library truss.
        /// </summary>
        public Guid? LibraryTrussID
        {
            // This is null when no Component is set.
            get { return Component?.ComponentFilesId; }
        }
    }

}
