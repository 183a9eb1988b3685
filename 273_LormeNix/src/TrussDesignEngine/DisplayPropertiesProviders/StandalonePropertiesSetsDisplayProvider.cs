namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System.Collections.Generic;
    using LormeNix.DisplayProperties;
    using LormeNix.MaterialManagement.BusinessEntities;
    using LormeNix.ModeledTruss;
    using LormeNix.ModeledTruss.DescriptiveTruss;

    /// <summary>
    /// Engine support for getting and setting StandalonePropertiesSetsDisplayProperties
    /// </summary>
    public abstract class StandalonePropertiesSetsDisplayProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="StandalonePropertiesSetsDisplayProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get 
            { 
                return DisplayPropertiesIdentifier.StandalonePropertiesSets; 
            }
        }

        /// <summary>
        /// Gets the StandalonePropertiesSets display properties for the provided <paramref name="truss"/>.
        /// </summary>
        /// <param name="truss">the truss containing the StandalonePropertiesSets display properties</param>
        /// <returns>the properties as part of TrussLumberDefaults</returns>
        public abstract 
            LormeNix.DisplayProperties.IDisplayProperties GetDisplayProperties(
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Sets the standalone properties.
        /// </summary>
        public abstract bool SetDisplayProperties(
            LormeNix.ModeledTruss.IModeledTrussFrame truss,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties,
            LormeNix.MaterialManagement.BusinessEntities.TrussLumberDefaults trussLumberDefaults,
            List<LormeNix.MaterialManagement.BusinessEntities.TrussLumberDefaults> allEntityTypeMaterials,
            LormeNix.ModeledTruss.DescriptiveTruss.ITrussShapeIdentifier selectedShapeIdentifier,
            IEnumerable<ILineParameterVariable> variables);

        /// <summary>
        /// Updates the structural information from the standalone properties.
        /// </summary>
        public abstract bool UpdateStructureInformationForTrussObject(LormeNix.ModeledTruss.IModeledTruss truss);

        /// <summary>
        /// Sets the truss lumber defaults.
        /// </summary>
        public abstract bool SetTrussLumberDefaults(
            ModeledTruss.IModeledTrussFrame truss,
            TrussLumberDefaults trussLumberDefaults);

        /// <summary>
        /// Sets the truss lumber defaults on the provided <paramref name="truss"/> with the <paramref name="trussLumberDefaults"/>;
        /// </summary>
        /// <param name="truss">the truss to set on.</param>
        /// <param name="trussLumberDefaults">the truss lumber defaults to set.</param>
        /// <param name="bResetAllMembers">Reset the engineering properties of all members.</param>
        /// <returns>success</returns>
        public abstract bool SetTrussLumberDefaults(
            LormeNix.ModeledTruss.IModeledTrussFrame truss,
            TrussLumberDefaults trussLumberDefaults,
            bool bResetAllMembers);

        /// <summary>
        /// Determines if the plies are equal on the <paramref name="truss"/> to the value on the 
        /// <paramref name="displayProperties"/>
        /// </summary>
        /// <param name="truss">the truss</param>
        /// <param name="displayProperties">the display properties</param>
        /// <returns>true if the plies are equal</returns>
        public abstract bool PliesAreEqual(
            LormeNix.ModeledTruss.IModeledTrussFrame truss, 
            LormeNix.DisplayProperties.IDisplayProperties displayProperties);
    }
}
