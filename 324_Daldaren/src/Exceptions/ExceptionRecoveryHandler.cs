using System.Windows.Forms;
using LS = Daldaren.LocalizedStrings.Strings;
using LSId = Daldaren.LocalizedStrings.Strings.ID;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using LormeNix.DisplayProperties.LormeNixRecoverableException;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Security;
using System.IO;

using Exception = System.Exception;
using System.Data.SqlClient;

namespace Daldaren.Exceptions
{
    using Job = Daldaren.ServiceManager.Job;
    /// <summary>
    /// This class handles application crashes by providing alternative actions to quit/crash.
    /// </summary>
    public class ExceptionRecoveryHandler: IExceptionRecoveryHandler
    {
    	#region Static Members
    	private static readonly string reloadJobFormat;
    	private static readonly string relaunchApplicationText;
    	private static readonly bool applicationRelaunchEnabled;
    	private static readonly bool jobReloadEnabled;
    	private static readonly bool isRunningSeals;
    	private static readonly HashSet<Type> defaultForceCloseExceptions;
    	#endregion

    	#region Public Static Members
    	/// <summary>
    	/// Prevents Open Views from being restored
    	/// </summary>
    	public static bool OpenPreviousViews => !SecurityChecker.HideFeaturesUnderConsideration;
    	#endregion

    	#region Instance Members
    	private readonly Daldaren.ServiceManager.Services services;
    	#endregion

    	#region Constructor
    	static ExceptionRecoveryHandler()
    	{
    		var crashProps = LormeNix.DisplayProperties.ProgramSettings.CrashRecoveryProperties;
    		isRunningSeals = ApplicationSettings.IsRunningSeals;
    		
    		// When running Seals, both recovery options are switched off whatever the crash
    		// settings say.
    		jobReloadEnabled = !isRunningSeals && crashProps.AllowJobReload;
    		applicationRelaunchEnabled = !isRunningSeals && crashProps.EnableApplicationRelaunch;

    		reloadJobFormat = LS.Text(LSId.Format_JobReload);
    		relaunchApplicationText = LS.Text(LSId.RelaunchApplication);

    		// Membership is tested by exact type first and then by assignability. Subclasses of
    		// these types, such as FileNotFoundException under IOException, also force a close.
    		defaultForceCloseExceptions = new HashSet<Type>
	    	{
	    		typeof( FatalApplicationException ),
	    		typeof(SqlException),
	    		typeof(InsufficientMemoryException),
	    		typeof(OutOfMemoryException),
	    		typeof(ObjectDisposedException),
	    		typeof(System.IO.IOException),
	    		typeof(AggregateException),
	    		typeof(ThreadStateException),
	    		typeof(ThreadStartException),
	    		typeof(StackOverflowException),
	    	};
    	}
    	
        /// <summary>
        /// Creates an ExceptionRecoveryHandler object.
        /// </summary>
        /// <seealso cref="AppPortal.SetupCrashManagement"/>
    	/// <param name="services"></param>
        internal ExceptionRecoveryHandler( Daldaren.ServiceManager.Services services )
        {
        	this.services = services;
	    }
	    #endregion

	    #region Public Members
	    public ExceptionRecoveryResult GetRecoveryResult(Exception exception, bool isTerminating)
	    {
		    // Only the SQL problem gets its own message box, and it is shown before any recovery
		    // choice is built. The whole inner-exception chain is searched, so a wrapped
		    // SqlException also triggers it.
		    if (!isRunningSeals && ContainsSqlException(exception))
		    {
			    MessageBox.Show(
				    LS.Text(LSId.MsgSqlDatabaseProblem),
				    LS.Text(LSId.TitleSqlException),
				    MessageBoxButtons.OK,
				    MessageBoxIcon.Error);
		    }

		    // The relaunch offer is the baseline result. Reloading the job replaces its button
		    // text and action only when every condition below holds.
		    var result = GetRelaunchRecoveryResult();

		    // A terminating exception, a force-close type anywhere in the chain, or disabled job
		    // reload all leave the relaunch-or-close result unchanged.
		    if (!isTerminating && !IsForceCloseException(exception) && jobReloadEnabled)
		    {
			    if (exception is InvalidObjectStateException stateException)
			    {
				    // Attempt to reload the current job.
				    if (stateException.InvalidObject is Job jobToReload)
				    {
					    result.IRSendButtonText = string.Format(reloadJobFormat, jobToReload.Name);
					    result.ShowIncidentReport = true;
					    result.CloseApplication = false;
					    // The lambda captures the exception, so the job to reload is read from it
					    // only when the user picks this action.
					    result.RecoveryAction = () => ReloadJob(stateException);
				    }
			    }
		    }

		    return result;
	    }

	    public bool IsMyException(Exception exception, bool isTerminating)
	    {
		    return true;
	    }

	    #endregion

	    #region private static Members
	    
	    /// <summary>
	    /// A new result is built from ExceptionRecoveryResult.Default on every call. Callers change
	    /// the returned object, so the Default instance itself is not modified here.
	    /// </summary>
	    public static ExceptionRecoveryResult GetRelaunchRecoveryResult()
	    {
		    var result = ExceptionRecoveryResult.Default;
		    if (applicationRelaunchEnabled)
		    {
			    result.IRSendButtonText = relaunchApplicationText;
			    result.RecoveryAction = () => RelaunchApplication();
		    }

		    return result;
	    }

	    private bool IsForceCloseException(Exception ex)
	    {
		    // A null exception counts as force-close, so no reload is offered when there is
		    // nothing to inspect.
		    if (ex == null)
			    return true;

		    // A state exception is judged by its original exception and by its job, not by its own
		    // type. A null object or a fatal original exception forces a close.
		    if (ex is InvalidObjectStateException stateException)
		    {
			    // FlexibleJobStateManager.Object will be null if the Job passed to the FlexibleJobStateManager constructor is not a root Job.
			    if (stateException.InvalidObject != null
				    && !IsForceCloseException(stateException.OriginalException))
			    {
				    var job = stateException.InvalidObject as IJob;
				    // An invalid object that is not an IJob does not force a close.
				    return job != null && !JobAllowsReload(job);
			    }
			    return true;
		    }

		    var result = false;

		    var exceptionType = ex.GetType();
		    if (defaultForceCloseExceptions.Contains(exceptionType))
		    {
			    result = true;
		    }
		    else
		    {
			    foreach (var forceCloseType in defaultForceCloseExceptions)
			    {
				    if (forceCloseType.IsAssignableFrom(exceptionType))
				    {
					    result = true;
					    break;
				    }
			    }
		    }

		    // The inner chain is checked only when the outer type did not already decide the
		    // result. This recursion ends at the innermost exception.
		    if (!result && ex.InnerException != null)
			    result = IsForceCloseException(ex.InnerException);

		    return result;
	    }

	    private bool JobAllowsReload(IJob job)
	    {
		    var allowsReload = false;

		    // Is this a job with a valid jobPortal?
		    var jobPortal = ((job as JobBase)?.JobPortals)?.OfType<JobPortal>()?.FirstOrDefault();
		    // A job without a JobPortal never allows a reload.
		    if (jobPortal != null)
		    {
			    // Is the Job an actual job that was loaded from file.
			    // Cannot reload libraries or reference jobs.
			    // Cannot reload mulitfamily jobs since other jobs could also be holding data from these 
			    allowsReload = !job.IsMultiFamilyJob &&
			                   !job.LibraryJobState.IsLibraryTrussJob &&
			                   (jobPortal.CurrentInputMode == InputMode.Standard) &&
			                   File.Exists(job.FullPath);
		    }

		    return allowsReload;
	    }
	    
	    
	    /// <summary>
	    /// Reloads the current job
	    /// </summary>
	    /// <param name="exception">The InvalidObjectStateException that contains the job to reload, 
	    /// or, the job for which a member should've been reloaded but was not.
	    /// </param>
	    private void ReloadJob(InvalidObjectStateException exception)
	    {
		    var job = exception.InvalidObject as JobBase;
		    var jobPortal = (job?.JobPortals)?.OfType<JobPortal>()?.FirstOrDefault();

		    // If the job or its portal is missing, nothing happens: no views are closed and no
		    // command step is raised.
		    if (job != null && jobPortal != null)
		    {
			    var jobPath = job?.FullPath;
			    var autoSavePath = GetJobRecoveryPath(job, jobPortal, exception);

			    // Close Job and remember the current bookmarks
			    var viewsToOpen = CloseJob(job, jobPortal, out var closeJobUpdate);
  
			    // Open the new job using the filepath of the job to reload.
			    var openJobUpdates = OpenJob(autoSavePath, job, jobPortal, viewsToOpen);

			    // The opened views are chained after the last close. This closeJobUpdate can be
			    // null when no views were subscribed.
			    var lastCloseUpdate = closeJobUpdate;
			    while (lastCloseUpdate.OtherView != null)
				    lastCloseUpdate = lastCloseUpdate.OtherView;
			    lastCloseUpdate.OtherView = openJobUpdates;

			    var changedViews = new CommandStep
			    {
				    ViewChange = closeJobUpdate
			    };
			    
			    // A single command step carries the close chain followed by the open chain, so the
			    // views are swapped in one update.
			    services.UIServices.AppPortal.RaiseCommandStepComplete(changedViews, null);
		    }
	    }

	    private string GetJobRecoveryPath(JobBase job, JobPortal jobPortal, InvalidObjectStateException stateException)
	    {
		    var autosavePath = job.FullPath;

		    // Prefer the autosave path
		    var autosaveFilePath = services.GetAutoSaveJobPath(job.Name);
		    // The autosave copy is used only if it exists; otherwise the job's own file is
		    // reopened.
		    if (File.Exists(autosaveFilePath))
		    {
			    autosavePath = autosaveFilePath;
		    }

		    return autosavePath;
	    }

	    /// <summary>
	    /// Closes the views related to a job and prevents that job from saving.
	    /// </summary>
	    /// <param name="job">Job whos views will be closed.</param>
	    /// <param name="jobPortal">Job portal to get the bookmarks from</param>
	    /// <param name="closeJobUpdate"> A ViewUpdate for the first view to be closed.</param>
	    /// <returns><see cref="ViewBookmark"/>s for views that will be reopened. </returns>
	    private IList<ViewBookmark> CloseJob(JobBase job, JobPortal jobPortal, out ViewUpdate closeJobUpdate)
	    {
		    // Clearing these flags stops the closing job from saving over its file or prompting
		    // about unsaved changes.
		    jobPortal.SavingIsAllowed = jobPortal.HasUnsavedChanges = jobPortal.HasUnexportedChanges = false;
		    closeJobUpdate = GetActiveViewsToClose(jobPortal, out var bookMarks);
		    return bookMarks;
	    }
	    
	    private ViewUpdate GetActiveViewsToClose(JobPortal jobPortal, out List<ViewBookmark> bookMarks)
	    {
		    void AddBookmark(IViewRouter viewRouter, List<ViewBookmark> bookmarks)
		    {
			    // Only graphical views have bookmarks, so other view types are closed but not
			    // reopened.
			    if (viewRouter.View is IGraphicalView view)
			    {
				    bookmarks.Add(view.Bookmark);
			    }
		    }
		    
		    bookMarks = new List<ViewBookmark>();
		    var firstViewRouter = jobPortal.SubscribedViews?.FirstOrDefault();
		 
		    if (firstViewRouter == null)
			    return null;

		    // The close updates form a linked list through OtherView, in subscription order. The
		    // returned head is null when the portal has no subscribed views.
		    var result = new ViewUpdate(firstViewRouter, ViewUpdate.ActionType.Close, firstViewRouter.ViewType);
		    AddBookmark(firstViewRouter, bookMarks);
		    
		    var viewUpdate = result;
		    foreach (var viewRouter in jobPortal.SubscribedViews.Skip(1))
		    {
			    AddBookmark(viewRouter, bookMarks);
			    viewUpdate = viewUpdate.OtherView = new ViewUpdate(viewRouter, ViewUpdate.ActionType.Close, viewRouter.ViewType);
		    }
		    
		    return result;
	    }

	    /// <summary>
	    /// Opens the given job from the jobRecoveryPath, if that file exists.
	    /// </summary>
	    /// <param name="jobRecoveryPath">The job file path to open.</param>
	    /// <param name="originalJob">The original job that will be replaced.</param>
	    /// <param name="originalPortal">The job portal containing the original job.</param>
	    /// <param name="viewsToOpen">A list of bookmarks that will be opened</param>
	    /// <returns>A view update containing all the newly opened views</returns>
	    private ViewUpdate OpenJob(string jobRecoveryPath, JobBase originalJob, JobPortal originalPortal, IList<ViewBookmark> viewsToOpen)
	    {
		    ViewUpdate openJobView = null;
		    var originalPath = originalJob.FullPath; 
		    
		    // If the recovery file is gone, null is returned and only the close updates take
		    // effect.
		    if (File.Exists(jobRecoveryPath))
		    {
			    // When the recovery path and job paths are the same we need to make sure we
			    // don't respect the lock, this is because the "real" job file will still be open
			    // and therefore the lock still exists.
			    var ignoreLockFile = originalPath.Equals(jobRecoveryPath, StringComparison.InvariantCultureIgnoreCase);
			    
			    var openOptions = new OpenJobOptions
			    {
				    IsLockFileIgnored = ignoreLockFile,
				    StructureId = originalJob.StructureId,
				    ModelID = originalJob.ID,
				    JobStyle = originalJob.JobStyle,
				    UseCacheForJobOpening = false,
			    };

			    //If we are going to be opening the same file, then lets change the temp path in hopes that we can reduce lockfile issues
			    //later on when we reload the pointer back.  Previously this was not an issue since we properly released the
			    //entity manager and that cleared those locks, but the "thin" app needs the entity manager data, so we need to change
			    //the file path to the temp path where it will have a different lockfile so it doesn't have issues with the other
			    //entity manager trying to clear the lockfiles
			    if (ignoreLockFile)
			    {
				    // Example: a job at C:\a.job becomes "tmp-C:\a.job.tmp". The old job's path is
				    // moved off the file being reopened.
				    originalJob.FullPath = "tmp-" + originalPath + ".tmp";
			    }
			    
			    var firstNewViewRouter = services.OpenJob(originalPortal.AppID, jobRecoveryPath, openOptions) as IViewRouterEx;
			    var newJobPortal = firstNewViewRouter?.JobPortal;
			    // If OpenJob returns something other than an IViewRouterEx, the portal is null,
			    // and the call below dereferences it.
			    openJobView = GetViewUpdateFromBookmarks(newJobPortal, firstNewViewRouter, viewsToOpen);
			}

		    return openJobView;
	    }

	    /// <summary>
	    /// Generates a view update from a list of bookmarks.
	    /// </summary>
	    /// <param name="jobPortal">The job portal that contains the job and bookmarked entities.</param>
	    /// <param name="firstViewRouter">The first view to be used it will be updated with the first bookmark.</param>
	    /// <param name="bookmarks">List of bookmarks to generate ViewUpdate object from.</param>
	    /// <returns>The first ViewUpdate, with additional bookmarks being ChangedView of the first update.</returns>
	    private ViewUpdate GetViewUpdateFromBookmarks(IJobPortalEx jobPortal, IViewRouter firstViewRouter, IList<ViewBookmark> bookmarks)
	    {

		    ViewUpdate result;
		    var firstView = bookmarks.FirstOrDefault();
		    // With no bookmarks, or with open views disabled, a single truss structure view is
		    // opened instead.
		    if (firstView == null || !OpenPreviousViews)
		    {
			    //When bookmarks are disabled force TrussStructureView to open.
			    var viewType = ViewType.TrussStructureView;
			    var view = jobPortal.Job.GetDefaultViewEntity(viewType);
			    firstViewRouter.UpdateViewedEntity(view);
			    result = new ViewUpdate(firstViewRouter, ViewUpdate.ActionType.Open, viewType);
			    result.AllowMultiMonitor = false;
		    }
		    else
		    {
			    // If the bookmarked entity is no longer in the reloaded job, the view falls back
			    // to the default entity for that view type.
			    var viewedEntity = EntityEnumerableUtilities.FindChildEntity(jobPortal.Job, firstView.ViewedEntityID, true) ?? jobPortal.Job.GetDefaultViewEntity(firstView.ViewType);

			    firstViewRouter.UpdateViewedEntity(viewedEntity);

			    // Work around for MDL-43789 and MDL-43790, without this the new ViewRouter has "Job" as it's ViewType
			    // This means on re-open it would be assigned as the app's primary view. 
			    firstViewRouter.ViewType = firstView.ViewType;
			    
			    result = new ViewUpdate(firstViewRouter, ViewUpdate.ActionType.Open, firstView.ViewType);
			    result.AllowMultiMonitor = false;

			    //If there are more bookmarks then open the bookmarks as Other Views
			    if (bookmarks.Count > 1)
			    {
				    var previousUpdate = result;
				    foreach (var bookmark in bookmarks.Skip(1))
				    {
					    // A bookmark on the job itself, or with an empty ID, maps to the job.
					    // Bookmarks whose entity is not found are skipped, so fewer views may
					    // reopen.
					    var entity = bookmark.ViewedEntityID == jobPortal.Job.ID || bookmark.ViewedEntityID == Guid.Empty
						    ? jobPortal.Job
						    : EntityEnumerableUtilities.FindChildEntity(jobPortal.Job, bookmark.ViewedEntityID, true);

					    if (entity != null)
					    {
						    var vr = jobPortal.NewViewRouter(entity);
						    vr.ViewType = bookmark.ViewType;
						    vr.UpdateViewedEntity(entity);
						    previousUpdate = previousUpdate.OtherView = new ViewUpdate(vr, ViewUpdate.ActionType.Open, bookmark.ViewType);
						    previousUpdate.AllowMultiMonitor = false;
					    }
				    }

			    }
		    }

		    return result;
	    }

	    private static void RelaunchApplication()
	    {
		    var filename = Process.GetCurrentProcess().MainModule.FileName;
		    var process = Process.Start(new ProcessStartInfo(filename));
		    // Waits for at most 2000 ms for the new instance to become idle, so this process is
		    // not held up indefinitely.
		    process?.WaitForInputIdle(2000);
	    }

	    private static bool ContainsSqlException(Exception ex)
	    {
		    if (ex is SqlException)
		    {
			    return true;
		    }
		    if (ex.InnerException != null)
		    {
			    return ContainsSqlException(ex.InnerException);
		    }
		    return false;
	    }
	    #endregion
    }
}
