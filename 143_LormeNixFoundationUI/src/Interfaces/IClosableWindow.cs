namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Provides common behavior to close an object from within the object.
    /// </summary>
    public interface IClosableWindow
    {
        #region Public Stuff
        /// <summary>
        /// Closes the object.
        /// </summary>
        void Close();
        #endregion
    }
}
