namespace LormeNix.TalmeRa.WebIntegration
{
    /// <summary>
    /// The uploader's life as part 020's main frame drives it: started at the program's start when
    /// the user asked for asynchronous uploads, waited for and cleaned up when the program closes,
    /// and the project page of a recent job opened from its file (written from their callers).
    /// </summary>
    public partial interface IBCCIntegrationService
    {
        /// <summary>
        /// From now on, uploads run one after another in the background, not in the caller.
        /// </summary>
        void StartAsyncUploader();

        /// <summary>
        /// The uploads posted and not yet done.
        /// </summary>
        int PendingUploads { get; }

        /// <summary>
        /// Deletes what the upload root holds (the downloaded and uploaded jobs' local copies).
        /// </summary>
        void CleanTempDirectory();

        /// <summary>
        /// Reads the location and project from the path of a job file kept under the upload root
        /// and opens that project's page on the service; false when the file is of no project.
        /// </summary>
        bool GetProjectIdentifiers(string jobFile);
    }
}
