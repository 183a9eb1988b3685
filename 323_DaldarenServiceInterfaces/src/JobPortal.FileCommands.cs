// Members of the job portal that part 020's file and TalmeRa commands read and set (written from
// their callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobPortal
    {
        /// <summary>
        /// Whether the job is a TalmeRa (BC CONNECT) job handed over for optimization, or whose
        /// optimization was cancelled: it is no longer saved, autosaved or sent to a portal from
        /// here, and it closes without asking.
        /// </summary>
        bool TalmeRaJobReadyForOptimizationOrCancelled { get; }
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// Whether the job is handed over for optimization (or its optimization was cancelled); the
        /// TalmeRa commands clear it when the job is saved as a new upload.
        /// </summary>
        new bool TalmeRaJobReadyForOptimizationOrCancelled { get; set; }

        /// <summary>
        /// Keeps the layout sheets of a print session with the job (its sheets, their plot
        /// settings and the colour and line styles), so the next print session starts from them.
        /// </summary>
        void SavePrintLayoutProperties(Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection layoutSheets);
    }

    public partial interface IJob
    {
        /// <summary>
        /// The engineering job file kept beside the job (its truss integration's engineering job);
        /// empty when it has none. A conversion of the job to another style reopens it with it.
        /// </summary>
        string EngineeringJobFile { get; }
    }
}
