namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System.Collections.Generic;
    using LormeNix.DisplayProperties;
    using LormeNix.ModeledTruss.Details;

    /// <summary>
    /// Gets and sets <see cref="TrussDetailDisplayProperties"/>
    /// </summary>
    public abstract class TrussDetailDisplayProvider : LormeNix.TrussDesignEngine.DisplayPropertiesProviders.DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="TrussDetailDisplayProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID { get { return DisplayPropertiesIdentifier.TrussDetailProperties; } }

        /// <summary>
        /// Gets the display properties.
        /// </summary>
        public abstract IEnumerable<IDisplayProperties> GetDisplayProperties(ITrussDetail detail);

        /// <summary>
        /// Sets the display properties on the truss.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <param name="displayProperties">The truss detail display properties.</param>
        /// <returns>success</returns>
        public abstract bool SetDisplayProperties(
            ITrussDetail truss,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties);
    }
}
