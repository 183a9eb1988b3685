namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    /// <summary>
    /// Base class for engine support of getting and setting display properties
    /// </summary>
    public abstract class DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier of this provider
        /// </summary>
        public abstract DisplayPropertiesIdentifier DisplayPropertiesProviderID { get; }
    }
}
