using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// OrderTransactionRequiredProperty class.
    /// </summary> 
    [Serializable]
    public class OrderTransactionRequiredProperty : BaseEntity
    {
        #region Private Variables
        /// <summary>
        /// Defaults to the local time of construction; the loading constructor overwrites it with
        /// the stored value.
        /// </summary>
        private DateTime _createdDate = DateTime.Now;
        /// <summary>
        /// Kept beside the object reference so the id is known even when only the id was loaded.
        /// </summary>
        private Guid _transactionPropertyID;
        private OrderTransactionPropertyInfo _transactionProperty;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the date and time this row was created.
        /// 
        /// </summary>
        /// <value>The created date.</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        /// <summary>
        /// Gets the transaction property id.
        /// 
        /// </summary>
        /// <value>The transaction property id.</value>
        public Guid TransactionPropertyID
        {
            // Read-only from outside; it changes only through the constructors or the
            // TransactionProperty setter, which keep it matched to the referenced property.
            get { return _transactionPropertyID; }
        }

        /// <summary>
        /// Gets or sets the field info.
        /// 
        /// </summary>
        /// <value>The field.</value>
        public OrderTransactionPropertyInfo TransactionProperty
        {
            get { return _transactionProperty; }
            internal set
            {
                // The value must not be null, because its Id is read right after the reference is
                // stored.
                if (_transactionProperty != value)
                {
                    _transactionProperty = value;
                    // Keeps the stored id in step with the object, so a save writes the id of the
                    // property actually assigned.
                    _transactionPropertyID = value.Id;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionRequiredProperty"/> class.
        /// </summary>
        public OrderTransactionRequiredProperty()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionRequiredProperty"/> class.
        /// 
        /// </summary>
        /// <param name="fieldInfo">The field info.</param>
        public OrderTransactionRequiredProperty(OrderTransactionPropertyInfo fieldInfo)
        {
            // fieldInfo must not be null; its Id is read at once.
            _transactionProperty = fieldInfo;
            _transactionPropertyID = fieldInfo.Id;
        }

        /// <summary>
        /// Loading constructor that takes only the property id; TransactionProperty stays null
        /// until it is assigned, while TransactionPropertyID is already usable.
        /// </summary>
        public OrderTransactionRequiredProperty(Guid id, DateTime createdDate, Guid propertyInfoId, SqlBinary timeStamp)
        {
            TimeStamp = timeStamp;
            _id = id;
            _createdDate = createdDate;
            _transactionPropertyID = propertyInfoId;
        }
        #endregion
    }
}
