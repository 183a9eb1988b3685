namespace LormeNix.Utilities.Renderer {
    /// <summary>
    /// Used to specify the expected use of a graphics geometry object.
    /// </summary>
    public enum GeometryUsage
    {
        /// <summary>
        /// The primary geometry data sources, i.e. solid models.
        /// </summary>
        Primary = 1,
        /// <summary>
        /// Temporary geometry data sources, i.e. transient compass plane. 
        /// </summary>
        Temporary = 2,
    }

}
