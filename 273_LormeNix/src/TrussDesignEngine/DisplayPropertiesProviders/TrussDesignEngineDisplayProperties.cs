/*
 * Declares identifiers that select display property providers and the distribution kinds of a user
 * load. It also defines the context a user load type is shown in: direction, distribution,
 * trapezoid and generic-load flags, and additional load types.
 */
using System.Collections.Generic;
using LormeNix.Loading;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    /// <summary>
    /// GetDisplayProvider of ITrussDesignEngine takes one of these values to pick a provider.
    /// </summary>
    public enum DisplayPropertiesIdentifier
    {
        AdditionalTrussPropertiesSets,
        ExtraPlateDisplayProperties,
        AdditionalTrussDesignBearingProperties,
        StandalonePropertiesSets,
        TrussDetailProperties,
        AdditionalUserLoadDisplayProperties,
        ModalBuildingCodeDisplayProperties,
        DamageRepairDisplayProperties,
        TrussDesignQuantitiesProperties,
        MemberBracingDisplayProperties,
        HingeDetailDisplayProperties,
        JointInfoDisplayProperties,
    }

    public enum LoadDistributionType
    {
        Concentrated,
        LineLoad,
        AreaLoad,
    }

    public interface IUserLoadTypeContextInfo
    {
        LoadApplicationDirection LoadDirection { get; }
        LoadDistributionType LoadDistributionType { get; }
        bool IsTrapezoidalLoad { get; }
        bool AreGenericLoadsShown { get; }
        IEnumerable<IAdditionalLoadType> AdditionalLoadTypes { get; }
    }
}
