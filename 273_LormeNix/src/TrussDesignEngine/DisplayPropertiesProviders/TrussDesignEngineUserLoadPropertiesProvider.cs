namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System.Collections.Generic;
    using LormeNix.Defaults;
    using LormeNix.DisplayProperties;

    /// <summary>
    /// Engine support for getting and setting additional user load display properties
    /// </summary>
    public abstract class TrussDesignEngineUserLoadPropertiesProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="TrussDesignEngineUserLoadPropertiesProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get
            {
                return DisplayPropertiesIdentifier.AdditionalUserLoadDisplayProperties;
            }
        }

        /// <summary>
        /// Gets the additional display properties for the given user load type, trussType, and shapeType.
        /// </summary>
        /// <param name="context">the context info</param>
        /// <returns>the additional properties</returns>
        public abstract IDisplayProperties GetAdditionalDisplayProperties(IUserLoadTypeContextInfo context);

        /// <summary>
        /// Creates an AdditionalUserLoadTypeInfo for each of the given <paramref name="supportingEntityBCodes"/>
        /// </summary>
        /// <param name="supportingEntityBCodes">the building codes</param>
        /// <param name="loadDistributionType">the distribution type</param>
        /// <returns>new info's</returns>
        public abstract IEnumerable<LormeNix.ModeledTruss.AdditionalUserLoadTypeInfo> CreateAdditionalLoadTypeInfo(
            IEnumerable<BuildingCode> supportingEntityBCodes,
            LoadDistributionType loadDistributionType);
    }
}
