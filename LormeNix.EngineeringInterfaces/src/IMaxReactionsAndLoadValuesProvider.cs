using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the maximum loading and reactions of materials.
    /// </summary>
    public interface IMaxReactionsAndLoadValuesProvider : IEngineeringPropertiesProvider<IMaxReactionsAndLoadValues, IMaterial>
    {
    }
}
