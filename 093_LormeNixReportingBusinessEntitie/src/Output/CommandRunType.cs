namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Specifies the operation mode for the command.
    /// </summary>
    public enum CommandRunType
    {
        /// <summary>
        /// Uses the underlying win32 API call ( see ShellExecuteEx, which means that executables are actually processed within 
        /// cmd/command shell, meaning that funny things can happen.
        /// </summary>
        RunAndReturn,

        /// <summary>
        /// Creates a shell process, and then waits for the process to return end of input idle (cpu usage = very low).
        /// </summary>
        RunAndWaitForIdle,

        /// <summary>
        /// Creates a shell process, and then waits for the process to return end of input idle (cpu usage = very low), and then invokes shutdown command.
        /// </summary>
        RunAndCloseWhenIdle,

        /// <summary>
        /// Creates a shell process, and then waits for the process to close before considering the operation completed.
        /// </summary>
        RunAndWaitForClose,

        /// <summary>
        /// Uses Adobe PDF Reader to open a pdf stream, issue an internal print command, and then close the application
        /// </summary>
        PrintPdfStream,
        Unassigned,
    }
}
