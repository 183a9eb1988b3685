namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    using System;
    using System.Collections.Generic;
    using LormeNix.Reporting.BusinessEntities.DataCollation;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Contains event data for telling an interested listener that a command line must be processed
    /// at this point in the report delivery.
    /// </summary>
    public class ProcessingCommandEventArgs : BaseDeliveryEventArgs
    {
        /// <summary>
        /// The backing field for the read-only CommandName property.
        /// </summary>
        private string _commandName;

        /// <summary>
        /// Collection of active data selection items
        /// </summary>
        private IList<DataContextPart> _contextSelection;

        /// <summary>
        /// Collection of original unaltered data selection items
        /// </summary>
        private IList<DataContextPart> _originalContextSelection;

        /// <summary>
        /// Gets the command line to be processed.
        /// </summary>
        public string CommandName
        {
            // Name of the processing command whose command line the listener is to run.
            get { return this._commandName; }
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
        /// Initializes a new instance of the ProcessingCommandEventArgs class.
        /// </summary>
        /// <param name="state">The state of the delivery.</param>
        /// <param name="jobId">The unique id of the current job.</param>
        /// <param name="schemeId">The unique id of the current scheme.</param>
        /// <param name="instruction">The processing command instruction to be processed.</param>
        /// <param name="name">The command line to be processed.</param>
        public ProcessingCommandEventArgs(DeliveryState state, Guid jobId, Guid schemeId, ProcessingCommandInstruction instruction, string name)
            : base(state, jobId, schemeId)
        {
            this._commandName = name;

            // The current and original selections are both filtered through the base helper, so
            // listeners see them the same way.
            _contextSelection = GetSafeContextSelection(instruction.CurrentDataSelection);
            // The instruction must not be null, since both selections are read from it.
            _originalContextSelection = GetSafeContextSelection(instruction.OriginalUserDataSelection);
        }
    }
}
