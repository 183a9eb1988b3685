namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    using System;
    using System.Collections.Generic;
    using LormeNix.Reporting.BusinessEntities.DataCollation;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Contains event data for telling an interested listener that a report must be delivered
    /// at this point in the process.
    /// </summary>
    public class ReportDeliveryEventArgs : BaseDeliveryEventArgs
    {
        /// <summary>
        /// The backing field for the read-only OutputReportId property.
        /// </summary>
        private Guid _outputReportId;

        /// <summary>
        /// The backing field for the read-only RuntimeReport property.
        /// </summary>
        private Report _runtimeReport;

        /// <summary>
        /// Collection of active data selection items
        /// </summary>
        private IList<DataContextPart> _contextSelection;

        /// <summary>
        /// Collection of original unaltered data selection items
        /// </summary>
        private IList<DataContextPart> _originalContextSelection;

        /// <summary>
        /// Gets the unique ID of the output report to be delivered.
        /// </summary>
        public Guid OutputReportId
        {
            // Taken from the instruction's RunReportId when the event is built.
            get { return this._outputReportId; }
        }

        /// <summary>
        /// Gets the ReportEngine.Core.Report instance which will have been used to
        /// create the output report which is about to be delivered.
        /// </summary>
        public Report RuntimeReport
        {
            get { return _runtimeReport; }
        }

        /// <summary>
        /// Gets the collection of DataContextPart objects - the current element of
        /// the data defined by order by element grouping.
        /// </summary>
        public IList<DataContextPart> ContextSelection
        {
            get { return _contextSelection; }
        }

        /// <summary>
        /// Gets the collection of DataContextPart objects - the current element of
        /// the data prior to instruction using.
        /// </summary>
        public IList<DataContextPart> OriginalContextSelection
        {
            get { return _originalContextSelection; }
        }

        /// <summary>
        /// Initializes a new instance of the ReportDeliveryEventArgs class.
        /// </summary>
        /// <param name="state">The state of the delivery.</param>
        /// <param name="jobId">The unique id of the current job.</param>
        /// <param name="schemeId">The unique id of the current scheme.</param>
        /// <param name="instruction">The report instruction to be processed.</param>
        /// <param name="runtimeReport">The ReportEngine.Core.Report instance which will have been used to
        /// create the output report which is about to be delivered.</param>
        public ReportDeliveryEventArgs(DeliveryState state, Guid jobId, Guid schemeId, ReportInstruction instruction, Report runtimeReport)
            : base(state, jobId, schemeId)
        {
            // The instruction must not be null; the report id and both selections are copied from
            // it here, so later changes to the instruction's id are not seen.
            this._outputReportId = instruction.RunReportId;
            // The runtime report is stored as given and may be null if the caller passes none.
            this._runtimeReport = runtimeReport;

            _contextSelection = GetSafeContextSelection(instruction.CurrentDataSelection);
            _originalContextSelection = GetSafeContextSelection(instruction.OriginalUserDataSelection);

        }
    }
}
