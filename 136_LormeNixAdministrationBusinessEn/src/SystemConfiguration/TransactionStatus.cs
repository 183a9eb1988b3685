using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// A cacheable transaction status with a display name, an optional image, and flags for
    /// versioning and locking.
    /// </summary>
    [Serializable]
    public class TransactionStatus : CacheableEntity
    {
        #region Private Variables
        private string _statusName;
        private Guid? _imageId;
        private bool _createVersion;
        private bool _isSecure;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the image id.
        /// 
        /// </summary>
        /// <value>The image id.</value>
        public Guid? ImageId
        {
            get { return _imageId; }
            set
            {
                // Notices fire only on a real change; a null ImageId means the status has no
                // image.
                if (_imageId != value)
                {
                    _imageId = value;
                    OnPropertyChanged("ImageId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the status.
        /// 
        /// </summary>
        /// <value>The name of the status.</value>
        public string StatusName
        {
            get { return _statusName; }
            set
            {
                if (_statusName != value)
                {
                    _statusName = value;
                    OnPropertyChanged("StatusName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the indicator for creating a version for transactions which have this status.
        /// </summary>
        /// <value>The IsVersionCreated value.</value>
        public bool CreateVersion
        {
            get { return _createVersion; }
            set
            {
                // Raising the notice lets listeners react when versioning is switched for this
                // status.
                if (_createVersion != value)
                {
                    _createVersion = value;
                    OnPropertyChanged("CreateVersion");
                }
            }
        }

        /// <summary>
        /// Gets or sets the indicator if this status prevents changes and changes to its associations.
        /// </summary>
        /// <value>The IsSecure value.</value>
        public bool IsSecure
        {
            get { return _isSecure; }
            set
            {                
                // Notice only on a real change, so re-saving the same lock state does not mark the
                // entity dirty.
                if (_isSecure != value)
                {
                    _isSecure = value;
                    OnPropertyChanged("IsSecure");
                }
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionStatus"/> class.
        /// </summary>
        public TransactionStatus() : this(Guid.NewGuid())
        {
        }


        /// <summary>
        /// Lets a caller supply the id, for example when rebuilding a known status; the
        /// parameterless constructor instead creates a new Guid each time.
        /// </summary>
        public TransactionStatus(Guid id) : base(id) { }

        /// <summary>
        /// Loading constructor: fields are set directly, so no change notices fire while the entity
        /// is built from stored data.
        /// </summary>
        public TransactionStatus(Guid id, string statusName, Guid? imageId, bool createrVersion, SqlBinary timeStamp, bool isSecure) : base(id)
        {
            TimeStamp = timeStamp;
            _statusName = statusName;
            _imageId = imageId;
            _createVersion = createrVersion;
            _isSecure = isSecure;
        }
        #endregion

        /// <summary>
        /// Returns the status name for display in lists; this is null while no name has been set.
        /// </summary>
        public override string ToString()
        {
            return _statusName;
        }
    }
}
