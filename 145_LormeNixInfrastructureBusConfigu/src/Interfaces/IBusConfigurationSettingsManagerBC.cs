using System.Collections.Generic;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces
{
    /// <summary>
    /// Read and write access to the single global bus settings record.
    /// </summary>
    public  interface IBusConfigurationSettingsManagerBC
    {
        BusConfigurationSettings GetSettings();
        /// <summary>
        /// Returns the broken rules from the update; an empty list means the save went through.
        /// </summary>
        IList<BrokenRule> SaveSettings(BusConfigurationSettings settings);
    }
}
