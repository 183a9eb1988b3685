using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss.DescriptiveTruss
{
    /// <summary>
    /// Roof = 0 and Floor = 1 coincide with DescriptiveBuildType, so a cast between the two keeps
    /// those meanings. Attic (2) has no counterpart there.
    /// </summary>
    public enum ApplicationType
    {
        Roof,
        Floor,
        Attic
    }

    /// <summary>
    /// Roof = 0 is the default.
    /// </summary>
    public enum DescriptiveBuildType
    {
        Roof,
        Floor
    }

    /// <summary>
    /// Detail = 0 is the default creation method; display text comes from each member's resource
    /// key.
    /// </summary>
    public enum DescriptiveCreationMethod
    {
        [ LocDisplayName(IntegrationInterfacesString.GGS_DCMN_DETAIL) ]
        Detail,
        [LocDisplayName(IntegrationInterfacesString.GGS_DCMN_SHAPE)]
        Shape,
        [LocDisplayName(IntegrationInterfacesString.GGS_DCMN_TEMPLATE)]
        Template,
        [LocDisplayName(IntegrationInterfacesString.GGS_DCMN_PROFILE)]
        Profile,
        // The method a truss's profile editor (part 215) reports: drawn freely, with no shapes.
        Advanced,
        // Read by the truss display properties (part 318) under these names.
        CustomBuilt,
    }
}
