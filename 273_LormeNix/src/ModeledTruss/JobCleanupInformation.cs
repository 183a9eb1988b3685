using System;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// Holds the information needed to clean up a job.
    /// </summary>
    public struct JobCleanupInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobCleanupInformation"/> struct.
        /// </summary>
        /// <param name="facilityID">The facility identifier</param>
        /// <param name="folder">The job folder</param>
        /// <param name="isLibraryJob">True if the job is a library job</param>
        /// <param name="managementStructureId">The management structure identifier, if any</param>
        public JobCleanupInformation(Guid facilityID, string folder, bool isLibraryJob, Guid? managementStructureId)
        {
            // This is a struct, so a copy carries all four values and a default instance has an
            // empty Guid, a null folder, false and no structure id.
            _facilityID = facilityID;
            _folder = folder;
            _isLibraryJob = isLibraryJob;
            // Null means the job has no management structure.
            _managementStructureId = managementStructureId;
        }

        /// <summary>
        /// Gets the facility identifier
        /// </summary>
        public Guid FacilityID
        {
            get { return _facilityID; }
        }

        /// <summary>
        /// Gets the job folder
        /// </summary>
        public string Folder
        {
            get { return _folder; }
        }

        /// <summary>
        /// Gets a value indicating whether the job is a library job
        /// </summary>
        public bool IsLibraryJob
        {
            get { return _isLibraryJob; }
        }

        /// <summary>
        /// Gets the management structure identifier
        /// </summary>
        public Guid? ManagementStructureId
        {
            get { return _managementStructureId; }
        }

        #region Fields
        private Guid _facilityID;
        private string _folder;
        private bool _isLibraryJob;
        private Guid? _managementStructureId;
        #endregion
    }
}
