namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Provides common behavior that a multi quote provider holds.
    /// </summary>
    public interface IMultiQuoteProvider
    {
        #region Public Stuff
        /// <summary>
        /// Determines if it holds multiple quotes.
        /// </summary>
        bool IsMultiQuoteActive { get; }
        #endregion
    }
}
