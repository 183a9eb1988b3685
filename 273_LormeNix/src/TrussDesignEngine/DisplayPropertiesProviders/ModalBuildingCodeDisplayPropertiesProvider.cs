namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using LormeNix.DisplayProperties;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Engine support for getting and setting ModalBuildingCodeDisplayProperties
    /// </summary>
    public abstract class ModalBuildingCodeDisplayPropertiesProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="ModalBuildingCodeDisplayPropertiesProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID 
        { 
            get 
            { 
                return DisplayPropertiesIdentifier.ModalBuildingCodeDisplayProperties; 
            } 
        }

        /// <summary>
        /// Determines if the <paramref name="truss"/> can provide properties.
        /// </summary>
        /// <param name="truss">the truss</param>
        /// <returns>true if the truss has a master truss and it has a master loads BC entity so the modal BC DisplayProperties
        /// will be available</returns>
        public abstract bool CanProvide(IModeledTrussFrame truss);

        /// <summary>
        /// Gets the single modal BC display properties for <paramref name="truss"/>
        /// </summary>
        /// <param name="truss">the truss</param>
        /// <returns>the properties</returns>
        public abstract DisplayPropertiesBase GetDisplayProperties(IModeledTrussFrame truss);

        /// <summary>
        /// Sets the single modal BC display properties for <paramref name="truss"/> from <paramref name="displayProperties"/>
        /// </summary>
        /// <param name="truss">the truss</param>
        /// <param name="displayProperties">the display properties</param>
        /// <returns>true if able to set the properties</returns>
        public abstract bool SetDisplayProperties(IModeledTrussFrame truss, DisplayPropertiesBase displayProperties);
    }
}
