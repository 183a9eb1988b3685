namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System.Collections.Generic;
    using LormeNix.DisplayProperties;
    using LormeNix.FabricatedItems;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Engine support for getting and setting MemberBracingDisplayProperties.
    /// </summary>
    public abstract class MemberBracingDisplayProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="MemberBracingDisplayProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get 
            { 
                return DisplayPropertiesIdentifier.MemberBracingDisplayProperties; 
            }
        }

        /// <summary>
        /// Retrieves a merged <see cref="MemberBracingDisplayProperties"/> containing the properties
        /// for all of the members in the <paramref name="members"/> list.
        /// </summary>
        /// <param name="modeledTrussFrame">The truss the members reside on</param>
        /// <param name="members">The list of members to merge display properties from</param>
        /// <returns>A merged <see cref="MemberBracingDisplayProperties"/>.</returns>
        public abstract IDisplayProperties GetMergedDisplayProperties(
            IModeledTrussFrame modeledTrussFrame, 
            List<ITrussMember> members);
    }
}
