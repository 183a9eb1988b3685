namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System.Collections.Generic;
    using LormeNix.DisplayProperties;
    using LormeNix.DisplayProperties.Interfaces;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Gets and sets AdditionalTrussPropertiesDisplayProperties.
    /// </summary>
    public abstract class AdditionalTrussPropertySetsDisplayProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="AdditionalTrussPropertySetsDisplayProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID { get { return DisplayPropertiesIdentifier.AdditionalTrussPropertiesSets; } }

        /// <summary>
        /// Gets the display properties.
        /// </summary>
        public abstract IEnumerable<IDisplayProperties> GetDisplayProperties(IModeledTrussFrame truss);

        /// <summary>
        /// Sets the display properties on the truss.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <param name="displayProperties">The truss detail display properties.</param>
        /// <param name="shouldUpdateTruss">whether the Truss should be updated or not  </param>
        /// <returns>success</returns>
        public abstract bool SetDisplayProperties(
            IModeledTrussFrame truss,
            IDisplayProperties displayProperties,
            bool shouldUpdateTruss = true);

        /// <summary>
        /// Sets the job engineering properties.
        /// </summary>
        /// <param name="truss">the truss to set.</param>
        /// <param name="modifiedEngineeringProperties">the modified engineering properties.</param>
        /// <returns>success</returns>
        public virtual bool SetJobEngineeringProperties(
            IModeledTrussFrame truss,
            List<ILinkedJobDisplayProperties> modifiedEngineeringProperties)
        {
            // The default does nothing and reports success, so callers cannot tell an unsupported
            // provider from one that worked.
            return true;
        }
    }
}
