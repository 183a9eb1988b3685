using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The trigger configurations' manager, as the admin and projects screens (parts 135, 182) are
    /// handed it.
    /// </summary>
    public interface ITriggerConfigurationManagerBC : IRootEntityManagerBC<TriggerConfiguration>
    {
        void RealizeTriggerConfiguration(TriggerConfiguration triggerConfiguration);

        void TriggerConfigurationPostSave(TriggerConfiguration triggerConfiguration, bool isEdit, TriggerConfiguration original);

        IEnumerable<long> GetTriggerConfigurationIdsByTrackingPointId(Guid trackingPointDefinitionId);
    }
}
