using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The system settings' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ISystemSettingsManagerBC
    {
        /// <summary>
        /// The suite's one system settings record.
        /// </summary>
        SystemSettings Get();
    }
}
