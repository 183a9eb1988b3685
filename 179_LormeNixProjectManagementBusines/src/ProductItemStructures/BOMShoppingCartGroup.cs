namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    using System;
    using System.Data.SqlTypes;

    /// <summary>
    /// BOM shopping cart group.
    /// </summary>
    public class BOMShoppingCartGroup : Set
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BOMShoppingCartGroup"/> class.
        /// </summary>
        public BOMShoppingCartGroup()
        {           
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BOMShoppingCartGroup"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public BOMShoppingCartGroup(Guid id)
            : this()
        {
            // The id is set directly, after the parameterless constructor has run.
            _id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BOMShoppingCartGroup"/> class.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="note">The note.</param>
        /// <param name="parentSetDbId">The parent set db id.</param>
        /// <param name="setName">Name of the set.</param>
        /// <param name="setId">The set id.</param>
        /// <param name="structureId">The structure id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <param name="orderTransactionId">The order transaction id.</param>
        /// <param name="datumHeight">The datum height.</param>
        /// <param name="createdTime">The created time.</param>
        /// <param name="setDbId">The set db id.</param>
        /// <param name="structureDbId">The structure db id.</param>
        /// <param name="orderTransactionDbId">The order transaction db id.</param>
        /// <param name="setTypeId">The set type id.</param>
        public BOMShoppingCartGroup(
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
            Guid setTypeId)
            : base(description, note, parentSetDbId, setName, setId, structureId, setTypeId, timeStamp, orderTransactionId, datumHeight, createdTime, setDbId, structureDbId, orderTransactionDbId)
        {
        }

        /// <summary>
        /// Only the getter is overridden, and it returns the base value unchanged.
        /// </summary>
        public override Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem SetType
        {
            get
            {
                return base.SetType;
            }
        }
    }
}
