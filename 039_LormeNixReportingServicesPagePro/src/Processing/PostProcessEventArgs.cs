namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    using System;
    using LormeNix.Reporting.BusinessEntities.Output;

    /// <summary>
    /// Contains event data for telling an interested listener that a command line must be processed
    /// at this point in the report delivery.
    /// </summary>
    public class PostProcessEventArgs : BaseDeliveryEventArgs
    {
        /// <summary>
        /// The field which is exposed through the CommandInfo property.
        /// </summary>
        private PostProcessCommandInfo _commandInfo;

        /// <summary>
        /// Gets the command line information to be executed.
        /// </summary>
        public PostProcessCommandInfo CommandInfo
        {
            // The command data is passed through as given and is not checked here.
            get { return _commandInfo; }
        }

        /// <summary>
        /// Initializes a new instance of the PostProcessEventArgs class.
        /// </summary>
        /// <param name="state">The state of the delivery.</param>
        /// <param name="jobId">The unique id of the current job.</param>
        /// <param name="schemeId">The unique id of the current scheme.</param>
        /// <param name="commandInfo">The command line information to be processed.</param>
        public PostProcessEventArgs(DeliveryState state, Guid jobId, Guid schemeId, PostProcessCommandInfo commandInfo)
            : base(state, jobId, schemeId)
        {
            // A null command is stored as null.
            this._commandInfo = commandInfo;
        }
    }
}
