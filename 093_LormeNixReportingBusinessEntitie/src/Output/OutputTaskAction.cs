namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Specifies the additional action to be undertaken when delivery is complete.
    /// </summary>
    public enum OutputTaskAction
    {
        /// <summary>
        /// No additional action
        /// </summary>
        Unknown,

        /// <summary>
        /// Open the file in a viewer
        /// </summary>
        OpenInViewer,

        /// <summary>
        /// Return the report to the processing queue
        /// </summary>
        SendToProcessingQueue,

        /// <summary>
        /// Prompt the user for the deferred options
        /// </summary>
        PromptUser,

        /// <summary>
        /// Print the output (the action a new task starts with)
        /// </summary>
        Print
    }
}
