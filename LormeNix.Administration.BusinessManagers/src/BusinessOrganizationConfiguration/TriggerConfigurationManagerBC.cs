using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of trigger configurations. A configuration row holds its name and
    /// kind; what sets it off (tracking points, data, group types, structure categories, transaction
    /// statuses, calendars, audits) and its action stand in tables of their own, which part 083's DAC
    /// reads and writes by the configuration's database id.
    /// </summary>
    public partial class TriggerConfigurationManagerBC : RootEntityManagerBC<TriggerConfiguration, TriggerConfigurationManagerBC>, ITriggerConfigurationManagerBC
    {
        protected override bool Realize(TriggerConfiguration entity)
        {
            return true;
        }

        /// <summary>
        /// Reads the configuration's triggers and its action; a configuration not yet stored has none.
        /// </summary>
        public void RealizeTriggerConfiguration(TriggerConfiguration triggerConfiguration)
        {
            if (!triggerConfiguration.DatabaseId.HasValue)
            {
                return;
            }

            var dac = (TriggerConfigurationDAC)DAC;
            long id = triggerConfiguration.DatabaseId.Value;
            triggerConfiguration.TrackingPointTriggerIds = dac.GetTrackingPointTriggerIdsByConfigureTriggers_Id(id);
            triggerConfiguration.DataTriggerOptions = dac.GetDataTriggerIdsByConfigureTriggers_Id(id);
            triggerConfiguration.GroupTypeTriggerIds = dac.GetGroupTypeTriggerIdsByConfigureTriggers_Id(id);
            triggerConfiguration.StructureCategoryTriggerIds = dac.GetStructureCategoryTriggerIdsByConfigureTriggers_Id(id);
            triggerConfiguration.TransactionStatusTriggerIds = dac.GetTransactionStatusTriggerIdsByConfigureTriggers_Id(id);
            triggerConfiguration.CalendarUnitsTriggerIds = dac.GetCalendarUnitsTriggerIdsByConfigureTriggers_Id(id);
            triggerConfiguration.AuditTriggerIds = dac.GetAuditTriggerIdsByConfigureTriggers_Id(id);

            switch (triggerConfiguration.ActionType)
            {
                case ActionType.Recost:
                    triggerConfiguration.ActionConfiguration = dac.GetRecostActionByConfigureTriggers_Id(id);
                    break;
                case ActionType.Report:
                    triggerConfiguration.ActionConfiguration = dac.GetReportActionByConfigureTriggers_Id(id);
                    break;
                case ActionType.External:
                    triggerConfiguration.ActionConfiguration = dac.GetExternalActionByConfigureTriggers_Id(id);
                    break;
                case ActionType.CommunicateWithProduction:
                    triggerConfiguration.ActionConfiguration = dac.GetProductionCommunicationActionByConfigureTriggers_Id(id);
                    break;
                case ActionType.NotifyUsers:
                    triggerConfiguration.ActionConfiguration = dac.GetNotifyUsersActionByConfigureTriggers_Id(id);
                    break;
            }
        }

        /// <summary>
        /// After the configuration row is saved: writes each trigger list that differs from the
        /// original's (a new configuration's original is empty, so it writes all it holds).
        /// </summary>
        public void TriggerConfigurationPostSave(TriggerConfiguration triggerConfiguration, bool isEdit, TriggerConfiguration original)
        {
            if (!triggerConfiguration.DatabaseId.HasValue)
            {
                return;
            }

            var dac = (TriggerConfigurationDAC)DAC;
            long id = triggerConfiguration.DatabaseId.Value;
            if (Differs(triggerConfiguration.TrackingPointTriggerIds, original.TrackingPointTriggerIds))
            {
                dac.SaveTrackingPointTriggers(id, triggerConfiguration.TrackingPointTriggerIds);
            }

            if (Differs(triggerConfiguration.DataTriggerOptions, original.DataTriggerOptions))
            {
                dac.SaveDataTriggers(id, triggerConfiguration.DataTriggerOptions);
            }

            if (Differs(triggerConfiguration.GroupTypeTriggerIds, original.GroupTypeTriggerIds))
            {
                dac.SaveGroupTypeTriggers(id, triggerConfiguration.GroupTypeTriggerIds);
            }

            if (Differs(triggerConfiguration.StructureCategoryTriggerIds, original.StructureCategoryTriggerIds))
            {
                dac.SaveStructureCategoryTriggers(id, triggerConfiguration.StructureCategoryTriggerIds);
            }

            if (Differs(triggerConfiguration.TransactionStatusTriggerIds, original.TransactionStatusTriggerIds))
            {
                dac.SaveTransactionStatusTriggers(id, triggerConfiguration.TransactionStatusTriggerIds);
            }

            if (Differs(triggerConfiguration.CalendarUnitsTriggerIds, original.CalendarUnitsTriggerIds))
            {
                dac.SaveCalendarUnitsTriggers(id, triggerConfiguration.CalendarUnitsTriggerIds);
            }

            if (Differs(triggerConfiguration.AuditTriggerIds, original.AuditTriggerIds))
            {
                dac.SaveAuditTriggers(id, triggerConfiguration.AuditTriggerIds);
            }
        }

        /// <summary>
        /// The database ids of the configurations that the tracking point sets off.
        /// </summary>
        public IEnumerable<long> GetTriggerConfigurationIdsByTrackingPointId(Guid trackingPointDefinitionId)
        {
            return ((TriggerConfigurationDAC)DAC).GetTriggerConfigurationIdsByTrackingPointId(trackingPointDefinitionId);
        }

        private static bool Differs<T>(IList<T> current, IList<T> original)
        {
            return !(current ?? new List<T>()).SequenceEqual(original ?? new List<T>());
        }
    }
}
