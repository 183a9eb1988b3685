using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;

using LormeNix.Reporting.Helper.Output;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessExceptions.DataCollation;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessLogic.Hosts;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Filtering;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.OutputContext;

namespace LormeNix.Reporting.Helper.HeadlessProcessing
{
	/// <summary>
	/// Background thread worker class that forms a queue of
	/// delivery jobs to be handed to the delivery service.
	/// </summary>
	public class HeadlessProcessingQueue : System.ComponentModel.BackgroundWorker
	{
		#region Variables

		// Singleton instance of the class.
		static HeadlessProcessingQueue _instance;

		// The current processing request
		HeadlessProcessingRequest _currentProcessingRequest;

		// Queue used for keeping track of items to be processed in headless state.
		Queue<HeadlessProcessingRequest> _processingQueue;

		/// <summary>
		/// An int used as a flag (0 or 1) so that Interlocked can change it. It is read under the
		/// _processingQueue lock.
		/// </summary>
		int _isProcessing;
		bool _isExitHandlerRegistered;
		bool _shutdownRequested;
		/// <summary>
		/// Set by ApplicationExit so that the exit handler is not registered again during shutdown.
		/// </summary>
		bool _appExiting;

		// Shuts the delivery service down when no new requests arrive for a while.
		System.Threading.Timer _noRequestsTimeout;

		/// <summary>
		/// A private event, so only this class triggers the move to the next queued request.
		/// </summary>
		private delegate void HeadlessProcessingEventHandler(object sender, HeadlessProcessingEventArgs e);

		/// <summary>
		/// Raised when processing of a request has finished.
		/// </summary>
		private event HeadlessProcessingEventHandler HeadlessProcessingCompleted;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes all the private run-time variables
		/// </summary>
		private HeadlessProcessingQueue()
		{
			_processingQueue = new Queue<HeadlessProcessingRequest>();
			// The timer is created disarmed. It is armed only when the queue drains, and disarmed
			// again by QueueScheme.
			_noRequestsTimeout = new System.Threading.Timer(CleanupDeliveryThread, null, Timeout.Infinite, Timeout.Infinite);
			// This may not succeed here if the call is off the UI thread. It is retried each time
			// processing starts.
			EnsureExitHandlerRegistered();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Property to get the singleton instance of HeadlessProcessingQueue.
		/// </summary>
		public static HeadlessProcessingQueue Instance
		{
			get
			{
				// The lazy creation is not locked. It assumes the first access comes from a single
				// thread.
				if (_instance == null)
				{
					_instance = new HeadlessProcessingQueue();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Indicates the current global processing request.
		/// </summary>
		public HeadlessProcessingRequest CurrentRequest
		{
			get
			{
				return _currentProcessingRequest;
			}

			private set
			{
				// A null value leaves HeadlessProcessingHelper.CurrentRequestId at the previous
				// id.
				if (!ReferenceEquals(_currentProcessingRequest, value))
				{
					// Change the value
					_currentProcessingRequest = value;

					if (_currentProcessingRequest != null)
					{
						HeadlessProcessingHelper.CurrentRequestId = _currentProcessingRequest.RequestId;
					}
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Places the schem in a processing queue and gets processing status.
		/// </summary>
		/// <param name="scheme"></param>
		/// <param name="primaryContext"></param>
		/// <param name="secondaryContext"></param>
		/// <returns></returns>
		public Guid QueueScheme(OutputScheme scheme, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext)
		{
			// Disarming the timer first stops a pending idle shutdown from running while a new
			// request is being queued.
			_noRequestsTimeout.Change(Timeout.Infinite, Timeout.Infinite);
			HeadlessProcessingRequest request = new HeadlessProcessingRequest(scheme.Name, primaryContext, secondaryContext);

			lock (_processingQueue)
			{
				_processingQueue.Enqueue(request);
				// Processing is only kicked off when this is the sole item and nothing is running.
				// Otherwise SchemeProcessingComplete picks it up from the queue.
				if (_processingQueue.Count == 1 && Object.Equals(_isProcessing, 0))
				{
					if (!_appExiting)
					{
						// Register an exit handler for headless processing.
						EnsureExitHandlerRegistered();
					}

					if (!OutputSchemeDeliveryHelper.InProcessDeliveryService.IsProcessingJob)
					{
						StartHeadlessProcessing();
					}
					else
					{
						// We cannot add a new job while the delivery thread is processing a non-headless job.  We therefore
						// wait for a delivery complete event before starting headless processing.
						OutputSchemeDeliveryHelper.InProcessDeliveryService.StatusChanged += ProcessNonHeadlessJobComplete;
					}
				}
			}

			// This is registered with the helper after the lock is released. A worker that starts
			// right away could change status before the helper knows the id, in which case those
			// updates are dropped.
			HeadlessProcessingHelper.AddRequest(request);
			return request.RequestId;
		}

		/// <summary>
		/// Returns the index of the specified processing request.  If the
		/// index is -1, then the request has been processed.
		/// </summary>
		/// <param name="requestId"></param>
		/// <returns></returns>
		public int GetQueueIndex(Guid requestId)
		{
			// A snapshot is taken under the lock, so the search runs without holding it. The
			// result is the position among waiting requests, and the one currently processing is
			// not counted.
			HeadlessProcessingRequest[] requests = null;
			lock (_processingQueue)
			{
				requests = _processingQueue.ToArray();
			}

			if (requests != null)
			{
				for (int i = 0; i < requests.Length; i++)
				{
					if (requests[i].RequestId == requestId)
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Prepares the delivery service for shutdown by requesting an
		/// orderly shutdown after all printing has finished.
		/// </summary>
		public static void Shutdown()
		{
			if (_instance != null)
			{
				_instance.RequestShutdownAndWait();
				// The singleton is cleared, so the next use of Instance builds a new queue.
				_instance = null;
			}
			else
			{
				OutputSchemeDeliveryHelper.InProcessDeliveryService.RequestShutdown();
			}
		}
		/// <summary>
		/// Prepares the delivery service for shutdown by requesting an orderly
		/// shutdown after all printing has finished.  The process then blocks
		/// until that has been completed.
		/// </summary>
		public void RequestShutdownAndWait()
		{
			// This is set before the check, so that SchemeProcessingComplete stops dequeuing
			// further requests.
			_shutdownRequested = true;
			lock (_processingQueue)
			{
				if (Object.Equals(_isProcessing, 0))
				{
					// Nothing is currently being processed, shutdown now.
					OutputSchemeDeliveryHelper.InProcessDeliveryService.RequestShutdown();
					return;
				}
			}

			// Wait for the current job to be completed, and then just return.
			// The app will avoid starting a new job.
			int delayMilliseconds = 50;
			bool processing = true;
			do
			{
				Thread.Sleep(delayMilliseconds);
				delayMilliseconds = 100;
				lock (_processingQueue)
				{
					processing = Object.Equals(_isProcessing, 1);
				}
			}
			while (processing);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// OnDoWork executes on a separate thread other than UI thread and dequeues the delivery
		/// jobs from the jobqueue and delivers the jobs.
		/// </summary>
		/// <param name="e">DoworkEventArgs e</param>
		protected override void OnDoWork(DoWorkEventArgs e)
		{
			// The worker thread does not inherit the UI culture. It is set here so that resource
			// strings match the current culture.
			CultureInfo previousUICulture = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			HeadlessProcessingRequest request = e.Argument as HeadlessProcessingRequest;
			if (request != null)
			{
				try
				{
					ProcessSchemeHeadless(request);
				}
				catch (Exception ex)
				{
					HeadlessProcessingException hpe = ex as HeadlessProcessingException;
					if (hpe == null)
					{
						// Unexpected exceptions are wrapped so that the request always gets a
						// scheme-named failure message.
						hpe = new HeadlessProcessingException(string.Format(ReportingResourceHelper.GetResourceString("HeadlessProcessingHelper_SchemeFailedExceptionFormat"), CurrentRequest.SchemeName), ex);
					}

					e.Result = hpe;
					HandleHeadlessProcessingException(hpe);
				}
			}
			Thread.CurrentThread.CurrentUICulture = previousUICulture;
		}

		void StartHeadlessProcessing()
		{
			// Callers must hold the _processingQueue lock, and the queue must not be empty.
			CurrentRequest = _processingQueue.Dequeue();

			// Register for the JobCompleted event.
			HeadlessProcessingCompleted += new HeadlessProcessingEventHandler(SchemeProcessingComplete);
			OutputSchemeDeliveryHelper.InProcessDeliveryService.StatusChanged += new EventHandler(HandleDeliveryEvent);

			// The flag is raised before the worker starts, so RequestShutdownAndWait will wait for
			// this job.
			Interlocked.Increment(ref _isProcessing);
			// Runs worker thread demon when there are delivery jobs in the queue.
			RunWorkerAsync(CurrentRequest);
		}

		/// <summary>
		/// Processes the scheme
		/// </summary>
		/// <param name="request"></param>
		private void ProcessSchemeHeadless(HeadlessProcessingRequest request)
		{
			// Set the processing state
			HeadlessProcessingHelper.EnableHeadlessProcessing();
			request.ProcessingStatus = HeadlessProcessingStatus.Submitting;

			// Verify the validity of the scheme
			OutputSchemeManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
			OutputScheme outputScheme = manager.GetByName(request.SchemeName);
			if (outputScheme == null)
			{
				// FailSubmission throws for a tracked request, so the null dereference below is
				// never reached in that case.
				HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_NoSchemeError");
			}

			if (!outputScheme.IsAllowed)
			{
				HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_SchemeNotAllowedError");
			}

			// Refresh the scheme and settings to make sure that they're not stale.  This is necessary in the user
			// has changed data within this session.
			SyncHelper.RefreshScheme(outputScheme);

			// Collate the design data
			HeadlessContextSelector contextSelector = new HeadlessContextSelector(outputScheme, request.PrimaryContext, request.SecondaryContext);
			// A failure while gathering requirements throws, and ends up in OnDoWork's handler.
			contextSelector.TryGatherSchemeRequirements();

			// Populate the delivery data with the parameters
			OutputContextHelper.CopyEmailParametersToDeliveryData(contextSelector.Scheme, contextSelector.ParameterContext);

			// Create the data context using the data context builder
			DataContextDefinition primaryContext = DataContextDefinition.BuildDataContext(contextSelector.PrimaryContext, contextSelector.SecondaryContext);

			// Need to set the current collation settings for processing.
			CollationProcessor processor = CollationProcessor.Instance;
			processor.ContextManager = contextSelector.ContextManager;
			CriSettings settings;
			manager.GetBestSchemeSettingValues(contextSelector.Scheme, LoggedInUserHelper.UserId, out settings);
			processor.ProcessCommandSettings = settings;
			// we do not have any RuntimeInputValues here
			processor.RunTimeInputValues = null;

			// Make sure loaded collator settings are up to date with units for HSM collation processing
			if (contextSelector.Scheme.DeliveryDefinition.NeedsUnits)
			{
				FusionIntegrationHelper.EnsureDefaultUnitsAreCurrent();
			}

			//Gather the data needed to collate the deliverable
			ReadOnlyCollection<BaseInstruction> instructions = CollationProcessor.Instance.DoCollationForScheme(contextSelector.Scheme,
				contextSelector.CollationFlow, primaryContext, null, contextSelector.OriginalContext, false, false, null);

			// Deliver the job to the delivery service.
			OutputSchemeDeliveryHelper.InProcessDeliverScheme(new SchemeSubmissionOptions(contextSelector.Scheme, contextSelector.ParameterContext, Guid.Empty, instructions, null, contextSelector.SeatId));
			// Submitted here only means the job was handed over. The final status comes later
			// through HandleDeliveryEvent.
			HeadlessProcessingHelper.SetSubmitCompleted();
		}

		/// <summary>
		/// Handles headless state failures.
		/// </summary>
		/// <param name="ex"></param>
		private void HandleHeadlessProcessingException(HeadlessProcessingException ex)
		{
			ExceptionHelper.Instance.ProcessException(ex);

			HeadlessProcessingHelper.MoveToFailedState(ex.Message);
			HeadlessProcessingHelper.DisableHeadlessProcessing();
			// This raises the completion event on the worker thread, so the queue moves on even
			// though delivery never reported.
			HeadlessProcessingCompleted(this, new HeadlessProcessingEventArgs(CurrentRequest));
		}

		/// <summary>
		/// Registers the exit handler for printing when this class is used in the main app.
		/// </summary>
		void EnsureExitHandlerRegistered()
		{
			if (!_isExitHandlerRegistered)
			{
				Application app = Application.Current;
				// The handler can only be attached on the dispatcher's thread. Other threads leave
				// the flag unset so a later call can try again.
				if (app != null && app.CheckAccess())
				{
					app.Exit += ApplicationExit;
					_isExitHandlerRegistered = true;
				}
				else if (!Environment.UserInteractive ||
					(app == null && Thread.CurrentThread.GetApartmentState() == ApartmentState.MTA))
				{
					// We're not running in a WPF shell... set a flag to say the exit handler doesn't need to be registered.
					_isExitHandlerRegistered = true;
				}
			}
		}

		/// <summary>
		/// Adds a status event handler layer so that we can switch handlers once a non-printing job is complete.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ProcessNonHeadlessJobComplete(object sender, EventArgs e)
		{
			DeliveryStatusChangedEventArgs de = e as DeliveryStatusChangedEventArgs;
			if (de != null)
			{
				// Headless work starts once the non-headless job reaches any terminal delivery
				// status, including the in-process service's NotStarted and Error.
				if (de.DeliveryStatus == DeliveryStatus.Completed || de.DeliveryStatus == DeliveryStatus.NotStarted || de.DeliveryStatus == DeliveryStatus.Failed || de.DeliveryStatus == DeliveryStatus.Error || de.DeliveryStatus == DeliveryStatus.Cancelled)
				{
					// The handler unsubscribes before starting, so that later status events do not
					// start a second run.
					OutputSchemeDeliveryHelper.InProcessDeliveryService.StatusChanged -= ProcessNonHeadlessJobComplete;
					lock (_processingQueue)
					{
						StartHeadlessProcessing();
					}
				}
			}
		}

		/// <summary>
		/// Handles headless queue events, this is called when the delivery service completes its current job
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Event argument</param>
		void SchemeProcessingComplete(object sender, HeadlessProcessingEventArgs e)
		{
			lock (_processingQueue)
			{
				if (_processingQueue.Count != 0)
				{
					CurrentRequest = _processingQueue.Dequeue();
				}
				else
				{
					// The queue is empty, but there may be items queued up in the delivery service queue, so don't exit.
					CurrentRequest = null;
				}
			}

			// After a shutdown request, the rest of the queue is left unprocessed.
			if (CurrentRequest != null && !_shutdownRequested)
			{
				if (!_appExiting)
				{
					EnsureExitHandlerRegistered();
				}

				// RunWorkerAsync throws while IsBusy. The same callback can run on the worker
				// thread, before OnDoWork has returned.
				if (this.IsBusy)
				{
					// The worker is still busy, so start the next request once it has completed.
					RunWorkerCompleted += ProcessRunWorkerCompleted;
				}
				else
				{
					// Start processing the next request on the worker thread.
					RunWorkerAsync(CurrentRequest);
				}
			}
			else
			{
				HeadlessProcessingCompleted -= SchemeProcessingComplete;
				OutputSchemeDeliveryHelper.InProcessDeliveryService.StatusChanged -= HandleDeliveryEvent;

				// The flag is cleared only after the handlers are removed. This is what lets
				// RequestShutdownAndWait return.
				Interlocked.Decrement(ref _isProcessing);

				if (_shutdownRequested)
				{
					OutputSchemeDeliveryHelper.InProcessDeliveryService.RequestShutdown();
				}
				else
				{
					// 10000 ms idle before the delivery service shuts down. A QueueScheme call
					// within that time cancels it.
					_noRequestsTimeout.Change(10000, Timeout.Infinite);
				}
			}
		}

		/// <summary>
		/// Timer callback that shuts down the delivery service when no requests have arrived for 10 seconds.
		/// </summary>
		/// <param name="parameter"></param>
		void CleanupDeliveryThread(object parameter)
		{
			lock (_processingQueue)
			{
				// This is checked again under the lock, because a request may have arrived just as
				// the timer fired.
				if (_processingQueue.Count == 0 && Object.Equals(_isProcessing, 0))
				{
					OutputSchemeDeliveryHelper.InProcessDeliveryService.RequestShutdown();
				}
			}
		}

		/// <summary>
		/// Complete the ProcessSchemeHeadless once the worker completes it work.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ProcessRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// This runs inside RunWorkerCompleted, after the worker has stopped being busy, so the
			// restart is allowed. The handler then removes itself so it runs only once.
			RunWorkerAsync(CurrentRequest);
			RunWorkerCompleted -= ProcessRunWorkerCompleted;
		}

		/// <summary>
		/// Handles the delivery events
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void HandleDeliveryEvent(object sender, EventArgs e)
		{
			DeliveryStatusChangedEventArgs de = e as DeliveryStatusChangedEventArgs;
			if (de != null)
			{
				switch (de.DeliveryStatus)
				{
					// Queued and Canceled do not change request state. A cancelled headless job
					// does not advance the queue.
					case DeliveryStatus.Waiting:
					case DeliveryStatus.Cancelled:
						return;
					case DeliveryStatus.Processing:
						HeadlessProcessingHelper.SetProcessingStarted();
						return;
					// The in-process service ends a job as NotStarted, or as Error when it fails.
					case DeliveryStatus.Completed:
					case DeliveryStatus.NotStarted:
					case DeliveryStatus.Failed:
					case DeliveryStatus.Error:
						HeadlessProcessingHelper.DisableHeadlessProcessing();
						if (de.DeliveryStatus == DeliveryStatus.Completed || de.DeliveryStatus == DeliveryStatus.NotStarted)
						{
							HeadlessProcessingHelper.SetProcessingCompleted();
						}
						else
						{
							HeadlessProcessingHelper.SetProcessingFailed(de.DeliveryJob.ErrorMessage);
						}
						// This moves on to the next request from the delivery service's event
						// thread.
						HeadlessProcessingCompleted(this, new HeadlessProcessingEventArgs(_currentProcessingRequest));
						break;
				}
			}
			else
			{
				PostProcessEventArgs pe = e as PostProcessEventArgs;
				if (pe != null)
				{
					string errorMessage;
					// Post-processing problems only add a warning. They never fail the request.
					if (OutputSchemeDeliveryHelper.TryResolvePostProcessCommand(pe.CommandInfo, out String processCommand, out errorMessage))
					{
						processCommand = Path.GetFileNameWithoutExtension(processCommand);
						string resourceString = ReportingResourceHelper.GetResourceString("MessageBox_Error_CannotOpenProcessedFile");
						errorMessage = string.Format(CultureInfo.CurrentCulture, resourceString, processCommand, pe.CommandInfo.OutputFileToProcess);
					}
					else
					{
						errorMessage = ReportingResourceHelper.GetResourceString("MessageBox_Error_CannotResolvePostProcessingCommand");
					}

					HeadlessProcessingHelper.AddProcessingWarning(errorMessage);
				}
			}
		}

		/// <summary>
		/// Called on shutdown of the main app, that is: when the app exit event is raised.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ApplicationExit(object sender, ExitEventArgs e)
		{
			_appExiting = true;
			// This blocks the exit until the current job finishes.
			RequestShutdownAndWait();
		}

		#endregion

		/// <summary>
		/// Args passed to the JobCompleted event 
		/// </summary>
		private class HeadlessProcessingEventArgs : EventArgs
		{
			HeadlessProcessingRequest _request;

			public HeadlessProcessingEventArgs(HeadlessProcessingRequest request)
			{
				_request = request;
			}

			#region Properties

			/// <summary>
			/// The request that has been processed
			/// </summary>
			public HeadlessProcessingRequest Request
			{
				get { return _request; }
			}

			#endregion
		}
	}
}
