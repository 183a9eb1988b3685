using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

// What the main program asks of the service manager beside its jobs: their start, the program's
// units for its status bar and a job's saved views for its 3D view commands (part 020's Program,
// StatusBar and View3DCommandHandler; written from those callers, no part declares them).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Starts the services the program was given (the counterpart of ShutDown).
        /// </summary>
        void StartUp();

        /// <summary>
        /// The program's units: how lengths and angles are shown and read.
        /// </summary>
        Units Units { get; }

        /// <summary>
        /// The job's saved views (bookmarks); bookmarks added to it are the job's.
        /// </summary>
        BookmarkCollection GetJobBookmarkCollection(IJobPortal jobPortal);

    }
}
