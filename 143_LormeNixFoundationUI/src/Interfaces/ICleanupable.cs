namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Interface that provides common behavior for cleaning up various objects most likely used for disposing.
    /// </summary>
    public interface ICleanupable
    {
        #region Public Methods & Properties
        /// <summary>
        /// Cleans up the object
        /// </summary>
        void Cleanup();
        #endregion
    }
}
