using System;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Response for Update job information. This indicates the status of the
    /// request and supplies the job information.
    /// </summary>
    [Serializable]
    public sealed class UpdateJobInformationResponse : Observable
    {
        #region Private Fields

        /// <summary>
        /// The job information.
        /// </summary>
        private JobInfo _jobInfo;

        #endregion

        #region Public Properties        

        /// <summary>
        /// Gets or sets the job information.
        /// </summary>
        /// <value>The job information.</value>
        public JobInfo JobInfo
        {
            get => _jobInfo;
            // Raises no PropertyChanged and accepts null.
            set => _jobInfo = value;
        }

        #endregion
    }
}
