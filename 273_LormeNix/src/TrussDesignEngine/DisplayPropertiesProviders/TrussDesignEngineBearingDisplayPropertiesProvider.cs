namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using LormeNix.Bearings;
    using LormeNix.DisplayProperties;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.ModeledTruss;
    using LormeNix.ModeledTruss.TrussDesignEngineDisplayProperties;

    /// <summary>
    /// Engine support for getting and setting additional truss design bearing properties
    /// </summary>
    public abstract class TrussDesignEngineBearingDisplayPropertiesProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="TrussDesignEngineBearingDisplayPropertiesProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get
            {
                return DisplayPropertiesIdentifier.AdditionalTrussDesignBearingProperties;
            }
        }

        /// <summary>
        /// Gets the additional truss design properties for the given truss bearing
        /// </summary>
        /// <param name="truss">the truss containing the bearing</param>
        /// <param name="bearing">the bearing</param>
        /// <returns>the display properties</returns>
        public abstract TrussDesignEngineDisplayProperties GetAdditionalDisplayProperties(
            IModeledTrussFrame truss,
            IBearing bearing);

        /// <summary>
        /// Sets the additional truss design properties for the given truss bearing
        /// </summary>
        /// <param name="truss">the truss containing the bearing</param>
        /// <param name="bearing">the bearing</param>
        /// <param name="displayProperties">the propertes to set</param>
        /// <returns>true if succeeded</returns>
        public abstract bool SetAdditionalDisplayProperties(
            IModeledTrussFrame truss,
            IBearing bearing,
            TrussDesignEngineDisplayProperties displayProperties);

        /// <summary>
        /// Gets the bearing material from <paramref name="additionalProps"/>
        /// </summary>
        /// <param name="additionalProps">the additional display properties</param>
        /// <returns>the material</returns>
        public abstract IMaterial GetBearingMaterialFromProps(IDisplayPropertiesBase additionalProps);

        /// <summary>
        /// Sets the material in <paramref name="modeledTruss"/> using the <paramref name="material"/>
        /// </summary>
        /// <param name="modeledTruss">the truss</param>
        /// <param name="material">the material to set</param>
        public abstract void SetBearingMaterialInTruss(IModeledTrussFrame modeledTruss, IMaterial material);
    }
}
