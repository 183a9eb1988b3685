namespace LormeNix.Serialization.Truss
{
    public enum RoofExposureCategory
    {
        /// <summary>
        /// Completely Exposed
        /// </summary>
        FullyExposed,

        /// <summary>
        /// Partially Exposed
        /// </summary>
        PartiallyExposed,

        /// <summary>
        /// Sheltered
        /// </summary>
        Sheltered
    }
}
