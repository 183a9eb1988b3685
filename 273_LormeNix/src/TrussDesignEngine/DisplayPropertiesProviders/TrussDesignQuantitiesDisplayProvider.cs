namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using LormeNix.DisplayProperties;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Engine support for getting and setting TrussDesignQuantitiesDisplayProperties
    /// </summary>
    public abstract class TrussDesignQuantitiesDisplayProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="TrussDesignQuantitiesDisplayProvider"/>
        /// </summary>
        public override 
            DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get 
            { 
                return DisplayPropertiesIdentifier.TrussDesignQuantitiesProperties; 
            }
        }

        /// <summary>
        /// Gets the additional <see cref="TrussDesignQuantitiesDisplayProperties"/> for a truss using a specific <paramref name="sortHint"/>.
        /// </summary>
        /// <param name="truss">The truss whose <see cref="TrussDesignQuantitiesDisplayProperties"/>.</param>
        /// <param name="categorySortHint">the sort hint for the category.</param>
        /// <param name="sortHint">a sort hint so the propertyGrid knows which are more important</param>
        /// <returns>The <see cref="TrussDesignQuantitiesDisplayProperties"/> for a truss using a specific <paramref name="sortHint"/>.</returns>
        public abstract IDisplayProperties GetAdditionalDisplayProperties(IModeledTrussFrame truss, int categorySortHint, int sortHint);
    }
}
