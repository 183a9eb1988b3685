namespace LormeNix.Serialization.Truss
{
    public enum LoadRemovalType
    {
        /// <summary>
        /// Values are stored by number, so keep the order.
        /// </summary>
        REMOVE_MAINTENANCE,
        REMOVE_SNOW,
        /// <summary>
        /// Subtract nothing from design wind load.
        /// </summary>
        REMOVE_NONE
    }
}
