using System;

namespace LormeNix.Reporting.BusinessEntities
{
    #region Class BaseLormeNixOwnedEntity
    /// <summary>
    /// Provides mechanisms for preventing LormeNix-installed entities being changed or deleted.
    /// </summary>
    [Serializable]
    public class BaseLormeNixOwnedEntity : CacheableDataMoverEntity
    {
        /// <summary>
        /// True if the entity is allocated by the client, false if the entity is defined by LormeNix
        /// </summary>
        private bool _isUserDefined;

        /// <summary>
        /// True if the entity can be used in the client, false if it is hidden from users
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// False if the user cannot edit/delete the item, e.g. a don't delete Local printer
        /// </summary>
        [NonSerialized]
        private bool _isAllowed;

        #region Properties
        /// <summary>
        /// Client-allocated entities are considered user-defined. (Identified by client-managed ID generation)
        /// </summary>
        public override bool IsUserDefined
        {
            // Backs the override, replacing the base behaviour that always answers true.
            get { return _isUserDefined; }
            set
            {
                // The equality check keeps unchanged assignments from raising change notifications
                // and marking the entity edited.
                if (_isUserDefined != value)
                {
                    _isUserDefined = value; 
                    OnPropertyChanged("IsUserDefined");
                }
            }
        }

        /// <summary>
        /// True if the entity can be used in the client, false if it is hidden from users
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// False if the user cannot edit/delete the item, e.g. a don't delete Local printer
        /// </summary>
        public bool IsAllowed
        {
            get { return _isAllowed; }
            set
            {
                // This flag is not serialized, so after deserialization it holds the default false
                // until set again.
                if (_isAllowed != value)
                {
                    _isAllowed = value;
                    OnPropertyChanged("IsAllowed");
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BaseLormeNixOwnedEntity() : base()
        {
            // New entities start as user-defined, active and editable; LormeNix-defined entities
            // must come through the id constructor.
            _isUserDefined = true;
            _isActive = true;
            _isAllowed = true;
        }

        /// <summary>
        /// Only usable if the id is established before creation time, e.g. from a database.
        /// Allocation time id creation means an uninitialised id is used as a flag for an entity being added to a collection.
        /// </summary>
        /// <param name="id">The client-allocated guid</param>
        /// <param name="isUserDefined">True if the entity is allocated by the client, false if the entity is defined by LormeNix</param>
        /// <param name="isActive">True if the entity can be used in the client, false if it is hidden from users</param>
        public BaseLormeNixOwnedEntity(Guid id, bool isUserDefined, bool isActive) : base(id)
        {
            _isUserDefined = isUserDefined;
            _isActive = isActive;
            // Editability is never taken from the caller, so every loaded entity starts as
            // editable.
            _isAllowed = true;
        }
        #endregion
    }
    #endregion
}
