using System;
using System.Data.SqlTypes;

namespace LormeNix.Reporting.BusinessEntities.SelectionLists
{
    /// <summary>
    /// Represents a selectable list entity owned by LormeNix. This inherits from the base reporting list entity.
    /// </summary>
    [Serializable]
    public class BaseLormeNixOwnedListEntity : BaseReportingListEntity
    {
        #region Member Variables

        private bool _isUserDefined;
        private bool _isActive;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseLormeNixOwnedListEntity"/> class.
        /// Default state: IsUserDefined = True, IsActive = True 
        /// </summary>
        public BaseLormeNixOwnedListEntity()
        {
            // A new instance starts as user defined and active.
            _isUserDefined = true;
            _isActive = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseLormeNixOwnedListEntity"/> class.
        /// </summary>
        /// <param name="id">Entity Id.</param>
        /// <param name="displayNameKey">Resource key for Entity Display Name.</param>
        /// <param name="description">Entity Description.</param>
        /// <param name="timestamp">Entity time stamp.</param>
        /// <param name="isUserDefined">Entity User Defined Flag.</param>
        /// <param name="isActive">Entity Active Flag.</param>
        public BaseLormeNixOwnedListEntity(Guid id, string displayNameKey, string description, SqlBinary timestamp, bool isUserDefined, bool isActive)
            : base(id, displayNameKey, description, timestamp)
        {
            // Assigned straight to the fields, so construction raises no PropertyChanged.
            _isUserDefined = isUserDefined;
            _isActive = isActive;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is user defined.
        /// </summary>
        /// <value>Whether this instance is user defined.</value>
        public override bool IsUserDefined
        {
            get { return _isUserDefined; }
            set
            {
                // PropertyChanged is raised only when the value actually changes. Assigning the
                // same value is silent.
                if (_isUserDefined != value)
                {
                    _isUserDefined = value;
                    OnPropertyChanged(nameof(IsUserDefined));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether entity is active.
        /// </summary>
        /// <value>Whether this instance is Active.</value>
        /// <summary>
        /// False if the user cannot edit/delete the item.
        /// </summary>
        public bool IsAllowed { get; set; }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged(nameof(IsActive));
                }
            }
        }
        #endregion
    }
}
