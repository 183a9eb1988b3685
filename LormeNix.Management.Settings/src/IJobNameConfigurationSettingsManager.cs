using System;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// A facility's job and model name configurations, as the projects shells read them when they
    /// name a structure's engineering job.
    /// </summary>
    public interface IJobNameConfigurationSettingsManager
    {
        JobNameConfigurationSettings GetJobNameSettings(Guid facilityId);
    }
}
