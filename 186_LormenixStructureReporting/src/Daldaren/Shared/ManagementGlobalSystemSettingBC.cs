using System;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace Daldaren.Shared
{
    /// <summary>
    /// The management's global system settings as the structure reports read them (the volume
    /// calculation settings of the cut list, area and member reports): the system settings
    /// business component, which gives the stored settings of the id (validated, a missing record
    /// made with the system unit scheme).
    /// </summary>
    public class ManagementGlobalSystemSettingBC : SystemSettingsBC
    {
        /// <summary>The settings of the id, from any database.</summary>
        public BaseEntity Get(Guid id)
        {
            return Get(id, null);
        }
    }
}
