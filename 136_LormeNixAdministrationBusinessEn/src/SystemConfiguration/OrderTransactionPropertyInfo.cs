using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    /// <summary> 
    /// OrderTransactionPropertyInfo class.
    /// </summary>
    [Serializable]
    public class OrderTransactionPropertyInfo : CacheableEntity
    {
        #region Variables
        /// <summary>
        /// Both names start as empty strings rather than null, so instances made with the
        /// parameterless constructor can be compared without null checks.
        /// </summary>
        private string _systemName = string.Empty;
        private string _businessName = string.Empty;
        /// <summary>
        /// The creation time is taken from the local clock when the object is built, including when
        /// it is filled from stored data, and nothing shown replaces it.
        /// </summary>
        private DateTime _createdDate = DateTime.Now;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the system name.
        /// 
        /// </summary>
        /// <value>The system name.</value>
        public string SystemName
        {
            get { return _systemName; }
            set
            {
                // Assignment happens only on a real change, and no property-changed notice is
                // raised, unlike the reference and status entities.
                if (_systemName != value)
                {
                    _systemName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the business.
        /// 
        /// </summary>
        /// <value>The name of the business.</value>
        public string BusinessName
        {
            get { return _businessName; }
            set
            {
                if (_businessName != value)
                {
                    _businessName = value;
                }
            }
        }

        /// <summary>
        /// Gets the created date.
        /// 
        /// </summary>
        /// <value>The created date.</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
        }

        /// <summary>
        /// Gets or sets the last updated.
        /// 
        /// </summary>
        /// <value>The last updated.</value>
        public DateTime LastUpdated
        {
            get { return _lastUpdated; }
            // Only code in the same assembly can move this timestamp, so callers outside cannot
            // mark the row as updated.
            internal set
            {
                if (_lastUpdated != value)
                {
                    _lastUpdated = value;
                }
            }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue until something inside the assembly sets it.
        /// </summary>
        private DateTime _lastUpdated;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionPropertyInfo"/> class.
        /// </summary>
        public OrderTransactionPropertyInfo() {}

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionPropertyInfo"/> class.
        /// 
        /// </summary>
        /// <param name="systemName">Name of the system.</param>
        /// <param name="businessName">Name of the business.</param>
        /// <param name="timeStamp">The time stamp.</param>
        public OrderTransactionPropertyInfo(Guid id, string systemName, string businessName, SqlBinary timeStamp) : base(id)
        {
            // Stores the row version from the database so a later save can detect a concurrent
            // change.
            TimeStamp = timeStamp;
            // The id is also passed to the base constructor; assigning the field again keeps both
            // paths in agreement.
            _id = id;
            _systemName = systemName;
            _businessName = businessName;
        }
        #endregion
    }
}
