using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.ProjectManagement.BusinessManagers.Triggers
{
    /// <summary>
    /// Runs the facility's configured triggers for changes of projects, transactions and
    /// structures (the multi family job creation runs them for the jobs it creates).
    /// </summary>
    public interface ITriggersService
    {
        /// <summary>
        /// Runs the trigger configurations (by database id) that the tracking point sets off;
        /// false with the failed configuration's id and message in errorTriggers when one fails.
        /// </summary>
        bool ProcessTriggers(TrackingPoint trackingPoint, IEnumerable<long> triggerConfigurationIds, IReportingHeadlessProcessingApi reportingApi,
            IReportingContextBuilder reportingContextBuilder, out Tuple<long, string> errorTriggers, bool configureInDisplayMode);
    }
}
