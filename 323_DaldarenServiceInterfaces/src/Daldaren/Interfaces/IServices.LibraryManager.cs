using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

// The library manager's grid as part 020's settings commands ask the service manager for it
// (written from their callers; no part declares it).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Without applyResults, fills the step's modal grid with the settings of the library of the
        /// job's facility (the current organization's without a job); with it, keeps the grid's
        /// settings in that library unless the user cancelled. A suspended dialog (the user went to
        /// a view to pick something) keeps its grid for its return.
        /// </summary>
        void LibraryManagerPropertyGrid(CommandStep step, bool applyResults, IJobPortal jobPortal, bool dialogSuspended = false);

        /// <summary>
        /// Keeps the library manager grid's settings in their library now (its edits survive while
        /// the dialog is suspended or another job becomes active).
        /// </summary>
        void SaveLibraryManagerPropertyGrid(CommandStep step);
    }
}
