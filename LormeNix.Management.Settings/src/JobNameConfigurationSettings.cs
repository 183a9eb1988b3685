using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// A facility's job name settings: one job name configuration per project category.
    /// </summary>
    [Serializable]
    public class JobNameConfigurationSettings
    {
        public List<JobNameConfiguration> JobNameConfigurations { get; set; } = new List<JobNameConfiguration>();
    }
}
