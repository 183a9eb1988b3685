namespace Daldaren.UI
{
    /// <summary>
    /// The ids of the program's own commands the main window starts itself (ApplicationFrame, when
    /// another program or the command line asks it to open, make or close a job): each is the
    /// file command handler's command of that job.
    /// </summary>
    internal static class CommandIdentifier
    {
        /// <summary>
        /// Makes the job FileCommandHandler.SetNewJobProperties named.
        /// </summary>
        public const int JobNew = (int)LocalCommands.NewJobUICommand;

        /// <summary>
        /// Opens the job FileCommandHandler.remoteJobName names.
        /// </summary>
        public const int JobOpen = (int)LocalCommands.OpenJobUICommand;

        /// <summary>
        /// Closes the active view (the main window has made the job's view active).
        /// </summary>
        public const int Close = (int)LocalCommands.CloseView;

        /// <summary>
        /// Draws the active view again (RedrawViewCommandHandler).
        /// </summary>
        public const int RedrawView = (int)LocalCommands.RedrawView;
    }
}
