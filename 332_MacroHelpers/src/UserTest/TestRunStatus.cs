namespace MacroHelpers.UserTest
{
    /// <summary>
    /// The different statuses the test run to be in. 
    /// </summary>
    public enum TestRunStatus
    {
        /// <summary>
        /// As long as the tests are still in progress. 
        /// </summary>
        InProgress,

        /// <summary>
        /// After the full macro has been replayed to the end. 
        /// </summary>
        Complete,

        /// <summary>
        /// If the user cancels out of a MessageBox or Cancel the Test Step. 
        /// </summary>
        Canceled,

        /// <summary>
        /// Note: Also purposely made for when the user clicks "Ignore" on the error message. 
        /// Occurs for severe errors, usually from asserts.
        /// </summary>
        Error,

        /// <summary>
        /// The user has chosen to restart the macro. 
        /// </summary>
        Restart
    }
}
