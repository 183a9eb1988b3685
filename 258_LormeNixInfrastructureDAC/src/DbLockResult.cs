namespace LormeNix.Infrastructure.DAC
{
    /// <summary>Lock results.</summary>
    public enum DbLockResult
    {
        /// <summary>A non-negative return value indicates a successful lock.
        /// <para>The lock was successfully granted synchronously.</para>
        /// </summary>
        ImmediateSuccess = 0,

        /// <summary>A non-negative return value indicates a successful lock.
        /// <para>The lock was granted successfully after waiting for other incompatible locks to be released.</para>
        /// </summary>
        EventualSuccess = 1,

        /// <summary>A negative return value indicates the result status of the lock attempt.
        /// <para>The lock request timed out.</para>
        /// </summary>
        TimedOut = -1,

        /// <summary>The lock request was canceled.</summary>
        Canceled = -2,

        /// <summary>The lock request was chosen as a deadlock victim.</summary>
        Deadlocked = -3,

        /// <summary>Parameter validation or other call error.</summary>
        ParameterViolation = -999,
    }

    /// <summary>
    /// Extensions related to the <see cref="DbLockResult"/> enum.
    /// </summary>
    public static class DbLockResultExtensions
    {
        /// <summary>Gets a descriptive string for a DbLockResult.</summary>
        public static string GetDescription(this DbLockResult result)
        {
            switch (result)
            {
                case DbLockResult.ImmediateSuccess: return "The lock was successfully granted synchronously.";
                case DbLockResult.EventualSuccess: return "The lock was granted successfully after waiting for other incompatible locks to be released.";
                case DbLockResult.TimedOut: return "The lock request timed out.";
                case DbLockResult.Canceled: return "The lock request was canceled.";
                case DbLockResult.Deadlocked: return "The lock request was chosen as a deadlock victim.";
                // Anything not listed, including ParameterViolation and undefined codes, falls
                // here.
                default: return "Parameter validation or other call error.";
            }
        }
    }
}
