using System;
using System.Collections.Generic;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    public partial class TriggerConfigurationManagerBC
    {
        /// <summary>
        /// No broken rule where no other trigger of the facility has the name; else the one that
        /// says so (part 083's DAC asks the database).
        /// </summary>
        public List<BrokenRule> CheckTriggerConfigurationNameUnique(Guid id, string name, Guid facilityId)
        {
            var brokenRules = new List<BrokenRule>();
            if (!((TriggerConfigurationDAC)DAC).IsTriggerConfigurationNameUnique(id, name, facilityId))
            {
                brokenRules.Add(new BrokenRule("Another trigger of the facility is named " + name + "."));
            }

            return brokenRules;
        }
    }
}
