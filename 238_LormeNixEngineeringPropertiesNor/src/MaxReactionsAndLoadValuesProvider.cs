using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Maintains a collection of <see cref="IMaxReactionsAndLoadValues"/>.
    /// </summary>
    [SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.Canada)]
    public class MaxReactionsAndLoadValuesProvider : GenericPropertiesProvider<
        IMaxReactionsAndLoadValues, MaxReactionsAndLoadValues, IMaterial>, IMaxReactionsAndLoadValuesProvider
    {}
}
