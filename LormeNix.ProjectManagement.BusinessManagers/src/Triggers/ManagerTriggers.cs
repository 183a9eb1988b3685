using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Triggers;
using LormeNix.Reporting.UI.SelectionAPI;
using Prism.Events;

// The managers' trigger runs that the projects controller (part 182) starts after a save: each
// hands its change to the trigger engine (TriggersService), whose plainest form fires nothing.

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    public partial interface IGroupManagerBC
    {
        void ProcessGroupTypeTriggers(BaseEntity entity, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool groupTypeSet, bool groupTypeChanged, IEventAggregator eventAggregator);
    }

    public partial class GroupManagerBC
    {
        /// <summary>
        /// Runs the triggers that setting or changing the group's type sets off.
        /// </summary>
        public void ProcessGroupTypeTriggers(BaseEntity entity, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool groupTypeSet, bool groupTypeChanged, IEventAggregator eventAggregator)
        {
            TriggersService.ProcessChangeTriggers(entity, TriggerOwnerType.Of(entity), reportingSelectionApi, reportingContextBuilder, groupTypeSet, groupTypeChanged, eventAggregator);
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    public partial interface IStructureManagerBC
    {
        void ProcessStructureCategoryTriggers(BaseEntity entity, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool structureCategorySet, bool structureCategoryChanged, IEventAggregator eventAggregator);
    }

    public partial class StructureManagerBC
    {
        /// <summary>
        /// Runs the triggers that setting or changing the structure's category sets off.
        /// </summary>
        public void ProcessStructureCategoryTriggers(BaseEntity entity, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool structureCategorySet, bool structureCategoryChanged, IEventAggregator eventAggregator)
        {
            TriggersService.ProcessChangeTriggers(entity, TriggerOwnerType.Of(entity), reportingSelectionApi, reportingContextBuilder, structureCategorySet, structureCategoryChanged, eventAggregator);
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    public partial interface ISchedulingUnitManagerBC
    {
        void ProcessCalendarTypeTriggers(BaseEntity entity, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            List<Tuple<Guid, bool, bool>> calendarChanges, IEventAggregator eventAggregator);
    }

    public partial class SchedulingUnitManagerBC
    {
        /// <summary>
        /// Runs the triggers that the entity's calendar changes set off; each change names the
        /// calendar and whether it was set and whether it changed.
        /// </summary>
        public void ProcessCalendarTypeTriggers(BaseEntity entity, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            List<Tuple<Guid, bool, bool>> calendarChanges, IEventAggregator eventAggregator)
        {
            foreach (Tuple<Guid, bool, bool> calendarChange in calendarChanges ?? Enumerable.Empty<Tuple<Guid, bool, bool>>())
            {
                TriggersService.ProcessChangeTriggers(entity, TriggerOwnerType.Of(entity), reportingSelectionApi, reportingContextBuilder, calendarChange.Item2, calendarChange.Item3, eventAggregator);
            }
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    public partial interface IAssignedContactManagerBC
    {
        void ProcessDataTypeTriggers(BaseEntity entity, BusinessObjectType ownerType, string ownerReference, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder, bool dataSet, bool dataChanged, DataTriggerOptions dataTriggerOption, string triggerValue, IEventAggregator eventAggregator);
    }

    public partial class AssignedContactManagerBC
    {
        /// <summary>
        /// Runs the data triggers that setting or changing the owner's customer or contact sets off
        /// (the new customer's or contact's name is the trigger's value).
        /// </summary>
        public void ProcessDataTypeTriggers(BaseEntity entity, BusinessObjectType ownerType, string ownerReference, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder, bool dataSet, bool dataChanged, DataTriggerOptions dataTriggerOption, string triggerValue, IEventAggregator eventAggregator)
        {
            TriggersService.ProcessChangeTriggers(entity, ownerType, reportingSelectionApi, reportingContextBuilder, dataSet, dataChanged, eventAggregator, dataTriggerOption);
        }
    }

    public partial interface IJobSiteInfoManagerBC
    {
        void ProcessDataTypeTriggers(BaseEntity entity, BusinessObjectType ownerType, string ownerReference, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder, bool dataSet, bool dataChanged, DataTriggerOptions dataTriggerOption, string triggerValue, IEventAggregator eventAggregator);
    }

    public partial class JobSiteInfoManagerBC
    {
        /// <summary>
        /// Runs the data triggers that setting or changing the owner's job site address sets off
        /// (the address, "street, city", is the trigger's value).
        /// </summary>
        public void ProcessDataTypeTriggers(BaseEntity entity, BusinessObjectType ownerType, string ownerReference, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder, bool dataSet, bool dataChanged, DataTriggerOptions dataTriggerOption, string triggerValue, IEventAggregator eventAggregator)
        {
            TriggersService.ProcessChangeTriggers(entity, ownerType, reportingSelectionApi, reportingContextBuilder, dataSet, dataChanged, eventAggregator, dataTriggerOption);
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        void ProcessOrderTransactionStatusTriggers(OrderTransaction orderTransaction, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            IEventAggregator eventAggregator);
    }

    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Runs the triggers that the transaction's new status sets off.
        /// </summary>
        public void ProcessOrderTransactionStatusTriggers(OrderTransaction orderTransaction, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            IEventAggregator eventAggregator)
        {
            TriggersService.ProcessChangeTriggers(orderTransaction, BusinessObjectType.OrderTransaction, reportingSelectionApi, reportingContextBuilder, false, true, eventAggregator);
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Triggers
{
    internal static class TriggerOwnerType
    {
        /// <summary>
        /// The business object type of the entity whose change sets triggers off.
        /// </summary>
        public static BusinessObjectType Of(BaseEntity entity)
        {
            var businessObject = entity as IManagementBusinessObject;
            if (businessObject == null)
            {
                throw new ArgumentException("The entity is no management business object.", nameof(entity));
            }

            return businessObject.BusinessObjectType;
        }
    }
}
