/*
 * Holds a user's login id and display name as observable data-contract strings that never read
 * null: the setters store empty for null, and Init applies that on construction and before
 * deserialization. Equality compares both strings ordinally. The hash is seeded from the login id,
 * which therefore cannot throw on a default instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Holds basic information about a user.
    /// </summary>
    [DataContract]
    public sealed class UserInfo : Observable, IEquatable<UserInfo>
    {
        #region Private Fields
        private string _loginId;
        private string _displayName;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the login Id.
        /// </summary>
        [DataMember]
        public string LoginId
        {
            get => _loginId;
            // ?? gives the same null-to-empty rule as the ternary setters in the other types.
            set => Set(ref _loginId, value ?? string.Empty);
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember]
        public string DisplayName
        {
            get => _displayName;
            set => Set(ref _displayName, value ?? string.Empty);
        }
        #endregion

        #region Overrides of Observable
        protected override void Init()
        {
            base.Init();

            LoginId = null;
            DisplayName = null;
        }
        #endregion

        #region Public Methods

        public override int GetHashCode()
        {
            int hash = LoginId.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, DisplayName);
            return hash;
        }

        public bool Equals(UserInfo other)
            => other != null
               && LoginId == other.LoginId
               && DisplayName == other.DisplayName
            ;

        /// <summary>
        /// Null or any non-UserInfo object becomes null through the as cast, so the typed Equals
        /// returns false.
        /// </summary>
        public override bool Equals(object obj)
            => Equals(obj as UserInfo);
        #endregion
    }
}
