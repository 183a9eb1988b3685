namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>The job's application style (the job file writer heads its primitives with it).</summary>
        LormeNix.Settings.JobApplicationStyle JobStyle { get; }
    }
}
