/*
 * Represents a set that can carry an optional accumulation scheme id and exposes its set type as
 * an ApplicationSelectionListItem. AggregatePieceCount walks every item and every piece under it,
 * counting each piece as its aggregate product's quantity (or 1) and multiplying by the item's
 * total quantity.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class AggregateSet : Set
    {
        #region Fields
        private Guid? _accumulationSchemesId;
        #endregion Fields

        #region Constructors
        public AggregateSet() : base()
        {
        }

        public AggregateSet(Guid id) : this()
        {
            _id = id;
        }

        public AggregateSet(
            string description,
            string note,
            long? parentSetDbId,
            string setName,
            Guid setId,
            Guid structureId,
            SqlBinary timeStamp,
            Guid orderTransactionId,
            double? datumHeight,
            long createdTime,
            long setDbId,
            long structureDbId,
            long orderTransactionDbId,
            Guid setTypeId,
            Guid? accumulationSchemesId)
             : base(description, note, parentSetDbId, setName, setId, structureId,
                setTypeId, timeStamp, orderTransactionId, datumHeight, createdTime, setDbId,
                structureDbId, orderTransactionDbId)
        {
            // The only state added to the base; it is assigned directly, raising no notification.
            _accumulationSchemesId = accumulationSchemesId;
        }
        #endregion Constructors

        #region Properties
        public override ApplicationSelectionListItem SetType
        {
            get
            {
                // A hard cast: a base set type of another type throws InvalidCastException, while
                // null passes through.
                return (ApplicationSelectionListItem)base.SetType;
            }
        }

        /// <summary>
        /// The total number of pieces contained within the Aggregate(s) stored in this Set.
        /// (For simple pieces (no Aggregate) counts as 1.)
        /// </summary>
        public float AggregatePieceCount
        {
            get
            {
                // An item with total quantity 3 holding one piece whose aggregate quantity is 12
                // and one plain piece gives (12 + 1) × 3 = 39; a set with no items gives 0.
                return GetItems().Sum(x =>
                    x.GetAllPieces().Sum(p =>
                        p.Material is LormeNix.MaterialManagement.BusinessInterfaces.IAggregateProduct
                        ? ((LormeNix.MaterialManagement.BusinessInterfaces.IAggregateProduct)p.Material).Quantity : 1)
                        * x.TotalQuantity);
            }
        }
        #endregion Properties

        public Guid? AccumulationSchemesId
        {
            get
            {
                return _accumulationSchemesId;
            }

            set
            {
                // Raises change notification through Set; nothing else depends on this value here.
                Set(ref _accumulationSchemesId, value);
            }
        }
    }
}
