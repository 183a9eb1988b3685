using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

// The library members part 020's main frame asks of the service manager: a grid action on library
// settings handed to the job managers, and a truss library job written back to its libraries
// (written from their callers; no part declares them).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Hands a grid's action on library settings to the job managers that act on it
        /// (IManagePropertyActions): those of the job opened to edit the settings, else those of
        /// the open jobs; the first manager that takes the action ends it.
        /// </summary>
        void LibraryManagerNotifyManagersOfAction(ObjectAction action, object[] selectedObjects, object parentDisplayProperties);

        /// <summary>
        /// Writes the trusses of a truss library job back into the libraries that hold them; false
        /// when none of the job's trusses stands in a library.
        /// </summary>
        bool SaveJobToTrussLibraries(IJobPortalEx jobPortal);
    }
}
