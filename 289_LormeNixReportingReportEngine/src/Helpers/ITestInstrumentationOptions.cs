namespace LormeNix.Reporting.ReportEngine.Helpers
{
    /// <summary>
    /// These options govern what each instrumentation timer record contains. IncludeElapsed sums
    /// can only cover the low-level records that IncludeLowLevel lets through.
    /// </summary>
    public interface ITestInstrumentationOptions
    {
        /// <summary>
        /// If true, each timer record will contain the UTC timestamp of the timer start.
        /// </summary>
        bool IncludeTimeStamp { get; }
        /// <summary>
        /// If true, each timer record will contain the elapsed time in seconds. "High-level" records
        /// may contain an elapsed time which is the sum of the elapsed times of the "low-level" instances
        /// they contain.
        /// </summary>
        bool IncludeElapsed { get; }
        /// <summary>
        /// If true, includes "low-level" records. "Low-level" records are records of timers which are
        /// created during execution of a computation.
        /// </summary>
        bool IncludeLowLevel { get; }
    }
}
