/*
 * Models an item whose total quantity is the sum of three parts: a user-entered quantity, a
 * calculated quantity and a wastage quantity. Setting TotalQuantity changes only the user part, so
 * the other two stay as they are. The first piece supplies a container quantity when its material
 * is an aggregate product. Copying and change detection extend the base routines to cover the two
 * extra quantity fields, and change detection compares them within the quantity tolerance.
 */
using System;
using System.Data.SqlTypes;
using System.Linq.Expressions;

using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Geometry.Objects;

using static LormeNix.ProjectManagement.BusinessEntities.Shared.PrecisionHelper;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class AggregateItem : Item, IItemDataProvider
    {
        /// <summary>
        /// The calculated part of TotalQuantity, kept separate so that a new total can be absorbed
        /// by UserQuantity alone.
        /// </summary>
        private float _calculatedQuantity;
        private float _wastageQuantity;

        #region Constructors
        public AggregateItem() : base()
        {
        }

        public AggregateItem(Guid id) : this()
        {
            _id = id;
        }

        public AggregateItem(Guid id,
            long databaseId,
            string name,
            byte itemType,
            string description,
            string note,
            float userQuantity,
            float calculatedQuantity,
            float wastageQuantity,
            ManualCostChangeStatus manualCostChangeStatus,
            Guid? applicationCategoriesId,
            Guid? setsId,
            Guid structuresId,
            Guid orderTransactionId,
            long? setsDbId,
            long structuresDbId,
            long orderTransactionDbId,
            Guid? itemSettingsId,
            Guid? reportGroupId,
            Guid? materialCostCategoryId,
            double actualVolume,
            double nominalVolume,
            long createdTime,
            SqlBinary timeStamp,
            SimpleDesignStatus? designStatus,
            MarkupCalculationMethod markupCalculationMethod,
            bool isSpecialOrder,
            bool isPackageItem,
            double weight,
            double shippingVolume,
            Guid changeoverValueId,
            bool isBOMItem)
            : base(id, databaseId, name,
                itemType, description, note, userQuantity, manualCostChangeStatus,
                applicationCategoriesId, setsId, structuresId, orderTransactionId,
                setsDbId, structuresDbId, orderTransactionDbId, itemSettingsId, reportGroupId, null,
                materialCostCategoryId, actualVolume, nominalVolume,
                createdTime, timeStamp, designStatus, markupCalculationMethod, null,
                isSpecialOrder, isPackageItem, weight, shippingVolume, changeoverValueId, isBOMItem)
        {
            // The base constructor receives no calculated or wastage quantity, so both are
            // assigned here directly, raising no change notification.
            _calculatedQuantity = calculatedQuantity;
            _wastageQuantity = wastageQuantity;
        }

        /// <summary>
        /// Copies nothing beyond the base; the two quantity fields of a copy are filled in by
        /// CopyContentsTo.
        /// </summary>
        protected AggregateItem(AggregateItem toCopy) : base(toCopy) { }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Returns 1 when there is no piece or its material is not an IAggregateProduct, otherwise
        /// that product's Quantity; a material with Quantity 12 gives 12.
        /// </summary>
        public int AggregateContainerQuantity
        {
            get
            {
                if (Piece == null
                    || !(Piece.Material is IAggregateProduct))
                {
                    return 1;
                }

                return ((IAggregateProduct)Piece.Material).Quantity;
            }
        }

        /// <summary>
        /// Only the first entry of Pieces counts; an empty list gives null.
        /// </summary>
        public Piece Piece
        {
            get { return Pieces.Count > 0 ? Pieces[0] : null; }
        }

        #region NotSerialized

        public float CalculatedQuantity
        {
            get { return _calculatedQuantity; }
            set
            {
                // TotalQuantity depends on this field, so its notification is raised as well, but
                // only when Set reports that the value changed.
                if (Set(ref _calculatedQuantity, value))
                {
                    OnPropertyChanged(() => TotalQuantity);
                }
            }
        }

        public float WastageQuantity
        {
            get { return _wastageQuantity; }
            set
            {
                if (Set(ref _wastageQuantity, value))
                {
                    OnPropertyChanged(() => TotalQuantity);
                }
            }
        }

        public override float TotalQuantity
        {
            // User 2, calculated 5 and wastage 1 give a total of 8.
            get { return UserQuantity + _calculatedQuantity + _wastageQuantity; }
            set
            {
                if (TotalQuantity != value)
                {
                    // Setting 10 with calculated 5 and wastage 1 makes UserQuantity 4; a value
                    // below calculated plus wastage, such as 3, makes it -3.
                    UserQuantity = value - _calculatedQuantity - _wastageQuantity;
                }
            }
        }

        #endregion NotSerialized

        #endregion Properties

        public override object Clone()
        {
            return new AggregateItem(this);
        }

        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            // The base result is not used; this override always returns true.
            base.CopyContentsTo(context, target);

            AggregateItem castCopy = (AggregateItem)target;

            // The setters below raise notifications, so the flag mutes them when the context asks
            // for that, and it is cleared once both fields are copied.
            castCopy._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

            castCopy.CalculatedQuantity = _calculatedQuantity;
            castCopy.WastageQuantity = _wastageQuantity;

            castCopy._ignoreChangeNotifications = false;

            return true;
        }

        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // Starts as changed and becomes false only when the base reports no change (false or
            // null), the target is an AggregateItem, and both quantities are within tolerance.
            bool hasChanges = true;

            if (!(base.CheckIfHasChanges(context, target) ?? false))
            {
                if (target is AggregateItem otherCopy)
                {
                    // Uses the quantity tolerance from PrecisionHelper rather than exact float
                    // equality.
                    if (IsWithinTolerance(_calculatedQuantity, otherCopy._calculatedQuantity, PropertyType.Quantity)
                        && IsWithinTolerance(_wastageQuantity, otherCopy._wastageQuantity, PropertyType.Quantity))
                    {
                        hasChanges = false;
                    }
                }
            }

            return hasChanges;
        }
    }
}
