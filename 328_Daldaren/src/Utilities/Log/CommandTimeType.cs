using System;

namespace Daldaren.Utilities.Log
{
    /// <summary>Flags design-time command execution timing notifications.</summary>
    public enum CommandTimeType
    {
        /// <summary>
        /// Gaps separate groups: 0 to 6 session events, 50 earlier sessions, 100 and up operations;
        /// keep new values within their group.
        /// </summary>
        JobOpened = 0,
        JobCreated = 1,
        JobSaved = 2,
        CommandStarted = 3,
        CommandCompleted = 4,
        ViewGainedFocus = 5,
        ViewLostFocus = 6,
        /// <summary>A command issued during a session prior to the current session.</summary>
        PreviousSessionCommand = 50,
        Operation_Reset = 100,
        Operation_Stop = 101,
        Operation_Resume = 102,
        Operation_Analyze = 103,
        // A report made from the job (part 329 looks for it in the job log).
        CreateReport = 104
    }
}
