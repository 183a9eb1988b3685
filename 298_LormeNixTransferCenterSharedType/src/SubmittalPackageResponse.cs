using System;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Response from the API for <see cref="SubmittalPackageRequest"/>. This indicates the status of the
    /// request and supplies the submittal package data if successful.
    /// </summary>
    [Serializable]
    public sealed class SubmittalPackageResponse : Observable, IDisposable
    {
        #region Private Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SubmittalPackageResponse"/> class.
        /// </summary>
        private SubmittalPackageResponse(SubmittalPackage package, JobInfo jobInformation)
        {
            // Construction goes only through Success or Failure, so a package and a failure job
            // result are never set together.
            _package = package;
            _jobInformation = jobInformation;
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// The submittal package.
        /// </summary>
        private SubmittalPackage _package;

        /// <summary>
        /// The job information.
        /// </summary>
        private readonly JobInfo _jobInformation;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets whether this structure was constructed with a valid <see cref="SubmittalPackage" />.
        /// </summary>
        /// <value><c>true</c> if this instance has a valid  <see cref="SubmittalPackage" />; otherwise, <c>false</c>.</value>
        /// <remarks>An actual SubmittalPackage is only supplied in the case of a successful transfer.</remarks>
        public bool IsValid => _package != null;

        /// <summary>
        /// Gets the <see cref="SubmittalPackage" /> if it is successfully created. This is only valid if <see cref="IsValid" /> is <c>true</c>.
        /// </summary>
        /// <value>The submittal package.</value>
        public SubmittalPackage SubmittalPackage => _package;

        /// <summary>
        /// Gets details on the job in the package. May be <c>null</c>.
        /// </summary>
        /// <value>The job information.</value>
        public JobInfo JobInformation => _jobInformation;

        #endregion

        #region Public Methods
        /// <summary>
        /// Call this method upon successful transfer to supply the <see cref="SubmittalPackage"/> in the response.
        /// </summary>
        /// <param name="package">The submittal package.</param>
        /// <returns>A new successful <see cref="SubmittalPackageResponse"/>.</returns>
        public static SubmittalPackageResponse Success(SubmittalPackage package)
        {
            // A successful response must carry a package, because IsValid is based on the package
            // being non-null.
            if (package == null)
            {
                throw new ArgumentNullException("package");
            }
            // A success response carries no job information.
            return new SubmittalPackageResponse(package, null);
        }

        /// <summary>
        /// Constructs a new <see cref="SubmittalPackageResponse"/> for the case when a submittal is not successful.
        /// An optional <see cref="JobInfo"/> instance may be provided with the results of the transfer.
        /// </summary>
        /// <param name="jobInformation">Holds the results of the transfer.</param>
        public static SubmittalPackageResponse Failure(JobInfo jobInformation = null) => new SubmittalPackageResponse(null, jobInformation);
        #endregion

        #region Implementation of IDisposable
        /// <summary>
        /// Disposing the response disposes the package, which may delete its temp file, so a caller
        /// that keeps the package must not dispose the response.
        /// </summary>
        public void Dispose()
        {
            _package?.Dispose();
            _package = null;
        }
        #endregion
    }
}
