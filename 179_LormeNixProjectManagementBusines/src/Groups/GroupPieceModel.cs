/*
 * Holds one piece row of a group for display: fixed ids from the constructor, plus the Item and
 * Piece objects, numeric values and pre-formatted display strings that callers assign. Apart from
 * the constructor's ids, nothing is derived here; each display string is independent of its
 * numeric twin, and assignments raise no change notifications. SynchronizeSortOrderWithEntity
 * swaps a Group's items into the models' order.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    /// <summary>
    /// Unlike GroupItemModel, none of these setters notify observers, so a bound view shows later
    /// assignments only if something else refreshes it.
    /// </summary>
    public class GroupPieceModel : ObservableObject, ICloneable
    {
        #region Readonly Fields

        private readonly Guid _itemId;
        private readonly long _itemDbId;
        private readonly Guid _pieceId;
        private readonly long _pieceDbId;
        private readonly long _groupItemDbId;

        #endregion Readonly Fields

        #region Fields

        /// <summary>
        /// The key SynchronizeSortOrderWithEntity compares against each entity's EntityId.
        /// </summary>
        private Guid _groupItemId;
        private Item _item;
        private Piece _piece;
        /// <summary>
        /// Float, unlike the int quantity on GroupPiece, and never combined with cost or length
        /// here.
        /// </summary>
        private float _quantity;
        private string _unitCostDisplay;
        private decimal _totalCost;
        private string _totalCostDisplay;
        private string _rateDisplay;
        private string _stockLengthDisplay;
        private float _stockLength;
        private string _quantityDisplay;
        private string _centerLineLengthDisplay;
        private double _centerLineLength;
        private string _materialCategory;
        private float? _overallLength;
        private string _overallLengthDisplay;
        private float? _width;
        private string _widthDisplay;
        private float? _depth;
        private string _depthDisplay;
        private int _itemOrder;
        private string _structureReference;
        private string _hierarchy;

        #endregion Fields

        #region C'tor

        public GroupPieceModel(Guid groupItemId, long groupItemDbId, Guid itemId, long itemDbId, Guid pieceId, long pieceDbId, float quantity, int itemOrder)
        {
            _groupItemId = groupItemId;
            _groupItemDbId = groupItemDbId;
            _itemId = itemId;
            _itemDbId = itemDbId;
            _pieceId = pieceId;
            _pieceDbId = pieceDbId;
            _quantity = quantity;
            _itemOrder = itemOrder;
        }

        #endregion C'tor

        #region Properties

        public int ItemOrder
        {
            get { return _itemOrder; }
            set { _itemOrder = value; }
        }

        public Guid ItemId
        {
            get { return _itemId; }
        }

        public long ItemDbId
        {
            get { return _itemDbId; }
        }

        public Guid PieceId
        {
            get { return _pieceId; }
        }

        public long PieceDbId
        {
            get { return _pieceDbId; }
        }

        public Guid GroupItemId
        {
            get { return _groupItemId; }
        }

        public long GroupItemDbId
        {
            get { return _groupItemDbId; }
        }

        public Item Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public Piece Piece
        {
            get { return _piece; }
            set { _piece = value; }
        }

        public float Quantity
        {
            get { return _quantity; }

            set { _quantity = value; }
        }

        /// <summary>
        /// Set by callers independently of Quantity; assigning Quantity does not update this text.
        /// </summary>
        public string QuantityDisplay
        {
            get { return _quantityDisplay; }
            set
            {
                _quantityDisplay = value;
            }
        }

        /// <summary>
        /// Stored as given; it is not computed from Quantity or a unit cost.
        /// </summary>
        public decimal TotalCost
        {
            get { return _totalCost; }
            set { _totalCost = value; }
        }

        public string TotalCostDisplay
        {
            get { return _totalCostDisplay; }
            set
            {
                _totalCostDisplay = value;
            }
        }

        public string UnitCostDisplay
        {
            get { return _unitCostDisplay; }
            set
            {
                _unitCostDisplay = value;
            }
        }

        public string RateDisplay
        {
            get { return _rateDisplay; }
            set
            {
                _rateDisplay = value;
            }
        }

        public float StockLength
        {
            get { return _stockLength; }
            set { _stockLength = value; }
        }

        public string StockLengthDisplay
        {
            get { return _stockLengthDisplay; }
            set
            {
                _stockLengthDisplay = value;
            }
        }

        public double CenterLineLength
        {
            get { return _centerLineLength; }
            set { _centerLineLength = value; }
        }

        public string CenterLineLengthDisplay
        {
            get { return _centerLineLengthDisplay; }
            set
            {
                _centerLineLengthDisplay = value;
            }
        }

        public float? OverallLength
        {
            get { return _overallLength; }
            set { _overallLength = value; }
        }

        public string OverallLengthDisplay
        {
            get { return _overallLengthDisplay; }
            set
            {
                _overallLengthDisplay = value;
            }
        }

        public float? Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public string WidthDisplay
        {
            get { return _widthDisplay; }
            set
            {
                _widthDisplay = value;
            }
        }

        public float? Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        public string DepthDisplay
        {
            get { return _depthDisplay; }
            set
            {
                _depthDisplay = value;
            }
        }

        public string MaterialCategoryName
        {
            get { return _materialCategory; }
            set { _materialCategory = value; }
        }

        public string StructureReference
        {
            get { return _structureReference; }
            set { _structureReference = value; }
        }

        public string Hierarchy
        {
            get { return _hierarchy; }
            set { _hierarchy = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Shallow copy: the clone shares the same Item and Piece objects with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// For each index i, finds the entity whose EntityId equals model i's GroupItemId and swaps
        /// it into position i of group.GroupItems. For models [B, A] and items [A, B], this gives
        /// [B, A] after the first step. Returns true if any swap happened.
        /// </summary>
        public static bool SynchronizeSortOrderWithEntity(IList<GroupPieceModel> models, Group group)
        {
            bool reordered = false;
            var entityItems = group.GroupItems.Cast<IGroupItem>();
            for (int i = 0; i < models.Count(); i++)
            {
                // First throws InvalidOperationException when no entity matches, and the
                // comparison uses EntityId only, with no package case.
                var entity = entityItems.First(g => g.EntityId == models.ElementAt(i).GroupItemId);
                var newIndex = group.GroupItems.IndexOf(entity);
                // An entity already at position i is left untouched.
                if (newIndex != -1 && newIndex != i)
                {
                    object tempEntity = group.GroupItems[i];
                    group.GroupItems[i] = group.GroupItems[newIndex];
                    group.GroupItems[newIndex] = tempEntity;
                    reordered = true;
                }
            }

            return reordered;
        }

        #endregion Methods
    }
}
