/*
 * Holds one row of a group's item list for display and editing, in one of three shapes, each with
 * its own constructor: a full item with an optional component, a banding pack, or a package. The
 * full constructor builds a roof, floor or wall Component from the product type, passes the
 * shipping volume through VolumeConverter, and derives board feet, lumber pieces and work-unit
 * totals from the quantity. Setting Quantity or UnitWorkUnitTotalsByLaborType reruns those
 * derivations, which raise change notifications through ObservableObject.
 * SynchronizeSortOrderWithEntity swaps a Group's items into the order of a list of these models.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Linq.Expressions;
using System.Globalization;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Geometry.Objects;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    /// <summary>
    /// Serializable view model that ObservableObject makes observable, ICloneable makes cloneable
    /// and IImageDecorator supplies with geometry through GetPolygonMembers.
    /// </summary>
    [Serializable]
    public class GroupItemModel : ObservableObject, ICloneable, IImageDecorator
    {
        /// <summary>
        /// Exposed under two names, Id and ItemId; it differs from _groupItemId, which is the key
        /// used to match group entities.
        /// </summary>
        private readonly Guid _itemId;
        private readonly long _itemDbId;
        private readonly float? _actualMeasurement;
        private readonly string _hierarchy;
        private readonly string _description;
        private readonly string _structureName;
        private readonly string _structureReference;
        private readonly string _orderTransactionName;
        private readonly string _orderTransactionReference;
        /// <summary>
        /// Key used by SynchronizeSortOrderWithEntity: a package entity is compared by its SetsId,
        /// any other entity by its EntityId.
        /// </summary>
        private Guid _groupItemId;
        private readonly long _groupItemDbId;
        private readonly ItemAndPieceType _itemType;
        private readonly Pricing _pricing;
        private string _reference;
        private string _referenceSuffix;
        private int _quantity;
        /// <summary>
        /// Created once and never replaced; ItemGeometryCollection and GetPolygonMembers return
        /// this same list, so callers fill it in place.
        /// </summary>
        private readonly List<IPolygonMember> _itemGeometryCollection = new List<IPolygonMember>();
        private Component _component;
        /// <summary>
        /// Points to the same object as _component only when the constructor took its wall branch;
        /// otherwise it stays null.
        /// </summary>
        private readonly ComponentWall _wall;
        private readonly bool _isBandingPack;
        private readonly byte? _plyCount;
        private int _itemOrder;
        private int _projectGroupItemOrder;
        private readonly float _nominalVolume;
        private readonly int _rectangularPieces;
        private readonly bool _isSpecialOrder;
        private readonly bool _isPackage;
        private readonly float _weight;
        private readonly float _shippingVolume;
        private string _structureGroupReference;
        private long? _associatedGroupItemDbId;
        private float _totalBoardFeet;
        private int _totalLumberPieces;
        /// <summary>
        /// Work units for one unit, keyed by labor type; CalculateWorkUnitTotals multiplies each
        /// entry by _quantity into _workUnitTotalsByLaborType.
        /// </summary>
        private Dictionary<string, decimal?> _unitWorkUnitTotalsByLaborType = new Dictionary<string, decimal?>();
        private Dictionary<string, decimal?> _workUnitTotalsByLaborType = new Dictionary<string, decimal?>();
        /// <summary>
        /// Each model has its own converter, used to round-trip shipping volume and board feet
        /// through formatted text.
        /// </summary>
        private readonly IValueConverter _volumeConverter = new VolumeConverter();
        private decimal? _totalWorkUnits;
        private readonly Guid? _modelEntitiesId;
        #region C'Tor

        public GroupItemModel()
        {
        }

        /// <summary>
        /// Full item constructor; the component arguments are used only when componentId is
        /// supplied.
        /// </summary>
        public GroupItemModel(Guid groupItemId, long groupItemDbId, Guid itemId, long itemDbId,
                              Guid? componentId, long? componentItemsDBId, Guid? componentFilesId, string hierarchy, string reference,
                              string description, float? actualMeasurement, int quantity, Pricing pricing, float shippingHeight,
                              float shippingLength, string structureName, string structureReference, ItemAndPieceType itemType,
                              int itemOrder, byte? plyCount, long? associatedGroupItemsDbId, string structureGroupReference,
              ProductCategoryEnum? productType, ProductCategoryEnum? productionMethod,
                              string transactionName, string transactionReference, int projectGroupItemOrder,
                              string referenceSuffix,
                              float nominalVolume,
                              int rectangularPieces,
                              bool isSpecialOrder,
              float weight,
              float shippingVolume,
              float alternateHeight,
              float alternateLength,
              float rotationAngle,
              Guid? modelEntitiesId)
        {
            _itemId = itemId;
            _itemDbId = itemDbId;
            _hierarchy = hierarchy;
            _description = description;
            _actualMeasurement = actualMeasurement;
            _reference = reference;
            _referenceSuffix = referenceSuffix;
            _quantity = quantity;

            // Without a componentId, _component and _wall stay null.
            if (componentId != null)
            {
                switch (productType)
                {
                    case ProductCategoryEnum.RoofTrusses:
                        _component = new ComponentRoof();
                        break;

                    case ProductCategoryEnum.FloorTrusses:
                        _component = new ComponentFloor();
                        break;

                    // Any product type other than roof or floor trusses gets a ComponentWall, and
                    // only this branch sets _wall, which IsColorInFieldFramedItem reads.
                    default:
                        _component = new ComponentWall();
                        _wall = (ComponentWall)_component;
                        break;
                }

                if (_component != null && componentId != null)
                {
                    _component.Id = componentId.Value;
                    _component.DatabaseId = componentItemsDBId;
                    _component.ComponentFilesId = componentFilesId;
                    _component.ShippingHeight = shippingHeight;
                    _component.ShippingLength = shippingLength;
                    _component.ProductType = productType.Value;
                    _component.ProductionMethod = productionMethod.Value;
                    _component.AlternateHeight = alternateHeight;
                    _component.AlternateLength = alternateLength;
                    _component.RotationAngle = rotationAngle;
                }
            }

            _pricing = pricing;
            _structureName = structureName;
            _structureReference = structureReference;
            _itemType = itemType;
            _groupItemId = groupItemId;
            _groupItemDbId = groupItemDbId;
            _itemOrder = itemOrder;
            _plyCount = plyCount;
            _associatedGroupItemDbId = associatedGroupItemsDbId;
            _structureGroupReference = structureGroupReference;
            _orderTransactionName = transactionName;
            _orderTransactionReference = transactionReference;
            _projectGroupItemOrder = projectGroupItemOrder;
            _nominalVolume = nominalVolume;
            _rectangularPieces = rectangularPieces;
            _isSpecialOrder = isSpecialOrder;
            _weight = weight;
            // The raw volume is formatted with the "VolumeSpecial" parameter, then parsed back in
            // the current culture, so the stored value is whatever number the converter's text
            // shows.
            string formatedValue = _volumeConverter.Convert(shippingVolume, typeof(float), "VolumeSpecial", CultureInfo.CurrentCulture) as string;
            _shippingVolume = float.Parse(formatedValue);
            _modelEntitiesId = modelEntitiesId;
            // These run after every field is set. _unitWorkUnitTotalsByLaborType is still empty
            // here, so TotalWorkUnits starts null until UnitWorkUnitTotalsByLaborType is assigned.
            CalculateTotalBoardFeet();
            CalculateTotalLumberPieces();
            CalculateWorkUnitTotals();
        }

        /// <summary>
        /// Banding pack row: the item id, component, pricing and volume fields keep their defaults,
        /// and no totals are calculated, so TotalBoardFeet and TotalLumberPieces stay 0.
        /// </summary>
        public GroupItemModel(Guid bandingPacksId, long bandingPacksDbId, string reference, string description, string structureName, int itemOrder, int quantity)
        {
            _description = description;
            _reference = reference;
            _structureName = structureName;
            _groupItemId = bandingPacksId;
            _groupItemDbId = bandingPacksDbId;
            _isBandingPack = true;
            _itemOrder = itemOrder;
            _quantity = quantity;
        }

        /// <summary>
        /// Package row: _groupItemId holds the package id, which the sort synchronization compares
        /// against a GroupPackage's SetsId.
        /// </summary>
        public GroupItemModel(Guid packageId, long packageDbId, string reference, string description, int itemOrder, int quantity)
        {
            _isPackage = true;
            _groupItemId = packageId;
            _groupItemDbId = packageDbId;
            _reference = reference;
            _description = description;
            _itemOrder = itemOrder;
            _quantity = quantity;
        }
        #endregion

        #region Properties
        public bool IsPackage
        {
            get { return _isPackage; }
        }

        public long? AssociatedGroupItemDbId
        {
            get { return _associatedGroupItemDbId; }
            set { _associatedGroupItemDbId = value; }
        }

        public string StructureGroupReference
        {
            get { return _structureGroupReference; }
            set { _structureGroupReference = value; }
        }

        public float TotalBoardFeet
        {
            get { return _totalBoardFeet; }
            // Only the Calculate methods assign this; Set raises the change notification.
            private set { Set(ref _totalBoardFeet, value, (() => TotalBoardFeet)); }
        }

        public int TotalLumberPieces
        {
            get { return _totalLumberPieces; }
            private set { Set(ref _totalLumberPieces, value, (() => TotalLumberPieces)); }
        }

        public byte? PlyCount
        {
            get { return _plyCount; }
        }

        public int ItemOrder
        {
            get { return _itemOrder; }
            set { _itemOrder = value; }
        }

        public int ProjectGroupItemOrder
        {
            get { return _projectGroupItemOrder; }
            set { _projectGroupItemOrder = value; }
        }

        public bool IsBandingPack
        {
            get { return _isBandingPack; }
        }

        public bool IsSpecialOrder
        {
            get
            { return _isSpecialOrder; }
        }

        public float Weight
        {
            get
            { return _weight; }
        }
        public float ShippingVolume
        {
            get
            { return _shippingVolume; }
        }

        public ItemAndPieceType ItemType
        {
            get { return _itemType; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string StructureName
        {
            get { return _structureName; }
        }

        public string StructureReference
        {
            get { return _structureReference; }
        }

        public string OrderTransactionName
        {
            get { return _orderTransactionName; }
        }

        public string OrderTransactionReference
        {
            get { return _orderTransactionReference; }
        }

        public float? ActualMeasurement
        {
            get { return _actualMeasurement; }
        }

        public Pricing Pricing
        {
            get { return _pricing; }
        }

        public Guid Id
        {
            get { return _itemId; }
        }

        public Guid ItemId
        {
            get { return _itemId; }
        }

        public long ItemDbId
        {
            get { return _itemDbId; }
        }

        /// <summary>
        /// Replacing the component here does not update _wall, so IsColorInFieldFramedItem keeps
        /// reading the wall from construction.
        /// </summary>
        public Component Component
        {
            get { return _component; }

            set { _component = value; }
        }

        /// <summary>
        /// All three totals are recomputed only when Set reports a changed value. For example,
        /// going from 2 to 5 with a nominal volume of 4 sends 20 to the converter for board feet.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set
            {
                if (Set(ref _quantity, value, (() => Quantity)))
                {
                    CalculateTotalBoardFeet();
                    CalculateTotalLumberPieces();
                    CalculateWorkUnitTotals();
                }
            }
        }

        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }
        public string ReferenceSuffix
        {
            get { return _referenceSuffix; }
            set { _referenceSuffix = value; }
        }

        public List<IPolygonMember> ItemGeometryCollection
        {
            get { return _itemGeometryCollection; }
        }

        public string Hierarchy
        {
            get { return _hierarchy; }
        }

        public Guid GroupItemId
        {
            get { return _groupItemId; }
            set { _groupItemId = value; }
        }

        /// <summary>
        /// A null assignment is ignored. Otherwise the dictionary is held by reference and the
        /// per-type totals are rebuilt at once.
        /// </summary>
        public Dictionary<string, decimal?> UnitWorkUnitTotalsByLaborType
        {
            get { return _unitWorkUnitTotalsByLaborType; }
            set
            {
                if (value != null)
                {
                    _unitWorkUnitTotalsByLaborType = value;
                    CalculateWorkUnitTotals();
                }
            }
        }

        public Dictionary<string, decimal?> WorkUnitTotalsByLaborType
        {
            get { return _workUnitTotalsByLaborType; }
        }

        public long GroupItemDbId
        {
            get { return _groupItemDbId; }
        }

        /// <summary>
        /// The public setter can be overwritten by the next recalculation from quantity or unit
        /// work units.
        /// </summary>
        public decimal? TotalWorkUnits
        {
            get { return _totalWorkUnits; }
            set { Set(ref _totalWorkUnits, value, (() => TotalWorkUnits)); }
        }

        public Guid? ModelEntitiesId
        {
            get { return _modelEntitiesId; }
        }

        #endregion
        /// <summary>
        /// The shallow copy shares the component, pricing, geometry list and unit work-unit
        /// dictionary with the original. Only the calculated per-type totals get their own
        /// dictionary, so recalculating on one copy does not clear the other's.
        /// </summary>
        public object Clone()
        {
            var clone = (GroupItemModel)this.MemberwiseClone();
            clone._workUnitTotalsByLaborType = new Dictionary<string, decimal?>(_workUnitTotalsByLaborType);
            return clone;
        }

        /// <summary>
        /// Walks the models in order and, for each index i, swaps whichever entity matches model i
        /// into position i of group.GroupItems. For models [B, A] and items [A, B], step 0 finds B
        /// at index 1 and swaps to [B, A], then step 1 finds A already at 1. Returns true if any
        /// swap happened. Models with no matching entity are skipped.
        /// </summary>
        public static bool SynchronizeSortOrderWithEntity(IList<GroupItemModel> models, Group group)
        {
            bool reordered = false;
            var entityItems = group.GroupItems.Cast<IGroupItem>();
            for (int i = 0; i < models.Count(); i++)
            {
                var model = models.ElementAt(i);
                var entity = entityItems.FirstOrDefault(g => g is GroupPackage ? ((GroupPackage)g).SetsId == model.GroupItemId : g.EntityId == model.GroupItemId);

                if (entity != null)
                {
                    var newIndex = group.GroupItems.IndexOf(entity);
                    // An entity already at i is left in place. Entities earlier than i were placed
                    // by previous steps, so a swap only moves them if two models share an id.
                    if (newIndex != -1 && newIndex != i)
                    {
                        object tempEntity = group.GroupItems[i];
                        group.GroupItems[i] = group.GroupItems[newIndex];
                        group.GroupItems[newIndex] = tempEntity;
                        reordered = true;
                    }
                }
            }

            return reordered;
        }
        /// <summary>
        /// Quantity times nominal volume is formatted with the "Medium" parameter and parsed back,
        /// so TotalBoardFeet carries the converter's rounding. For example, 3 × 2.5 sends 7.5 to
        /// the converter.
        /// </summary>
        private void CalculateTotalBoardFeet()
        {
            string formatedValue = _volumeConverter.Convert(_quantity * _nominalVolume, typeof(float), "Medium", CultureInfo.CurrentCulture) as string;
            TotalBoardFeet = float.Parse(formatedValue);
        }

        /// <summary>
        /// For example, quantity 4 with 3 rectangular pieces gives 12.
        /// </summary>
        private void CalculateTotalLumberPieces()
        {
            TotalLumberPieces = _quantity * _rectangularPieces;
        }

        /// <summary>
        /// Rebuilds the per-type totals from scratch on every call, so labor types removed from the
        /// unit dictionary disappear.
        /// </summary>
        private void CalculateWorkUnitTotals()
        {
            decimal? totalWorkUnits = null;
            _workUnitTotalsByLaborType.Clear();

            foreach (var laborTypeDictionaryEntry in _unitWorkUnitTotalsByLaborType)
            {
                decimal? calculatedWorkUnitTotal = null;
                // A null unit value stays null in the output and adds nothing to the sum. For
                // example, {A: 2, B: null} with quantity 3 gives {A: 6, B: null} and a total of 6.
                // With no non-null entries the total is null, not 0.
                if (laborTypeDictionaryEntry.Value != null)
                {
                    calculatedWorkUnitTotal = laborTypeDictionaryEntry.Value * _quantity;
                    totalWorkUnits = totalWorkUnits != null ? totalWorkUnits + calculatedWorkUnitTotal : calculatedWorkUnitTotal;
                }

                _workUnitTotalsByLaborType.Add(laborTypeDictionaryEntry.Key, calculatedWorkUnitTotal);
            }

            TotalWorkUnits = totalWorkUnits;
            // The dictionary was changed in place, so its reference is unchanged and the
            // notification has to be raised explicitly.
            OnPropertyChanged(() => WorkUnitTotalsByLaborType);
        }

        public IEnumerable<IPolygonMember> GetPolygonMembers()
        {
            return _itemGeometryCollection;
        }

        /// <summary>
        /// A component row is true only when it was built as a wall whose WallFabricationType is
        /// FieldFramed. Any other row is true unless its type is Manufactured or
        /// ManufacturedComposite.
        /// </summary>
        public bool IsColorInFieldFramedItem
        {
            get
            {
                if (ItemType == ItemAndPieceType.Component)
                    return _wall != null && _wall.WallFabricationType != null && _wall.WallFabricationType == WallFabricationType.FieldFramed;
                else
                    return ItemType != ItemAndPieceType.Manufactured && ItemType != ItemAndPieceType.ManufacturedComposite;
            }
        }
    }
}
