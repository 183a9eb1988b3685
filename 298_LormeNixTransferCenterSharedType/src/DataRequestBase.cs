using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Defines the base data contract for an Transfer Center data request.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class DataRequestBase : DataContractBase
    {
        #region Private Fields
        private string _suiteId;
        #endregion

        /// <summary>
        /// Gets or sets the SuiteId.
        /// Null or empty string indicates the file was opened from the local file system
        /// (and is considered a "File" scheme). Otherwise the scheme is a "Suite" scheme and the SuiteId value should
        /// indicate the ID of the appropriate Suite.
        /// </summary>
        /// <remarks>Will default to <see cref="string.Empty"/> if not set.</remarks>
        [DataMember]
        public string SuiteId
        {
            get => _suiteId;
            // Null is stored as an empty string, so an unset SuiteId and an empty one both mean
            // the File scheme.
            set => Set(ref _suiteId, value == null ? string.Empty : value);
        }

        #region Overrides of DataContractBase
        /// <summary>
        /// Runs before deserializing too, so a request that arrives without SuiteId reads as empty
        /// and not null.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            SuiteId = null;
        }
        #endregion
    }
}
