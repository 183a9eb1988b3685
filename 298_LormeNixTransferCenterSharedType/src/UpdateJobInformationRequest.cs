using System;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Request information for update job information data contract.
    ///   This may be used to ask the API to update job information as part of <see cref="ISpecifyNewSchemeOptions"/>'s methods.
    /// </summary>
    [Serializable]
    public sealed class UpdateJobInformationRequest : Observable
    {
        #region Private Fields

        private Scheme _scheme;
        private SchemeFactors _schemeFactors;
        private JobInfo _jobInfo;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the sending <see cref="Scheme"/> for the Transfer Center.
        /// </summary>
        public Scheme Scheme
        {
            get => _scheme;
            // Plain fields with no notification; null is allowed and stored as it is.
            set => _scheme = value;
        }

        /// <summary>
        /// Gets or sets the <see cref="SchemeFactors"/> for the Transfer Center.
        /// </summary>
        public SchemeFactors SchemeFactors
        {
            get => _schemeFactors;
            set => _schemeFactors = value;
        }

        /// <summary>
        /// Gets or sets <see cref="JobInfo"/> for the Transfer Center.
        /// </summary>
        public JobInfo JobInfo
        {
            get => _jobInfo;
            set => _jobInfo = value;
        }

        #endregion
    }
}
