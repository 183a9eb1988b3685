namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    /// <summary>
    /// Display provider for extra plate properties
    /// </summary>
    public abstract class ExtraPlateDisplayProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The ID of this provider.
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            // Each provider subclass returns a fixed identifier, which callers can use to tell
            // providers apart.
            get { return DisplayPropertiesIdentifier.ExtraPlateDisplayProperties; }
        }

        /// <summary>
        /// Gets the display properties of a given plate in a truss.
        /// </summary>
        /// <param name="trussFrame">The truss to analyze.</param>
        /// <param name="plate">The plate in question.</param>
        /// <returns>The display properties.</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetDisplayProperties(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame, 
            Pieces.IPlatedConnection plate);

        /// <summary>
        /// Sets the display properties of a given plate in a truss.
        /// </summary>
        /// <param name="trussFrame">The truss to analyze.</param>
        /// <param name="plate">The plate in question.</param>
        /// <param name="displayProperties">The dp to inject.</param>
        /// <returns>True on success. Else, false.</returns>
        public abstract bool SetDisplayProperties(
            ModeledTruss.IModeledTrussFrame trussFrame, 
            Pieces.IPlatedConnection plate, 
            LormeNix.DisplayProperties.IDisplayProperties displayProperties);
    }
}
