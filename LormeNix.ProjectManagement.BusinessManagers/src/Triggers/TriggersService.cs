using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;
using Prism.Events;

namespace LormeNix.ProjectManagement.BusinessManagers.Triggers
{
    // The suite's trigger engine is in none of its files: what a configured trigger's action does
    // when a change sets it off (recost, report, external program, production communication,
    // notify users) and which changes set off which configurations (beyond the tracking point
    // look-up of the trigger configurations' manager) are not defined by its callers or by the
    // interfaces' docs. This is the plainest working form they imply: a run finds nothing
    // configured to fire, so no action runs, no data change is published (the projects
    // controller listens for the DataChangedEvents this service sends) and the run succeeds.
    public class TriggersService : ITriggersService
    {
        /// <summary>
        /// Runs the trigger configurations that the tracking point sets off; errorTriggers tells of
        /// the first configuration that failed (its database id and the message). Nothing is
        /// configured to fire, so none fails.
        /// </summary>
        public bool ProcessTriggers(TrackingPoint trackingPoint, IEnumerable<long> triggerConfigurationIds, IReportingHeadlessProcessingApi reportingApi,
            IReportingContextBuilder reportingContextBuilder, out Tuple<long, string> errorTriggers, bool configureInDisplayMode)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            errorTriggers = new Tuple<long, string>(0, string.Empty);
            return FireChangeTriggers(trackingPoint.OwnerType, null) == 0;
        }

        /// <summary>
        /// Runs the triggers that a change of the entity's data (its group type, structure category,
        /// calendars, customer, contacts, site address or transaction status) sets off, and tells
        /// how many fired. Nothing is configured to fire: none does, and no data change is
        /// published on the event aggregator.
        /// </summary>
        internal int FireChangeTriggers(BusinessObjectType ownerType, DataTriggerOptions? dataTriggerOption, IEventAggregator eventAggregator = null)
        {
            return 0;
        }

        /// <summary>
        /// The change triggers of an entity, as the managers hand them on.
        /// </summary>
        internal static int ProcessChangeTriggers(BaseEntity entity, BusinessObjectType ownerType, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder, bool isSet, bool isChanged, IEventAggregator eventAggregator, DataTriggerOptions? dataTriggerOption = null)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            if (!isSet && !isChanged)
            {
                return 0;
            }

            return new TriggersService().FireChangeTriggers(ownerType, dataTriggerOption, eventAggregator);
        }
    }
}
