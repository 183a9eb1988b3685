namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using System;

    /// <summary>
    /// Defines a class that represents a context entity which is good for contextual operations
    /// </summary>
    public class ContextEntity
    {
        #region ReadOnlyFields

        /// <summary>
        /// A value which represents the id of the entity
        /// </summary>
        private readonly Guid _id;

        /// <summary>
        /// A value which represents the database id of the entity
        /// </summary>
        private readonly long? _databaseId;

        /// <summary>
        /// A value which represents the business object type of the required entity
        /// </summary>
        private readonly CommonBusinessObjectType _businessObjectType;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextEntity"/> class.
        /// </summary>
        /// <param name="id">
        /// A value which represents the id of the entity
        /// </param>
        /// <param name="databaseId">
        ///  A value which represents the database id of the entity
        /// </param>
        /// <param name="businessObjectType">
        /// A value which represents the business object type of the required entity
        /// </param>
        public ContextEntity(Guid id, long? databaseId, CommonBusinessObjectType businessObjectType)
        {
            // All fields are readonly, so an instance cannot change after construction.
            this._id = id;
            this._databaseId = databaseId;
            this._businessObjectType = businessObjectType;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets id
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// Gets Database Id
        /// </summary>
        public long? DatabaseId
        {
            get
            {
                return this._databaseId;
            }
        }

        /// <summary>
        /// Gets Business Object Type
        /// </summary>
        public CommonBusinessObjectType BusinessObjectType
        {
            get
            {
                return this._businessObjectType;
            }
        }
        #endregion
    }
}
