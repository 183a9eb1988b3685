using Daldaren.EntityManager.Assistant;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager.PDFTrace
{
    /// <summary>
    /// The manager of the job's PDF traces, whose commands (this part's five) it runs (written from
    /// the commands' calls; no part holds it).
    /// </summary>
    public class PDFTraceManager : EntityManagerBase
    {
        public PDFTraceManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }

        /// <summary>
        /// The input manager the align command takes its two points from.
        /// </summary>
        internal IUDLRManager UDLRManager { get; set; }
    }
}
