/*
 * Models a product item whose material breakdown is a tree of pieces, rooted at the CompositePiece
 * kept as the first entry of the inherited Pieces list. Its quantity is split into user,
 * calculated and wastage parts. TotalQuantity sums them when read and back-solves the user part
 * when assigned. Cost breakdowns live in an internal collection that is exposed through a lazily
 * built read-only view, and that view is dropped whenever the collection is replaced. The copy,
 * change-detection and dependency-resolution overrides extend the base handling with the
 * quantities, properties, configurations and cost breakdowns added here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class CompositeItem : Item, IItemDataProvider, IImageDecorator
    {
        /// <summary>
        /// Keys passed to AddChildChanges so that each reported child change names the collection
        /// it came from; the text matches the backing field names below.
        /// </summary>
        private const string CompositeItemPropertiesFieldName = "_compositeItemProperties";
        private const string ItemCostBreakDownsFieldName = "_itemCostBreakDowns";

        /// <summary>
        /// The root of the piece tree is whatever sits first in Pieces, cast to CompositePiece; an
        /// empty list or a first entry of another type yields null.
        /// </summary>
        public CompositePiece CompositePiece
        {
            get => Pieces.FirstOrDefault() as CompositePiece;
            set
            {
                // There are three cases: with no composite piece first, the value is appended; a
                // null value removes the current root; otherwise the new piece takes the old one's
                // index, so the list order is kept. Assigning the same instance, or null when none
                // is present, returns before any notification.
                var t = Pieces.FirstOrDefault() as CompositePiece;
                if (t == value)
                    return;
                if (t is null)
                {
                    Pieces!.Add(value!);
                }
                else if (value is null)
                {
                    Pieces!.Remove(t);
                }
                else
                {
                    Pieces![Pieces.IndexOf(t)] = value;
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Exposes the root through the untyped Piece member, so it is null exactly when
        /// CompositePiece is.
        /// </summary>
        public Piece? Piece => CompositePiece;

        private float _calculatedQuantity;
        public float CalculatedQuantity
        {
            get => _calculatedQuantity;
            set
            {
                if (_calculatedQuantity == value)
                    return;
                _calculatedQuantity = value;
                OnPropertyChanged();
                // TotalQuantity is derived from this field, so its listeners are notified as well.
                OnPropertyChanged(nameof(TotalQuantity));
            }
        }

        private float _wastageQuantity;
        public float WastageQuantity
        {
            get => _wastageQuantity;
            set
            {
                if (_wastageQuantity == value)
                    return;
                _wastageQuantity = value;
                OnPropertyChanged();
                // Wastage is part of TotalQuantity, so that property is notified too.
                OnPropertyChanged(nameof(TotalQuantity));
            }
        }

        private bool _isModifiable;
        public bool IsModifiable
        {
            get => _isModifiable;
            set => Set(ref _isModifiable, value);
        }

        /// <summary>
        /// Created eagerly so a new item starts with an empty, non-null property collection.
        /// </summary>
        private EntityCollection<CompositeItemProperty> _compositeItemProperties = new EntityCollection<CompositeItemProperty>();

        /// <summary>
        /// The items properties of this CompositeItem.
        /// </summary>
        public EntityCollection<CompositeItemProperty> CompositeItemProperties
        {
            get => _compositeItemProperties;
            set => Set(ref _compositeItemProperties, value);
        }

        private List<CompositeItemConfiguration> _compositeItemConfigurations = new();

        /// <summary>
        /// A collection of configurations
        /// </summary>
        public List<CompositeItemConfiguration> CompositeItemConfigurations
        {
            get => _compositeItemConfigurations;
            set => Set(ref _compositeItemConfigurations, value);
        }

        private QuickInputModeTypes _quickInputModeType;
        public QuickInputModeTypes QuickInputModeType
        {
            get => _quickInputModeType;
            set => Set(ref _quickInputModeType, value);
        }

        private Guid? _laborCostSchemeId;

        /// <summary>
        /// Id of the LaborCostScheme this CompositeItem was created from.
        /// </summary>
        public Guid? LaborCostSchemeId
        {
            get => _laborCostSchemeId;
            internal set => Set(ref _laborCostSchemeId, value);
        }

        #region Cost Breakdown

        /// <summary>
        /// Replacing the collection discards the cached read-only wrapper, so ItemCostBreakDowns
        /// rebuilds it over the new collection on its next read. The change notification fires only
        /// when a wrapper had already been built.
        /// </summary>
        [XmlIgnore]
        internal EntityCollection<ItemCostBreakdown>? ItemCostBreakDownCollection
        {
            get => _itemCostBreakDowns;
            set
            {
                _itemCostBreakDowns = value;
                if (_readonlyItemCostBreakDowns is not null)
                {
                    _readonlyItemCostBreakDowns = null;
                    OnPropertyChanged(nameof(ItemCostBreakDowns));
                }
            }
        }

        private EntityCollection<ItemCostBreakdown>? _itemCostBreakDowns;

        /// <summary>
        /// Not serialized; after deserialization this is null and is rebuilt on the first read of
        /// ItemCostBreakDowns.
        /// </summary>
        [NonSerialized]
        private IReadOnlyList<ItemCostBreakdown>? _readonlyItemCostBreakDowns;

        [XmlIgnore]
        public IReadOnlyList<ItemCostBreakdown>? ItemCostBreakDowns
        {
            get
            {
                // The wrapper is created once and reused. As a ReadOnlyObservableCollection it
                // reflects later adds and removes in the underlying collection. It stays null
                // while the collection itself is null.
                if (_readonlyItemCostBreakDowns is null && ItemCostBreakDownCollection is not null)
                {
                    _readonlyItemCostBreakDowns = new ReadOnlyObservableCollection<ItemCostBreakdown>(ItemCostBreakDownCollection);
                }

                return _readonlyItemCostBreakDowns;
            }
        }

        #endregion


        public CompositeItem()
        {
            // Gives a new item an empty cost breakdown collection before any other state is set.
            Initialize();
        }

        public CompositeItem(Guid id)
            : this()
        {
            // The id is written straight to the field after the parameterless constructor has set
            // up the cost breakdown collection.
            _id = id;
        }

        public CompositeItem(Guid id, long databaseId, string name, byte itemType, string description, string note, string manualCategory, float userQuantity, float calculatedQuantity, float wastageQuantity, ManualCostChangeStatus manualCostChangeStatus, Guid? applicationCategoriesId, Guid? setsId, Guid structuresId, Guid orderTransactionId, long? setsDbId, long structuresDbId, long orderTransactionDbId, Guid? itemSettingsId, Guid? reportGroupId, Guid? materialCostCategoryId, double actualVolume, double nominalVolume, bool isModifiable, QuickInputModeTypes quickInputModeType, long createdTime, SqlBinary timeStamp, SimpleDesignStatus? designStatus, MarkupCalculationMethod markupCalculationMethod, string nameSuffix, bool isSpecialOrder, bool isPackageItem, double weight, double shippingVolume, Guid changeoverValueId, Guid? laborCostSchemesId, bool isBOMItem)
            : base(id, databaseId, name, itemType, description, note, userQuantity, manualCostChangeStatus, applicationCategoriesId, setsId, structuresId, orderTransactionId, setsDbId, structuresDbId, orderTransactionDbId, itemSettingsId, reportGroupId, materialCostCategoryId, actualVolume, nominalVolume, timeStamp, createdTime, manualCategory, designStatus, markupCalculationMethod, nameSuffix, isSpecialOrder, isPackageItem, weight, shippingVolume, changeoverValueId, isBOMItem)
        {
            Initialize();

            // These fields are assigned directly after Initialize, so loading these values raises
            // no property change notifications.
            _isModifiable = isModifiable;
            _quickInputModeType = quickInputModeType;
            _calculatedQuantity = calculatedQuantity;
            _wastageQuantity = wastageQuantity;
            _laborCostSchemeId = laborCostSchemesId;
        }

        protected CompositeItem(CompositeItem toCopy)
        : base(toCopy)
        {
        }

        public override float TotalQuantity
        {
            get => UserQuantity + _calculatedQuantity + _wastageQuantity;
            set
            {
                if (TotalQuantity != value)
                {
                    // Example: with calculated 3 and wastage 1, assigning a total of 12 sets
                    // UserQuantity to 12 - 3 - 1 = 8 and leaves the other two parts untouched.
                    // Assigning the current total does nothing.
                    UserQuantity = value - _calculatedQuantity - _wastageQuantity;
                }
            }
        }

        /// <summary>
        /// Determines if this CompositeItem gets shown in the Color In Field tab of the item editor as a Composite item.
        /// </summary>
        public bool IsColorInFieldFramedItem => ItemType != ItemAndPieceType.Manufactured && ItemType != ItemAndPieceType.ManufacturedComposite;

        public override object Clone()
        {
            return new CompositeItem(this);
        }

        #region Methods

        public override IEnumerable<Piece>? GetAllPieces()
        {
            // Returns null, not an empty sequence, when there is no root composite piece.
            // Otherwise the result holds only leaf pieces in depth-first order; the root and any
            // nested composite pieces are walked but not included.
            if (Piece == null)
                return null;
            List<Piece> pieceList = GetPieces(CompositePiece!, new List<Piece>());
            return pieceList;
        }

        public IEnumerable<IPolygonMember> GetPolygonMembers()
        {
            // Keeps only the leaf pieces that have a NonComponentMember and yields those members
            // lazily.
            return GetAllPieces()!.Where(p => p.NonComponentMember != null).Select(p => p.NonComponentMember!);
        }

        private void Initialize()
        {
            // Set through the property so that any cached read-only view is cleared as well.
            ItemCostBreakDownCollection = new EntityCollection<ItemCostBreakdown>();
        }

        #region Interface Implementations

        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            base.CopyContentsTo(context, target);

            var castTarget = (CompositeItem)target;

            // Notification suppression follows the context flag while the values below are copied,
            // and it is switched off again at the end.
            castTarget._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            castTarget.CalculatedQuantity = _calculatedQuantity;
            castTarget.WastageQuantity = _wastageQuantity;
            castTarget.IsModifiable = _isModifiable;
            castTarget.QuickInputModeType = _quickInputModeType;
            castTarget.LaborCostSchemeId = _laborCostSchemeId;
            // The property and cost breakdown lists are deep-cloned, not shared. The breakdown
            // field is written directly, so the cached wrapper is cleared by hand on the next
            // line.
            castTarget.CompositeItemProperties = _compositeItemProperties.DeepCloneList();
            castTarget._itemCostBreakDowns = _itemCostBreakDowns.DeepCloneList();
            castTarget._readonlyItemCostBreakDowns = null;
            // Configurations are rebuilt from their three values into a new list, rather than
            // cloned.
            castTarget.CompositeItemConfigurations = _compositeItemConfigurations.Select(c => new CompositeItemConfiguration(c.ItemsDbId, c.ApplicationSelectionListCategory, c.ApplicationSelectionListValue)).ToList();
            castTarget._ignoreChangeNotifications = false;

            return true;
        }

        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // A change is reported when the base finds one, when the target is another type, or
            // when any compared scalar differs. Quantities are compared within the quantity
            // tolerance rather than exactly.
            var baseResult = base.CheckIfHasChanges(context, target);
            if (baseResult == true)
            {
                return true;
            }

            if (target is not CompositeItem other)
            {
                return true;
            }

            if (PrecisionHelper.IsWithinTolerance(_calculatedQuantity, other._calculatedQuantity, PrecisionHelper.PropertyType.Quantity)
                && PrecisionHelper.IsWithinTolerance(_wastageQuantity, other._wastageQuantity, PrecisionHelper.PropertyType.Quantity)
                && _laborCostSchemeId == other._laborCostSchemeId)
            {
                // Only a deep check goes on to compare the root piece, the properties and the cost
                // breakdowns. A shallow check with matching scalars reports no change.
                if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep)
                {
                    return
                        ChangedEntityHelper.HasChanges(context, this.CompositePiece, other.CompositePiece) ||
                        ChangedEntityHelper.HasChanges(context, _compositeItemProperties, other._compositeItemProperties) ||
                        ChangedEntityHelper.HasChanges(context, ItemCostBreakDownCollection, other.ItemCostBreakDownCollection);
                }

                return false;
            }

            return true;
        }

        protected override LinkedCollection<ChangedEntity>? GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity>? results;
            // When the other entity is not a CompositeItem, an empty collection is returned and
            // the base children are never inspected.
            if (TryCastToEntityType<CompositeItem>(other, out var castTarget))
            {
                results = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();
                // Changes in each child collection are recorded under that collection's field name
                // constant.
                AddChildChanges(results, context, CompositeItemPropertiesFieldName, _compositeItemProperties, castTarget?._compositeItemProperties);
                AddChildChanges(results, context, ItemCostBreakDownsFieldName, ItemCostBreakDownCollection, castTarget?.ItemCostBreakDownCollection);
            }
            else
            {
                results = new LinkedCollection<ChangedEntity>();
            }

            return results;
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            var cast = (CompositeItem)copy;

            // Every child is copied with GetCopy through the id map, so the copy's children refer
            // to the copied entities. Cost breakdowns go through the property so the copy's
            // read-only view is reset.
            cast._compositeItemConfigurations = new(_compositeItemConfigurations.Select(cic => (CompositeItemConfiguration)cic.GetCopy(idDictionary)).ToArray());
            cast._compositeItemProperties = new(_compositeItemProperties.Select(cip => (CompositeItemProperty)cip.GetCopy(idDictionary)!));
            cast.ItemCostBreakDownCollection = new(ItemCostBreakDownCollection!.Select(icb => (ItemCostBreakdown)icb.GetCopy(idDictionary)!).ToArray());
        }

        #endregion
        /// <summary>
        /// The recursion shares one accumulating list: nested composite pieces are descended into,
        /// every other piece is appended, and the same list is returned. Example: a root with
        /// children A and composite C, where C holds B and D, yields A, B, D.
        /// </summary>
        private List<Piece> GetPieces(CompositePiece compositePiece, List<Piece> pieces)
        {
            foreach (var p in compositePiece.Pieces)
            {
                if (p is CompositePiece cp)
                {
                    GetPieces(cp, pieces);
                }
                else
                {
                    pieces.Add(p);
                }
            }
            return pieces;
        }
        #endregion
    }
}
