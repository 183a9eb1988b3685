using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Defines the data contract for an Transfer Center user info response.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UserInfoResponse : DataResponseBase
    {
        /// <summary>
        /// Gets or sets the list of users.
        /// </summary>
        [DataMember]
        public IEnumerable<UserInfo> Users
        {
            get => _users;
            // Null becomes an empty sequence, so callers can enumerate Users without a null check.
            set => SetObject(ref _users, value ?? Enumerable.Empty<UserInfo>());
        }

        #region Overrides of DataContractBase
        protected override void Init()
        {
            base.Init();

            Users = null;
        }
        #endregion

        #region Private impl
        private IEnumerable<UserInfo> _users;
        #endregion
    }
}
