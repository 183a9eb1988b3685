namespace Daldaren.Utilities
{
    /// <summary>
    /// Enum used to distinguish between ascending and descending sorting.
    /// </summary>
    public enum SortingOrder
    {
        /// <summary>
        /// Ascending is 0, the default.
        /// </summary>
        Ascending,
        Descending
    }
}
