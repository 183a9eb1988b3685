using System;
using System.Collections.Generic;


namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Mappable provider info.
    /// </summary>
    public class TransferTargetInfo
    {
        #region Fields

        /// <summary>
        /// Three valid options:
        /// 1) Organization: DS uses the current organization.
        /// 2) User: DS uses the current user.
        /// 3) System: DS uses the current system.
        /// </summary>
        public static TransferProviderType[] ValidProviderTypes = new TransferProviderType[] { 
            TransferProviderType.System, 
            TransferProviderType.Organization, 
            TransferProviderType.User 
        };

        private TransferProviderType _providerType;
        private Guid? _ownerId;

        #endregion

        #region Constructors

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="providerType">Type of provider or owner.</param>
        /// <param name="ownerId">Actual Id of the DS owner.</param>
        public TransferTargetInfo(TransferProviderType providerType, Guid? ownerId)
        {
            _providerType = providerType;
            _ownerId = ownerId;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Type of DS owner.
        /// </summary>
        public TransferProviderType ProviderType { get { return _providerType; } }

        /// <summary>
        /// See OwnerId property.
        /// </summary>
        public bool HasId { get { return _ownerId.HasValue; } }

        /// <summary>
        /// Actual Id of the DS owner.
        /// </summary>
        public Guid? OwnerId { get { return _ownerId; } }

        #endregion

        #region Overrides

        /// <summary>
        /// Equal when provider types match and the owner ids match, with two missing ids counting
        /// as equal. For example, (User, null) equals (User, null) but not (User, some id).
        /// </summary>
        public override bool Equals(object obj)
        {
            TransferTargetInfo other = obj as TransferTargetInfo;
            if (other != null && other.ProviderType == this.ProviderType)
            {
                Guid? otherOwnerId = other.OwnerId;
                Guid? myOwnerId = this.OwnerId;
                // One instance has an owner id and the other does not.
                if (otherOwnerId.HasValue != myOwnerId.HasValue)
                {
                    return false;
                }
                else if (!otherOwnerId.HasValue)
                {
                    return true;
                }
                else
                {
                    return otherOwnerId.GetValueOrDefault() == myOwnerId.GetValueOrDefault();
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Built from the same provider type and owner id that Equals compares, so equal
            // instances hash alike. A missing id contributes 0.
            return _providerType.GetHashCode() ^ _ownerId.HasValue.GetHashCode() ^ _ownerId.GetHashCode();
        }

        #endregion
    }
}
