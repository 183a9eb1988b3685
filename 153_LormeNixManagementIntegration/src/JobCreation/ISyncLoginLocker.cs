namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// Defines an Automatic Login Locker.
    /// </summary>
    public interface ISyncLoginLocker
    {
        #region Public Methods

        /// <summary>
        /// Locks the monitor for the thread, preventing another thread from processing Automatic Login until the lock is released.
        /// </summary>
        /// <returns>True if Login was successful, False otherwise.</returns>
        bool Login();

        #endregion Public Methods
    }
}
