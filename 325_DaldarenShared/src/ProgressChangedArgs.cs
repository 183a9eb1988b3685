namespace Daldaren.Shared
{
    /// <summary>
    /// One progress report of a long-running step (see AsyncStepArgs, ReportProgressArgs).
    /// </summary>
    public class ProgressChangedArgs
    {
    }
}
