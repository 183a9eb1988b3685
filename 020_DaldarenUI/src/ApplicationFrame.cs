/*
 * The main application window, kept as a lazily created singleton, owns a list of peripheral view
 * frames besides itself, tracks which frame is active and routes each view change to the frame
 * whose view type matches. On its first idle pass it runs startup work once. That work connects an
 * application hub for inter-process layout and truss requests, starts a message listener, restores
 * jobs and opens or creates the job named on the command line. Later idle passes drain queued
 * asynchronous external messages whenever the window can take focus. UI settings are read lazily
 * from program settings, peripheral frame states are read when frames are created and written back
 * as frames close, and the whole set is saved when the main window closes.
 */
using MacroRecorder;
using LormeNix.Infrastructure.Integration;
using LormeNix.Settings;
using LormeNix.Structure.Integration;
using LormeNix.UI.Grids;
using Daldaren.Communication;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.Shared;
using Daldaren.Shared.DebugTools;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.UI;
using Daldaren.UI.LocalCommandHandlers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace Daldaren.UI
{
	/// <summary>
	/// Main window of the application.
	/// </summary>
	public sealed class ApplicationFrame : MainFrame
	{
		/// <summary>
		/// Backing field for the singleton, filled on the first read of Instance through the
		/// private constructor. HasInstance tests it without creating the window.
		/// </summary>
		static ApplicationFrame _singleton;
		internal static ApplicationFrame Instance
		{
			get { return _singleton ?? (_singleton = new ApplicationFrame()); }
		}

		internal static bool HasInstance
		{
			get { return _singleton != null; }
		}

		/// <summary>
		/// Static hub shared by the class. InitializeAppHub creates and subscribes it only while it
		/// is still null, so a hub assigned before then is kept and its events are not hooked here.
		/// </summary>
		static IApplicationHub _applicationHub;
		static IApplicationHub ApplicationHub
		{
			get { return _applicationHub; }
			set { _applicationHub = value; }
		}

		/// <summary>
		/// Set by ActivateViewFrame, which also deactivates the previous frame's view and activates
		/// the new one. Writing the public property directly skips those steps.
		/// </summary>
		MainFrame activeViewFrame;

		/// <summary>
		/// Identifies the "active" view frame
		/// </summary>
		public MainFrame ActiveViewFrame
		{
			get { return activeViewFrame; }
			set { activeViewFrame = value; }
		}

		/// <summary>
		/// Secondary frames, with the list created on first use. Frames enter through
		/// PeripheralViewFrame_Add, which hooks their Closed and Activated events, and leave
		/// through PeripheralViewFrame_Remove, which unhooks them.
		/// </summary>
		List<MainFrame> peripheralViewFrames;
		List<MainFrame> PeripheralViewFrames
		{
			get { return peripheralViewFrames ?? (peripheralViewFrames = new List<MainFrame>()); }
		}

		/// <summary>
		/// Identifies all MainFrame instances 
		/// </summary>
		public IEnumerable<MainFrame> AllViewFrames
		{
			// Yields the main frame first, then each peripheral frame. The list is read while the
			// caller iterates, so a loop body that adds or closes peripheral frames changes the
			// list under enumeration.
			get 
			{
				yield return this;
				foreach (MainFrame view in PeripheralViewFrames)
					yield return view;
			}
		}

		/// <summary>
		/// This will prevent the optimization command from running more than once.
		/// </summary>
		/// <seealso cref="ExecuteOneTimeStartupCommands">ExecuteOneTimeStartupCommands method</seealso>		
		bool _oneTimeCommandsDone;
		/// <summary>
		/// Set before any startup work runs, so the startup commands run once for this window even
		/// if a later step throws.
		/// </summary>
		bool OneTimeCommandsDone
		{
			get { return _oneTimeCommandsDone; }
			set { _oneTimeCommandsDone = value; }
		}

		private MessageListener _messageListener;
		/// <summary>
		/// Created on first use. InitializeMessageListener subscribes to it and starts it, and
		/// ProcessQueuedExternalMessage drains it on idle.
		/// </summary>
		private MessageListener MessageListener
		{
			get
			{
				if ( _messageListener == null )
					_messageListener = new MessageListener();

				return _messageListener;
			}
		}

		MessageHandler _messageHandler;
		/// <summary>
		/// Created on first use with callbacks into this window: DisplayJob opens or creates a job,
		/// IsJobOpen tests whether it is open, and SaveOpenModel saves it.
		/// InitializeMessageListener registers it with the default message router.
		/// </summary>
		MessageHandler MessageHandler
		{
			get
			{
				if (_messageHandler == null)
					_messageHandler = new MessageHandler(
						new DisplayModelDelegate(DisplayJob),
						new IsModelOpenDelegate(IsJobOpen),
						new SaveChangesDelegate(SaveOpenModel));

				return _messageHandler;
			}
		}

		/// <summary>
		/// Gets the bom view.
		/// </summary>
		/// <value>The bom view.</value>
		public BomView BomView
		{
			get { return bomView; }
		}

		/// <summary>
		/// Gets the macro recorder view.
		/// </summary>
		/// <value>The macro recorder view.</value>
		public MacroRecorderControlWindow MacroRecorderView
		{
			get { return macroRecorderView; }
		}

		/// <summary>
		/// Both fields stay null unless the licensing checks in InitializeUIControls pass, so
		/// callers of BomView and MacroRecorderView must handle null.
		/// </summary>
		BomView bomView;
		MacroRecorderControlWindow macroRecorderView;

		/// <summary>
		/// Private, so Instance is the way the window is created. Peripheral frames are built here
		/// from saved settings, but they are not shown until OnShown.
		/// </summary>
		private ApplicationFrame()
			: base(null)
		{
			// These load before peripheral view settings are applied.
			CreateDefaultPeripheralViews();
		}

		/// <summary>
		/// Hooks the application portal's command completion events, so Program.AppPortal must
		/// exist by the time this is called. The logging handler is hooked only when one is
		/// present. A second call would subscribe every handler twice.
		/// </summary>
		internal void SubscribeToAppPortal()
		{
			Program.AppPortal.CommandStepComplete += OnCommandStepComplete;
			Program.AppPortal.SingleClickCommandComplete += OnSingleClickCommandComplete;
			Program.AppPortal.UserInputProcessingComplete += OnUserInputProcessingComplete;
			Program.AppPortal.KeyInputProcessingComplete += OnKeyInputProcessingComplete;
			Program.AppPortal.CommandAbortComplete += OnCommandAborted;

			if(this.LoggingCommandHandler != null)
				this.LoggingCommandHandler.SubscribeToAppPortal(Program.AppPortal);
		}

		/// <summary>
		/// Builds one frame for each saved ViewFrameState marked Visible and copies its ribbon and
		/// tab strip options. Hidden entries are skipped but stay in UISettings, so their options
		/// survive until that view type is opened again.
		/// </summary>
		private void CreateDefaultPeripheralViews()
		{
			if (UISettings.PeripheralViewFrames != null)
			{
				for (int index = 0; index < UISettings.PeripheralViewFrames.Length; ++index)
				{
					ViewFrameState frameState = UISettings.PeripheralViewFrames[index];
					if (!frameState.Visible)
						continue;

					ViewFrameParameters viewOptions = new ViewFrameParameters(frameState.ViewType);
                    viewOptions.MinimizeRibbon = frameState.MinimizeRibbon;
                    viewOptions.SearchRibbonVisible = frameState.SearchRibbonVisible;
                    viewOptions.SearchRibbonDropdownVisible = frameState.SearchRibbonDropdownVisible;
                    viewOptions.TabStripDockedBottom = frameState.TabStripDockedBottom;

					MainFrame viewFrame = CreateViewFrame(viewOptions);
					PeripheralViewFrame_Add(viewFrame);
				}
			}
		}

		/// <summary>
		/// Runs after the base controls exist. The BOM view is added when the bill-of-materials
		/// option is licensed or this is the viewer application. The macro recorder view is added
		/// when headless functionality is licensed and the recorder is present. Each view is
		/// registered with the visibility manager before it is added.
		/// </summary>
		protected override void InitializeUIControls()
		{
			base.InitializeUIControls();
			
			// if we are licensed for the bom add it
			if( SecurityChecker.IsOptionSelected( LicenseCategory.BillOfMaterials) || SecurityChecker.IsViewerApplication)
			{
				bomView = new BomView( this );
				VisibilityManager.Register( bomView );
				AddStaticJobView( bomView );
			}

			// if we are licensed for headless functionality add the macro recorder
			if( SecurityChecker.IsLicensedForHeadlessFunctionality && MacroRecorderControlWindow.RecorderPresent)
			{
				macroRecorderView = new MacroRecorderControlWindow( this );
				VisibilityManager.Register( macroRecorderView );
				AddStaticJobView( macroRecorderView );
			}
		}

		/// <summary>
		/// Return the main frame view window's title based on the current job.
		/// </summary>
		protected override string GetViewFrameText(JobInfo jobInfo)
		{
			// The title starts with the application name. The protection status is appended with
			// no separator, and the facility name is added only when a status exists. Example:
			// name "App", status "-X", facility "F" gives "App-X (F)". An empty status gives "App"
			// even when a facility is set.
			string customText = SecurityChecker.FullyQualifiedApplicationName;

			if (jobInfo != null)
			{
				string protectionStatus = jobInfo.ProtectionStatus;

				if (!string.IsNullOrEmpty(protectionStatus))
				{
					customText += protectionStatus;

					string facilityName = jobInfo.JobFacilityName;

					if (!string.IsNullOrEmpty(facilityName))
						customText += " (" + facilityName + ")";
				}
			}

			return customText;
		}

		protected override void ApplicationIdle()
		{
			// Runs on every idle pass. The one-time commands guard themselves, and external
			// messages wait until the window can take focus.
			base.ApplicationIdle();

			ExecuteOneTimeStartupCommands();

			if (CanFocus)
				ProcessQueuedExternalMessage();
		}

		/// <summary>
		/// Copies overlay, property grid, menu, tooltip, ribbon and tab strip state into
		/// UISettings. Advanced properties are stored as the inverse of the grid's Advanced button.
		/// The cast requires PropertiesPaneGrid to be a PropertyGridControl.
		/// </summary>
		private void UpdateUISettings()
		{
			UISettings.Overlays = DrawingView.OverlaySettingCollection;
			UISettings.AdvancedPropertiesEnabled = !((PropertyGridControl)PropertiesPaneGrid).AdvancedButtonChecked;
			UISettings.AlwaysShowFullMenus = CommandUI.AlwaysShowFullMenus;
			UISettings.ShowFullMenusOnHover = CommandUI.ShowFullMenusOnHover;
			UISettings.ShowShortcutKeysInToolTips = CommandInterface.ShowShortcutKeysInToolTips;
			UISettings.ShowToolTips = CommandUI.ShowToolTips;
            UISettings.ExpandedRibbon = CommandUI.RibbonExpanded;
            UISettings.SearchRibbonVisible = CommandUI.SearchRibbonBoxVisible;
            UISettings.SearchRibbonDropdownVisible = CommandUI.SearchRibbonDropdownVisible;
            UISettings.TabStripDockedBottom = CommandUI.TabStrip.Dock == DockStyle.Bottom;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// If a base handler cancels the close, IsClosing is reset so the window keeps working.
			// Otherwise the order matters: UI state and ribbon layout are captured first, then
			// peripheral frames are closed, then UISettings is saved, and the cached program
			// settings are flushed last.
			base.OnClosing(e);
			if (e.Cancel)
				IsClosing = false;
			else
			{
				UpdateUISettings();

                RibbonsLayoutDetailSettings defaultRibbonsLayoutSettings = CommandUI.DefaultRibbonsLayoutSettings;
                // When a default ribbon layout exists, its stream is kept with the saved layout.
                if ( defaultRibbonsLayoutSettings != null)
                    CommandUI.RibbonsLayoutSettings.LormeNixDefaultStream = defaultRibbonsLayoutSettings.Stream;
				Program.Services.SetProgramSetting(CommandUI.RibbonsLayoutSettings);

				if (PeripheralViewFrames.Count > 0)
				{
					// Iterates a copy because PeripheralViewFrame_Remove changes the list. Each
					// frame is recorded as visible and then removed before Close, which unhooks
					// ViewFrame_Closed. Without that, Close would overwrite the frame's state as
					// not visible and it would not reopen at the next start.
					foreach (MainFrame viewFrame in new List<MainFrame>(PeripheralViewFrames))
					{
						UpdatePeripheralViewFrameSettings(viewFrame.ViewFrameOptions, true);
						PeripheralViewFrame_Remove(viewFrame);
						viewFrame.Close();
					}
				}

				WindowCommandHandler.SaveWindowPositions();

                if (ExplorerControl != null)
                    (ExplorerControl as ExplorerControl).UpdateUISettings();

				SaveUISettings(UISettings);

				if (SearchAndView != null)
					SearchAndView.SaveUIViewState();
				
				// Save dialog visibility preferences
				WindowVisibilityManager.SaveDialogVisibilityPreferences();

				// Save the program settings
				Program.Services.SaveCachedProgramSettings();
			}
		}

		protected override void OnShown(EventArgs e)
		{
			// Shows the peripheral frames that the constructor created, once the main window has
			// appeared.
			base.OnShown(e);

			// Delayed loading of the peripheral view frames -this is an attempt to eliminate the flicker
			// that occurred when the frames were loaded upon opening the primary view frame
			if (PeripheralViewFrames.Count > 0)
			{
				foreach (MainFrame viewFrame in PeripheralViewFrames)
					viewFrame.Show();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// Saved window positions are loaded before base.OnLoad raises the Load event.
			WindowCommandHandler.LoadWindowPositions();

			base.OnLoad(e);
		}

		private void ExecuteOneTimeStartupCommands()
		{
			// this method will only be called once to run the optimization
			if (!OneTimeCommandsDone)
			{
				OneTimeCommandsDone = true;

				// The asynchronous uploader starts only when both the active and the async-upload
				// flags are set. The cast requires the integration service to implement that
				// interface.
				if (ProgramSettings.TalmeRaProperties.TalmeRaActive && ProgramSettings.TalmeRaProperties.UseAsyncUpload)
					((LormeNix.TalmeRa.WebIntegration.IBCCIntegrationService)ProgramSettings.TalmeRaProperties.BCCIntegrationService).StartAsyncUploader();

				// before we initialize message listenter
				// single instance app so messages can be received from outside
				InitializeAppHub();
				InitializeMessageListener();
                FileCommandHandler.RestoreJobs();
				// The command-line job decides the path. A name ending in .xml, matched without
				// regard to case, opens the model named inside it if that file exists; otherwise a
				// new job named after the xml is started. An existing job is opened. Any other
				// name creates a standalone file through a matching importer that can create jobs,
				// or creates a plain job when no importer matches. Example: "plan.XML" takes the
				// xml branch.
				string jobToOpen = CommandLineArgs.Instance.GetFullyQualifiedJobName();
				if (string.IsNullOrEmpty(jobToOpen) == false)
				{
					if (jobToOpen.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
					{
						string mdlName;
						if (ExtractModelNameFromXml(jobToOpen, out mdlName) && System.IO.File.Exists(mdlName))
							FileCommandHandler.OpenJob(jobToOpen, mdlName);
						else
						{
							FileCommandHandler.SetNewJobProperties(jobToOpen, null, null, null, null, null);
							DoCommand(CommandIdentifier.JobNew);
						}
					}
					else if (Program.Services.JobExists(jobToOpen))
					{
						// Open job
						FileCommandHandler.OpenJob(jobToOpen, JobApplicationStyle.Standard, null);
					}
					else 
					{
						IStandaloneFileImporter importer = null;
						importer = FileCommandHandler.FindValidFileImporter(jobToOpen);

						if (importer == null)
						{
							CreateJob(jobToOpen, null, null, null);
						}
						else
						{
							if (importer.CanCreateNewJob)
							{
								// -pdfxml is the command line option for opening a Truss on streamline
								// -trusslib is the command line option for opening a Truss on streamline from the TrussLib
								CreateStandaloneFile(jobToOpen, importer);
							}
						}
					}
				}

				// The home screen opens after the command-line job, unless licensing disables the
				// feature.
				if (SecurityChecker.DisableHomePageFeature == false)
					OpenHomeScreenView();
			}
		}

		/// <summary>
		/// Returns the new job's view router, or null when the name is not a truss to open. When
		/// name is the command-line job, the arguments the importer lists are collected from the
		/// command line. When name itself has the truss project extension, it becomes -trussName,
		/// with -trussID added if an ID was given. The job is created as an elevation view, its
		/// views are opened, and the importer then adjusts the view using the collected arguments.
		/// </summary>
		private IViewRouter CreateStandaloneFile(string name, IStandaloneFileImporter importer, string trussID = null, bool isTrussLibJob = false)
		{
			IViewRouter viewRouter = null;
			string argValue = null;
			Dictionary<string, string> commandLineArgsFound = new Dictionary<string, string>();
			if (name == CommandLineArgs.Instance.GetFullyQualifiedJobName())
			{
				foreach (string argName in importer.CommandLineArgs)
				{
					// The lookup uses the lower-cased name, but the dictionary key keeps the
					// importer's spelling. Dictionary.Add throws if the importer lists the same
					// name twice.
					if (CommandLineArgs.Instance.CheckForArgument(argName.ToLower(), out argValue))
					{
						commandLineArgsFound.Add(argName, argValue);
						// Exception is needed.
						// View engineer acepts a filename without the extension so yet it will be Trues, but we created a file with the extension.  Thats why I change it.
						if (Path.GetExtension(argValue) == string.Format("{0}{1}", ".", Strings.Text(Strings.ID.TrussPFProjectFileExtension)))
						{
							name = Path.GetFileName(argValue);
						}
					}
				}
			}
			// Let's see if we are asking to open a truss directly by name without running LormeNix Install
			else if (Path.GetExtension(name) == string.Format("{0}{1}", ".", Strings.Text(Strings.ID.TrussPFProjectFileExtension)))
			{
				commandLineArgsFound.Clear();
				commandLineArgsFound.Add("-trussName", name);
				if (trussID != null)
					commandLineArgsFound.Add("-trussID", trussID);
			}
			else
			{
				return viewRouter; // Not a truss to open
			}

			// Adds -trussLib with an empty value when a caller asks for it or the command line
			// carries it.
			if (isTrussLibJob == true || CommandLineArgs.Instance.CheckForArgument("-trusslib"))
				commandLineArgsFound.Add("-trussLib", "");

			NewJobOptions newJobProps = importer.NewJobOptions;
			newJobProps.FileName = name;
			viewRouter = Program.Services.NewJob(newJobProps);
			viewRouter.ViewType = ViewType.Elevation;

			StatusListener.UpdateStatus("Creating View");
			OpenViewsIntoJob(viewRouter);

			// This is for Truss
			importer.UpdateViewAfterOpen(viewRouter as IViewRouterEx, commandLineArgsFound);

			// Restores the default cursor once the view is set up.
			System.Windows.Forms.Cursor.Current = null;
			return viewRouter;
		}

		/// <summary>
		/// Returns true with the mmdl value of the first MIVELOR element found. Any XmlException,
		/// including one raised here for a missing attribute or element, is shown to the user, and
		/// the method returns false with an empty name. Errors that are not XmlException, such as a
		/// missing file, are not caught.
		/// </summary>
		static bool ExtractModelNameFromXml(string xmlFile, out string mdlName)
		{
			try
			{
				var root = XDocument.Load(xmlFile);
				foreach (XElement topLevel in root.Descendants("MIVELOR"))
				{
					// The version attribute must be present, but its value is not checked.
					if (topLevel.Attribute("version") == null)
						throw new XmlException("version xml attribute not found");

					XAttribute mmdl = topLevel.Attribute("mmdl");
					if (mmdl == null)
						throw new XmlException("mmdl xml attribute not found");

					mdlName = mmdl.Value;
					return true;
				}
				throw new XmlException("MIVELOR xml node not found.");
			}
			catch (XmlException ex)
			{
				MessageBox.Show(ex.Message);
			}
			mdlName = string.Empty;
			return false;
		}

		/// <summary>
		/// Find the MainFrame whose ViewFrameOptions.ViewWindowType matches the childViewType value.
		/// </summary>
		public MainFrame GetViewFrameForChildView(ViewType childViewType)
		{
			// GetParentMainFrame method used to work this way however during AutoReloadFileManager.OnClientViewReloadRequired
			// it was occasionally located the wrong ViewRouterData instance when there were multiple views opened for the same job.

			MainFrame viewFrame = this;
			// Falls back to the main frame. The first peripheral frame whose initial view type
			// flags include the requested type wins. A requested value of zero matches the first
			// peripheral frame, because HasFlag of zero is always true.
			foreach (MainFrame peripheralViewFrame in PeripheralViewFrames)
			{
				if (peripheralViewFrame.ViewFrameOptions.InitialViewType.HasFlag(childViewType))
				{
					viewFrame = peripheralViewFrame;
					break;
				}
			}

			return viewFrame;
		}

		public bool ProcessViewChange(ViewUpdate viewChange, MainFrame initiatingFrame)
		{
			// A view asked for in a new view frame (a 3D view command's) opens in the view frame of
			// its type, else in a view frame made for it: a window of its own.
			if (viewChange.Action == ViewUpdate.ActionType.NewViewFrame && !GetViewFrameForChildView(viewChange.Type).IsPeripheralViewFrame)
			{
				// Returns true when the new frame holds any child view after the change has been
				// applied.
				return CreateAndLoadViewFrame(viewChange).ChildViews.Any();
			}
			// Other changes go to the initiating frame. The frame matching the view type is used
			// instead when peripheral frames exist, the change is not a registration, it names no
			// other view, and it is not an elevation insert for a truss-only job. That matching
			// frame may be the main frame. The result is whatever the chosen frame returns.
			MainFrame viewFrame = initiatingFrame;
			if (PeripheralViewFrames.Any() && viewChange.Action != ViewUpdate.ActionType.Register 
				&& viewChange.OtherView == null && IsTrussOnlyElevationViewChangeRequested(viewChange) == false)
			{
				// GetParentMainFrame method used to work this way however during AutoReloadFileManager.OnClientViewReloadRequired
				// it was occasionally located the wrong ViewRouterData instance when there were multiple views opened for the same job.
				viewFrame = GetViewFrameForChildView(viewChange.Type);
			}

			return viewFrame.ProcessViewChange(viewChange);
		}

		public void ProcessAllMainFrameVisualShortcutUpdates(IEnumerable<VisualShortcutDetail> visualShortcuts)
		{
			// Sends the same shortcut updates to the main frame and to each peripheral frame.
			foreach (MainFrame viewFrame in AllViewFrames)
				viewFrame.ProcessVisualShortcutUpdates(visualShortcuts);
		}

		private static bool IsTrussOnlyElevationViewChangeRequested(ViewUpdate viewChange)
		{
			// A missing router or job portal makes the null-conditional chain compare null with
			// true, which gives false.
			return viewChange.Action == ViewUpdate.ActionType.InsertNewView &&
				viewChange.Type == ViewType.Elevation &&
				viewChange.ViewRouter?.JobPortalEx()?.Job.IsOpenedAsTrussOnlyJob == true;
		}

		public MainFrame CreateAndLoadViewFrame(ViewUpdate update)
		{
            // Options start from the requested view type and this frame's options. A saved state
            // for the same view type overrides the ribbon and tab strip settings.
            ViewFrameParameters viewOptions = new ViewFrameParameters(update.Type, ViewFrameOptions);

			ViewFrameState viewFrameState = GetPeripheralViewFrameState(viewOptions);
			if (viewFrameState != null)
			{
				viewOptions.MinimizeRibbon = viewFrameState.MinimizeRibbon;
                viewOptions.SearchRibbonVisible = viewFrameState.SearchRibbonVisible;
                viewOptions.SearchRibbonDropdownVisible = viewFrameState.SearchRibbonDropdownVisible;
                viewOptions.TabStripDockedBottom = viewFrameState.TabStripDockedBottom;
			}

			MainFrame secondaryFrame = CreateViewFrame(viewOptions);
			// The frame is added first so its Activated and Closed events are hooked before Show.
			// The view change is applied last, in the new frame.
			PeripheralViewFrame_Add(secondaryFrame);
			secondaryFrame.Show();
			// Shown, it is the active frame (under Mono with no window manager no activation comes).
			ActivateViewFrame(secondaryFrame);

			secondaryFrame.ProcessViewChange(update);

			return secondaryFrame;
		}

		private void PeripheralViewFrame_Add(MainFrame peripheralViewFrame)
		{
			// Keeps these subscriptions paired with PeripheralViewFrame_Remove, so a frame removed
			// from the list raises no further events here.
			peripheralViewFrame.FormClosed += ViewFrame_Closed;
			peripheralViewFrame.Activated += PeripheralViewFrame_Activated;
			PeripheralViewFrames.Add(peripheralViewFrame);
		}

		private void PeripheralViewFrame_Remove(MainFrame peripheralViewFrame)
		{
			peripheralViewFrame.FormClosed -= ViewFrame_Closed;
			peripheralViewFrame.Activated -= PeripheralViewFrame_Activated;
			PeripheralViewFrames.Remove(peripheralViewFrame);
		}

		private void ViewFrame_Closed(object sender, FormClosedEventArgs e)
		{
			// A frame the user closes is recorded as not visible, so the constructor does not
			// recreate it at the next start.
			MainFrame closingViewFrame = (MainFrame)sender;
			PeripheralViewFrame_Remove(closingViewFrame);

			UpdatePeripheralViewFrameSettings(closingViewFrame.ViewFrameOptions, false);
		}

		/// <summary>Counts all child views that use the same underlying IJob.</summary>
		internal int GetChildViewCount<T>(IViewRouter sourceViewRouter) where T : BaseView
		{
			// Counts views of type T across all frames whose router shares the source's job or,
			// when the source is a sub-router, is related to it. Views with a null router are
			// skipped. Example: two plan views of one job and one plan view of another job give
			// GetPlanViewCount 2 for either view of the first job.
			int count = 0;
			bool isSubViewRouter = sourceViewRouter.IsSubViewRouter;

			foreach (MainFrame viewFrame in this.AllViewFrames)
			{
				foreach (T view in viewFrame.ChildViews.OfType<T>().Where(view => view != null && view.ViewRouter != null))
				{
					if (sourceViewRouter.HasSameUnderlyingJob(view.ViewRouter) ||
						(isSubViewRouter && sourceViewRouter.IsRelatedViewRouter(view.ViewRouter)))
					{
						++count;
					}
				}
			}

			return count;
		}
		internal int GetChildViewCount(IViewRouter sourceViewRouter)
		{
			return GetChildViewCount<BaseView>(sourceViewRouter);
		}

		internal int GetPlanViewCount(IViewRouter sourceViewRouter)
		{
			return GetChildViewCount<Planview>(sourceViewRouter);
		}

		internal void CloseAllJobViews(IViewRouter viewRouter)
		{
			// Layout is suspended in each frame while its views close. If the frame's active view
			// belongs to the job, that view is cleared first. Matching undocked dockable views are
			// closed through the visibility manager, and then each matching view still holding a
			// router is closed.
			foreach (MainFrame viewFrame in this.AllViewFrames)
			{
				viewFrame.SuspendLayout_Custom();

				if (viewFrame.ActiveViewRouter != null && viewRouter.HasSameUnderlyingJob(viewFrame.ActiveViewRouter))
				{
					viewFrame.ActiveView = null;
				}

				// Copied because child view may modify the parent's collection during iteration (Utility view)
				foreach (BaseView cv in new List<BaseView>(viewFrame.ChildViews))
				{
					if (cv != null && !cv.IsClosing && cv.ViewRouter != null)
					{
						if (viewRouter.HasSameUnderlyingJob(cv.ViewRouter) ||
							viewRouter.IsRelatedViewRouter(cv.ViewRouter))
						{
							if (cv.MdiParent == null && viewFrame.VisibilityManager.IsDockableView(cv))
							{
								// This will suspend and resume only when the dockable view is docked in this form
								viewFrame.VisibilityManager.CloseDockableView(cv);
							}

							if (cv.ViewRouter != null)
							{
								cv.Close();
							}
						}
					}
				}

				viewFrame.ResumeLayout_Custom();
			}
		}

		private void ActivateViewFrame(MainFrame newActivateFrame)
		{
			// Does nothing while the main window is closing or when the frame is already active.
			if (IsClosing)
				return;

			if (activeViewFrame != newActivateFrame)
			{
				MainFrame oldActivateFrame = activeViewFrame;
				activeViewFrame = newActivateFrame;

				// The old frame's view is deactivated, the prompt is reset, a visible interactive
				// cursor is hidden and repainted, and the old frame's property grid is cleared.
				// All of this happens before the new frame's view is activated.
				if ((oldActivateFrame != null) && (oldActivateFrame.ActiveView != null))
				{
					oldActivateFrame.ActiveView.DeactivateView();

					CommandUI.StatusBar.ResetCommandPromptToReady();

					if (oldActivateFrame.ActiveView is DrawingView)
					{
						DrawingView dv = (DrawingView)oldActivateFrame.ActiveView;

						if (dv.InteractiveCursor.Visible)
						{
							dv.InteractiveCursor.Visible = false;
							oldActivateFrame.ActiveView.Invalidate();
						}
					}

					if (oldActivateFrame.PropertiesPaneGrid != null)
						oldActivateFrame.PropertiesPaneGrid.SelectedObject(null);
				}

				if (activeViewFrame.ActiveView != null)
					activeViewFrame.ActiveView.ActivateView();
			}
		}

		void PeripheralViewFrame_Activated(object sender, EventArgs e)
		{
			MainFrame newActivateFrame = (MainFrame)sender;
			ActivateViewFrame(newActivateFrame);
		}

		protected override void OnActivated(EventArgs e)
		{
			// The main window uses the same activation path as the peripheral frames, before base
			// raises Activated.
			ActivateViewFrame(this);

			base.OnActivated(e);
		}

		#region App Hub Stuff

		private void InitializeAppHub()
		{
			// If running as IIS Service, .NET Remoting objects will have already been created
			if (ApplicationHub == null)
			{
				ApplicationHub = ApplicationHubFactory.NewInstance();

				// Register Cross Domain Shared Components
				var createParams = new HubCreateParams();
				createParams.ApplicationType = ApplicationType.Legacy;
				createParams.CommunicationMode = CommunicationMode.InterProcess;
				createParams.Timeout = 45;
				ApplicationHub.Initialize(createParams);

				ApplicationHub.LayoutCommandRequested += OnLayoutRemoteCommand;
				ApplicationHub.OpenJobTrussRequest += OnOpenJobTrussCommand;
			}
		}

		/// <summary>
		/// trussNameAndID is split on '|': "T1|42" gives name T1 and ID 42, while "T1" leaves the
		/// ID null. If the job is active in an elevation view, the truss opens there. If it is open
		/// elsewhere, its elevation view is found and activated. If it exists but is closed, every
		/// open job is closed and then it is opened. Otherwise a standalone file is created.
		/// Exceptions are swallowed and no reply is sent.
		/// </summary>
		private void OnOpenJobTrussCommand(string jobName, string trussNameAndID)
		{
			try
			{
				IStandaloneFileImporter importer = FileCommandHandler.FindValidFileImporter(jobName);
				if (importer == null)
					return;

				string trussName;
				string trussID = null;
				string[] fileArguments = trussNameAndID.Split('|');
				trussName = fileArguments[0];
				if (fileArguments.Count() > 1)
					trussID = fileArguments[1];

				if (IsJobOpenAndActive(jobName))
				{
					if (ActiveView.ViewType == ViewType.Elevation)
					{
						var viewRouterEx = ActiveViewRouter as IViewRouterEx;
						if (viewRouterEx != null)
						{
							OpenTrussInElevation(viewRouterEx, trussName, importer);
							BringToTop();
						}
					}
				}
				else if (IsJobOpen(jobName, false))
				{
					IViewRouter curRouter = null;
					BaseView curBaseView = null;

					foreach (BaseView b in ChildViews)
					{
						if (b.ViewRouter.FullName.Equals(jobName, StringComparison.InvariantCultureIgnoreCase) &&
							b.ViewType == ViewType.Elevation)
						{
							curRouter = b.ViewRouter;
							curBaseView = b;
							break;
						}
					}

					if (curRouter != null)
					{
						OpenTrussInElevation(curRouter, trussName, importer);
						curBaseView.Activate();
						curBaseView.ChangeActiveView();
						curBaseView.MainFrm.ActiveControl = this;
						BringToTop();
					}
				}
				else if (Program.Services.JobExists(jobName))
				{
					// Closes one job per pass, saving unsaved changes first where saving is
					// allowed, until no jobs remain open. The loop stops early if a pass closes
					// neither a job nor a view.
					while (Program.Services.NumberOfOpenedJobs > 0)
					{
						int openedJobsBeforePass = Program.Services.NumberOfOpenedJobs;
						int childViewsBeforePass = this.ChildViews.Count;
						foreach (BaseView bv in this.ChildViews)
						{
							IJobPortalEx viewJobPortal = bv.ViewRouter.JobPortalEx();
							if (viewJobPortal != null)
							{
								if (viewJobPortal.HasUnsavedChanges && viewJobPortal.SavingIsAllowed)
									Program.Services.SaveJob(viewJobPortal);

								viewJobPortal.SavingIsAllowed = false;

								FileCommandHandler.remoteJobName = viewJobPortal.FullName;
								DoCommand(CommandIdentifier.Close);
								break;
							}
						}

						if (Program.Services.NumberOfOpenedJobs >= openedJobsBeforePass && this.ChildViews.Count >= childViewsBeforePass)
							break;
					}

					// After the open jobs are closed, material defaults are reset and the
					// remaining jobs are redrawn and their material lists updated before the
					// requested job opens.
					Daldaren.Materials.DataMap.ReInitializeDefaults(false);
					Program.Services.RedrawJobs();
					Program.Services.UpdateJobMaterialLists();

					OpenJob(jobName);

					if (ActiveView.ViewType == ViewType.Elevation)
					{
						var viewRouterEx = ActiveViewRouter as IViewRouterEx;
						if (viewRouterEx != null)
						{
							OpenTrussInElevation(viewRouterEx, trussName, importer);
						}
					}

					BringToTop();
				}
				else
				{
					if (importer.CanCreateNewJob)
					{
						// Contains matches a whole piece, as in "T1|42|-trussLib".
						CreateStandaloneFile(trussName, importer, trussID, fileArguments.Contains("-trussLib"));
					}

				}
			}
			catch { }
		}

		/// <summary>
		/// Acts only when the router is an IViewRouterEx with a job. The truss name is passed to
		/// the importer as -trussName. When the viewed entity is an IEntity, its parent is told of
		/// an update and the job is marked changed.
		/// </summary>
		private void OpenTrussInElevation(IViewRouter viewRouter, string trussName, IStandaloneFileImporter importer)
		{
			var viewRouterEx = viewRouter as IViewRouterEx;
			if (viewRouterEx != null && viewRouterEx.JobPortal.Job != null)
			{
                IJob viewJob = viewRouterEx.JobPortal?.Job;

				var commandLineArgsFound = new Dictionary<string, string>() { { "-trussName", trussName } };
				importer.UpdateViewAfterOpen(viewRouterEx, commandLineArgsFound);

				if (viewRouter.ViewedEntity is IEntity)
				{
					var entity = (IEntity)viewRouter.ViewedEntity;
					entity.Parent.EntityChanged(entity, EntityChangeType.UPDATE);
					viewJob.SetJobChanged();
				}
			}
		}

		private void BringToTop()
		{
			// A minimized main window is brought to the front and then restored. Otherwise it is
			// only brought to the front.
			Process currentProcess = Process.GetCurrentProcess();
			if (Win32Helper.IsIconic(currentProcess.MainWindowHandle))
			{
				Win32Helper.SetForegroundWindow(currentProcess.MainWindowHandle);
				Win32Helper.ShowWindow(currentProcess.MainWindowHandle, Win32Helper.ShowWindowStyle.SW_RESTORE);
			}
			else
			{
				Win32Helper.SetForegroundWindow(currentProcess.MainWindowHandle);
			}
		}

		private void OnLayoutRemoteCommand(string jobName, LayoutCommandArgs args)
		{
			// Each failure sends its own message and sets exit, so the final Success reply is
			// skipped. A command value not listed in the switch falls through to Success. If an
			// exception escapes, the catch sends the message that was set before it.
			bool exit = false;
			FileCommandHandler.remoteJobName = jobName;
			LayoutResponseArgs response = new LayoutResponseArgs();
			try
			{
				switch (args.Command)
				{
					case LayoutCommand.CreateJob:
						response.ResponseMessage = LayoutResponseMessage.CreateJobSuccessful;

						// Check if this job is already open
						if (Program.Services.JobExists(jobName))
						{
							response.ResponseMessage = LayoutResponseMessage.CreateJobFailed_AlreadyExists;
							ApplicationHub.TriggerLayoutResponse(jobName, response);
							exit = true;
						}
						// Check for valid directory
						else if (Program.Services.CheckPath(jobName, true) == false)
						{
							response.ResponseMessage = LayoutResponseMessage.CreateJobFailed_InvalidDirectoryLocation;
							ApplicationHub.TriggerLayoutResponse(jobName, response);
							exit = true;
						}
						else
							CreateJob(jobName);
						break;
					case LayoutCommand.OpenJob:
						response.ResponseMessage = LayoutResponseMessage.OpenJobWithFocusFailed;

						// Check to see if the job exists before running open
						if (Program.Services.JobExists(jobName) == false)
						{
							response.ResponseMessage = LayoutResponseMessage.OpenJobFailed_JobDoesNotExist;
							ApplicationHub.TriggerLayoutResponse(jobName, response);
							exit = true;
						}
						else
							OpenJob(jobName);
						break;
					case LayoutCommand.OpenJobWithFocus:
						response.ResponseMessage = LayoutResponseMessage.OpenJobWithFocusFailed;

						// When the job is already active, nothing runs and Success is sent. When
						// it exists but is not active, a redraw command runs.
						if (IsJobOpenAndActive(jobName) == false)
						{
							if (Program.Services.JobExists(jobName))
							{
								DoCommand(CommandIdentifier.RedrawView);
							}
							else
							{
								// If job doesn't exist send fail message
								response.ResponseMessage = LayoutResponseMessage.OpenJobFailed_JobDoesNotExist;
								ApplicationHub.TriggerLayoutResponse(jobName, response);
								exit = true;
							}
						}
						break;
				}

				if (exit == false)
				{
					response.ResponseMessage = LayoutResponseMessage.Success;
					ApplicationHub.TriggerLayoutResponse(jobName, response);
				}
			}
			catch
			{
				ApplicationHub.TriggerLayoutResponse(jobName, response);
			}
		}

		/// <summary>
		/// Skipped when the job is already open in a child view of the main frame. The new-job
		/// properties are set before JobOpen runs and cleared after it.
		/// </summary>
		private void OpenJob(string jobFilePath,
			Guid? modelID = null, Guid? structureId = null, string engineeringJobFile = null,
			ViewType? viewToOpen = null, Guid? idOfEntToView = null)
		{
			// Check to see if job is already open
			if (IsJobOpen(jobFilePath, false))
				return;

			FileCommandHandler.remoteJobName = jobFilePath;
			FileCommandHandler.SetNewJobProperties( jobFilePath, modelID, structureId, engineeringJobFile, viewToOpen, idOfEntToView );
			DoCommand(CommandIdentifier.JobOpen);
			FileCommandHandler.ClearNewJobProperties();
		}

		/// <summary>
		/// Skipped when the job already exists or its directory fails CheckPath. Otherwise the
		/// new-job properties are set and JobNew runs.
		/// </summary>
		private void CreateJob(string jobFilePath,
			 Guid? modelID = null, Guid? structureId = null, string engineeringJobName = null)
		{
			// Check to see if job is already open
			if (Program.Services.JobExists(jobFilePath))
				return;

			// Check for valid directory
			if (Program.Services.CheckPath(jobFilePath, true) == false)
				return;

			FileCommandHandler.SetNewJobProperties(jobFilePath, modelID, structureId, engineeringJobName, null, null);
			DoCommand(CommandIdentifier.JobNew);
		}

		/// <summary>
		/// Looks only at child views of the main frame, and the first view with that name decides.
		/// With checkForUnsavedChanges set, the result is whether that job has unsaved changes.
		/// </summary>
		private bool IsJobOpen(string jobFilePath, bool checkForUnsavedChanges)
		{
			foreach (BaseView bv in this.ChildViews)
			{
				if (bv.ViewRouter.FullName.Equals(jobFilePath, StringComparison.InvariantCultureIgnoreCase))
				{
					return checkForUnsavedChanges == false || bv.ViewRouter.JobPortalEx().HasUnsavedChanges;
				}
			}

			return false;
		}

		/// <summary>
		/// Saves the first matching view's job when it has unsaved changes and saving is allowed.
		/// The current command on that router is aborted before the save. Returns the save result,
		/// or false when no view qualifies.
		/// </summary>
		private bool SaveOpenModel(string jobFilePath)
		{
			foreach (BaseView bv in this.ChildViews)
			{
				if (bv.ViewRouter.FullName.Equals(jobFilePath, StringComparison.InvariantCultureIgnoreCase) &&
					bv.ViewRouter.JobPortalEx().HasUnsavedChanges &&
					bv.ViewRouter.JobPortal().SavingIsAllowed)
				{
					// NOTE: add a save dispatcher if necessary... for now just abort the current command 
					Program.AppPortal.AbortCommand(bv.ViewRouter);
					return Program.Services.SaveJob(bv.ViewRouter.JobPortalEx());
				}
			}
			return false;
		}

		private bool IsJobOpenAndActive(string jobFilePath)
		{
			// True when the active view router's name matches the path, ignoring case. Returns
			// false when there is no active router.
			var root = ActiveViewRouter;

			return (root != null) && (root.FullName.Equals(jobFilePath, StringComparison.InvariantCultureIgnoreCase));
		}

		private void InitializeMessageListener()
		{
				// The handler is registered with the router before the listener starts, so
				// incoming messages have a route.
				LormeNix.Foundation.Utilities.Messaging.MessageRouter.DefaultInstance.RegisterHandler(MessageHandler);

				// Hook up the synchronous listener event handling
				MessageListener.SynchronousMessageReceived += HandleSynchronousMessageReceived;

				MessageListener.Start();
		}

		private void HandleSynchronousMessageReceived(object sender, EventArgs eventArgs)
		{
			// Synchronous messages are passed to the default router as they arrive.
			MessageListener.HandleSynchronousMessage(LormeNix.Foundation.Utilities.Messaging.MessageRouter.DefaultInstance.RouteSynchronousMessage);
		}

		private void ProcessQueuedExternalMessage()
		{
			// Returns at once when nothing is queued. Otherwise the message handler processes the
			// queued asynchronous messages.
			if (MessageListener.AsynchronousMessageCount == 0)
				return;

			MessageListener.HandleAsynchronousMessage(MessageHandler.HandleAsynchronousMessage);
		}

		private void DisplayJob(Guid modelID, Guid? structureId, string jobFilePath,
			string engineeringFile, ViewType? viewToOpen, Guid? idOfEntToView)
		{
			// An existing job is opened with the model, structure and view details; a missing one
			// is created with the model and structure details.
			if (Program.Services.JobExists(jobFilePath))
			{
				OpenJob(jobFilePath, modelID, structureId, engineeringFile, viewToOpen, idOfEntToView);
			}
			else
			{
				CreateJob(jobFilePath, modelID, structureId, engineeringFile);
			}
		}
		#endregion

		#region UISettings
		/// <summary>
		/// Static, so the settings are shared by the class. They are read from program settings on
		/// first use and saved by SaveUISettings when the main window closes.
		/// </summary>
		static UISettings _uiAppState;

		internal static UISettings UISettings
		{
			get
			{
				if (_uiAppState == null)
					_uiAppState = Program.Services.GetProgramSetting<UISettings>();

				return _uiAppState;
			}
		}

		/// <summary>
		/// Returns a ViewFrameState built from the first saved entry with the same initial view
		/// type, or null when there is none or the array is null.
		/// </summary>
		static ViewFrameState GetPeripheralViewFrameState(ViewFrameParameters peripheralViewOptions)
		{
			ViewFrameState viewFrameState = null;
			if (UISettings.PeripheralViewFrames != null)
			{
				for (int index = 0; index < UISettings.PeripheralViewFrames.Length; ++index)
				{
					if (UISettings.PeripheralViewFrames[index].ViewType == peripheralViewOptions.InitialViewType)
					{
						viewFrameState = new ViewFrameState(UISettings.PeripheralViewFrames[index]);
						break;
					}
				}
			}

			return viewFrameState;
		}

		/// <summary>
		/// Updates the first saved entry of the same view type in place. If none exists, a new
		/// entry named from the options is appended by rebuilding the array: one saved entry plus a
		/// frame of a new type gives a two-entry array. Visibility and the ribbon and tab strip
		/// options are then written into the entry.
		/// </summary>
		static void UpdatePeripheralViewFrameSettings(ViewFrameParameters peripheralViewOptions, bool viewFrameVisible)
		{
			ViewFrameState viewFrameState = null;

			if (UISettings.PeripheralViewFrames != null)
			{
				for (int index = 0; index < UISettings.PeripheralViewFrames.Length; ++index)
				{
					if (UISettings.PeripheralViewFrames[index].ViewType == peripheralViewOptions.InitialViewType)
					{
						viewFrameState = UISettings.PeripheralViewFrames[index];
						break;
					}
				}
			}

			if (viewFrameState == null)
			{
				viewFrameState = new ViewFrameState();
				viewFrameState.ViewType = peripheralViewOptions.InitialViewType;
				viewFrameState.Name = peripheralViewOptions.PeripheralViewName;

				List<ViewFrameState> viewFrameStateList = new List<ViewFrameState>();
				if (UISettings.PeripheralViewFrames != null)
					viewFrameStateList.AddRange(UISettings.PeripheralViewFrames);

				viewFrameStateList.Add(viewFrameState);
				UISettings.PeripheralViewFrames = viewFrameStateList.ToArray();
			}

			viewFrameState.Visible = viewFrameVisible;
            viewFrameState.MinimizeRibbon = peripheralViewOptions.MinimizeRibbon;
            viewFrameState.SearchRibbonVisible = peripheralViewOptions.SearchRibbonVisible;
            viewFrameState.SearchRibbonDropdownVisible = peripheralViewOptions.SearchRibbonDropdownVisible;
            viewFrameState.TabStripDockedBottom = peripheralViewOptions.TabStripDockedBottom;
		}

		static void SaveUISettings(UISettings windowState)
		{
			// Registers the settings with ProgramSettings. OnClosing flushes them afterwards
			// through SaveCachedProgramSettings.
			ProgramSettings.AddProgramSetting(typeof(UISettings), windowState, true);
		}

		#endregion
	}
}
