using System;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Request information for a submittal package data contract.
    ///   This may be used to ask the API to create a submittal package using a grid file or bldr file.
    ///   It may also be used as an argument to <see cref="ISpecifyNewSchemeOptions"/>'s methods.
    /// </summary>
    [Serializable]
    public sealed class SubmittalPackageRequest : Observable
    {
        #region Private Fields

        /// <summary>
        /// These fields use plain setters, so changing them raises no PropertyChanged, and null is
        /// stored as it is.
        /// </summary>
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
            // No SetObject here: assigning a Scheme neither notifies nor replaces null.
            get => _scheme;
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
