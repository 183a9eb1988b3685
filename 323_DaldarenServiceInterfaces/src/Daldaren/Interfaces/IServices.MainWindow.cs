using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

// What the main program asks of the service manager beside its jobs: their start, the program's
// units for its status bar, a job's saved views for its 3D view commands and the open jobs' material
// lists (part 020's Program, StatusBar, View3DCommandHandler and ApplicationFrame; written from
// those callers, no part declares them).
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

        /// <summary>
        /// Has every open job build its material lists anew (the materials' defaults were read
        /// again).
        /// </summary>
        void UpdateJobMaterialLists();

    }
}
