using System;
using LormeNix.Integration.Utilities;
using LormeNix.TrussBase;

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// The job's manager of designed trusses, as the importers and the program find it among the
    /// job's managers (parts 020, 295, 332; the program's TrussDesignManager, part 324).
    /// </summary>
    public partial interface ITrussDesignManager
    {
        /// <summary>
        /// The truss library's truss the job edits.
        /// </summary>
        Guid TrussLibraryGuid { get; set; }

        /// <summary>
        /// Shows the library's truss in the view; false when it can't.
        /// </summary>
        bool LoadTrussFromITruss(IViewRouterEx view, TLPersist truss);

        /// <summary>
        /// Adds the unpacked trusses to the job's model.
        /// </summary>
        void LoadTrussesIntoModel(ITrussList trusses);

        /// <summary>
        /// The truss files (.tre) the manager's import command reads next (part 332's macro step).
        /// </summary>
        void SetTreFileNames(string[] fileNames);

        /// <summary>
        /// Forgets the truss files set, so a later import asks for them.
        /// </summary>
        void ClearTreFileNames();
    }
}
