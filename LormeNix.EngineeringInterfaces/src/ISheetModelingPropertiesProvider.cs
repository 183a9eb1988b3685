using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the modelling values of sheets.
    /// </summary>
    public interface ISheetModelingPropertiesProvider : IEngineeringPropertiesProvider<ISheetModelingProperties, ISheet>
    {
    }
}
