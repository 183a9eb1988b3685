namespace Daldaren.Utilities.Log
{
    /// <summary>Identifies the type of event being logged.</summary>
    public enum LogEventType
    {
        /// <summary>
        /// Values are implicit, starting from Warnings at 0.
        /// </summary>
        Warnings = 0,
        Errors = 1,
        CommandTimes = 2,
        PropertyChanged = 3,
        // Data logged with a command (part 329 reads its report events).
        LogData = 4,
    }
}
