namespace LormeNix.TransferCenter.Integration
{
    /// <summary>
    /// The executing building code region.
    /// </summary>
    public enum BuildingCodeRegion
    {
        /// <summary>
        /// The United States of America
        /// </summary>
        USA = 1,
        /// <summary>
        /// Canada
        /// </summary>
        Canada = 2,
    }
}
