using LormeNix.DisplayProperties;
using Daldaren.Shared;

// What part 020's main frame asks of the service contracts: a library setting edited in a job of
// its own, a manager's view change for that edit, a job's readiness for autosave, and the
// services' idle work, autosave time and plain close (written from its callers; no part declares
// them).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A library setting that is edited in a job made for it (the main frame opens one when a
    /// grid action asks to edit the setting).
    /// </summary>
    public interface IEditableLibrarySettings
    {
        /// <summary>
        /// The name of the job made to edit the setting.
        /// </summary>
        string JobNameForLibraryEdit { get; }
    }

    public partial interface IManagePropertyActionViewChange
    {
        /// <summary>
        /// The view to open in the job made to edit the selected objects of a library setting for
        /// the grid's action, or null when the manager edits none of them; isLocked tells whether
        /// the manager locked the item for editing (an undo step is then saved).
        /// </summary>
        ViewUpdate GetViewChangeForEdit(IViewRouterEx viewRouter, ObjectAction action, object[] selectedObjects, object parentDisplayProperties, ref bool isLocked);
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// Whether the job changed since its last autosave copy (the main frame sets it when its
        /// views were updated while the program is idle; the services' autosave clears it).
        /// </summary>
        bool AutoSaveReady { get; set; }

        /// <summary>
        /// Whether the job is open to be looked at before it is saved under a name of the site's
        /// (closing it with changes asks for a site-specific Save As).
        /// </summary>
        bool PreviewMode { get; }

        /// <summary>
        /// Whether the job (a truss library's job) changed since its trusses were last written
        /// back to the library.
        /// </summary>
        bool HasUnexportedChanges { get; set; }

        /// <summary>
        /// The view changes that open the job's layout sheets (one for each sheet).
        /// </summary>
        System.Collections.Generic.IEnumerable<ViewUpdate> GetLayoutSheetViews();
    }

    public partial interface IJob
    {
        /// <summary>
        /// Whether the job's contents may be written to its file now (the job tells the user why
        /// not when they may not).
        /// </summary>
        bool IsContentsOkToSave();
    }

    public partial interface IJobPortal
    {
        /// <summary>
        /// A router for a new view of the entity a view shows (the job's own view for the job).
        /// </summary>
        Daldaren.Interfaces.IViewRouter NewViewRouter(object viewedEntity);

        /// <summary>
        /// What makes the job's view routers (the main frame's job views take it).
        /// </summary>
        IViewRouterFactory ViewRouterFactory { get; }

        /// <summary>
        /// Whether the job may be written to its file (false for a job opened only to be looked at).
        /// </summary>
        bool SavingIsAllowed { get; set; }
    }
}

namespace Daldaren.Interfaces
{
    using Daldaren.ServiceInterfaces;

    /// <summary>
    /// Services that keep the library settings' editing job (the main frame hands them its portal
    /// and asks them to save an undo step after a manager locked an item).
    /// </summary>
    public interface IServices_LibraryManager
    {
        void LibraryManagerSetJobPortal(IJobPortalEx jobPortal);

        void LibraryManagerSaveUndoStep();
    }

    public partial interface IAppPortal
    {
        /// <summary>
        /// The active view changed (its type, entity or job): the portal tells the job's managers.
        /// </summary>
        void OnCurrentViewChange(ViewChangedEventArgs args, IViewRouter viewRouter);

        /// <summary>
        /// Whether a command runs in any view.
        /// </summary>
        bool HasCurrentCommand { get; }

        /// <summary>
        /// A view is being made for the router; ProcessNewViewEnd follows once it is made or not.
        /// </summary>
        void ProcessNewViewStart(IViewRouter viewRouter);

        void ProcessNewViewEnd(IViewRouter viewRouter);

        /// <summary>
        /// The command of the int id (its handler's command id, as the ribbon and the views name it)
        /// that the router's view offers; false when there is none.
        /// </summary>
        bool TryGetCommandFromMangledID(int commandID, IViewRouter viewRouter, out Command command);

        /// <summary>
        /// Hands an input directed at no particular view to the running command.
        /// </summary>
        void ProcessInputEvent(ref UserInput input);
    }

    public partial interface IServices
    {
        /// <summary>
        /// The services' work while the program is idle (the autosave of changed jobs when due).
        /// </summary>
        void OnIdleProcessing();

        /// <summary>
        /// The seconds until the next autosave (negative: overdue), or int.MaxValue when none is
        /// pending; isAutosaveImportant tells that an overdue autosave is held up.
        /// </summary>
        int GetAutoSaveTime(out bool isAutosaveImportant);

        /// <summary>
        /// Closes the job file the program of appID has open, with the usual options.
        /// </summary>
        void CloseJob(string appID, string fileName);
    }
}
