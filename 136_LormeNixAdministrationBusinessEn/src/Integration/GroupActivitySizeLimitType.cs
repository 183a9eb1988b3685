namespace LormeNix.Administration.BusinessEntities.Integration
{
    /// <summary>
    /// GroupActivityLimitType
    /// </summary>
    public enum GroupActivitySizeLimitType
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// Items
        /// </summary>
        Items,
        /// <summary>
        /// Lumber Pieces
        /// </summary>
        LumberPieces,
        Item,
        Lumber
    }
}
