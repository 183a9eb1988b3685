namespace LormeNix.Analogs
{
    /// <summary>
    /// Defines the types of material used for bearings.
    /// </summary>
    public enum BearingMaterialType
    {
        /// <summary>
        /// Material is user-defined.
        /// </summary>
        UserDefined = 0,
        /// <summary>
        /// Material is lumber.
        /// </summary>
        Lumber = 1
    }
}
