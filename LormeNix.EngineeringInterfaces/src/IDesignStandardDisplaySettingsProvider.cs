using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values whose display settings (labels, units, validators) depend on the material
    /// they describe and on the design standard they are shown for; the materials screens ask
    /// for these before the plain <see cref="IDisplaySettingsProvider"/> settings.
    /// </summary>
    public interface IDesignStandardDisplaySettingsProvider : IDisplaySettingsProvider
    {
        IDisplaySettings GetDisplaySettings(IMaterial material, DesignStandard designStandard);
    }
}
