using System;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Defines the data contract for an Transfer Center user info request.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UserInfoRequest : DataContractBase
    {
        /// <summary>
        /// Gets or sets the search query.
        /// </summary>
        /// <remarks>Will default to a new <see cref="JobSearchQuery"/> if not set.</remarks>
        [DataMember]
        public JobSearchQuery Query
        {
            get => _query;
            // Null is replaced by a new JobSearchQuery, so Query is never null.
            set => SetObject(ref _query, value ?? new JobSearchQuery());
        }

        #region Overrides of DataContractBase

        protected override void Init()
        {
            base.Init();

            Query = null;
        }

        #endregion

        #region Private impl
        /// <summary>
        /// Init runs in the base constructor, before field initializers could matter, so this field
        /// has no initializer of its own.
        /// </summary>
        private JobSearchQuery _query;
        #endregion
    }
}
