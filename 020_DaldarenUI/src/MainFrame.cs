/*
 * Runs one view frame, the top-level ribbon window that hosts document views and a set of job-wide
 * static tool views. It turns WinForms mouse, key, drag-and-drop and idle events into UserInput
 * records for Program.AppPortal, then applies the ViewUpdate and CommandStep results that come
 * back. Views enter through ProcessViewChange, which routes to CreateChildView, ShowChildView or
 * RemoveChildView, and AddChildView then docks, floats or parents each view; ChildViewClosing and
 * NoChildViews undo that state. The constructor runs InitializeComponent, InitializeForm,
 * InitializeUIControls and InitializeUIEvents in that order, and registers with WindowSaver last
 * because RegisterWindowID reads the Name that InitializeForm sets. Idle time drives
 * DoIdleUpdates, which flushes buffered view redraws and refreshes the auto-save and timer text.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using DevComponents.DotNetBar;
using Common.CommonSupport;
using Daldaren.Security;
using Daldaren.Utilities;
using Daldaren.Utilities.TimeLogging;
using Daldaren.UI;
using Daldaren.UI.LocalCommandHandlers;
using LocalCommandHandlers = Daldaren.UI.LocalCommandHandlers;
using Daldaren.Macros;
using Daldaren.ServiceInterfaces;
using Daldaren.UI.Views.CloudIntegrationView;
using Daldaren.UI.Controls.Ribbon;
using QuickInputControl = Daldaren.UI.Controls.QuickInputControl;

#endregion

namespace Daldaren.UI
{
	/// <summary>
	/// Main application frame hosting the views, the ribbon and the tool windows.
	/// </summary>
	public class MainFrame : RibbonForm, IMacroParent, Daldaren.Utilities.WindowSaver.IRegisterWindow
	{
		#region Properties

		#region Commands

		/// <summary>
		/// Wrapper for the ribbon, status bar, tab strip and bar manager, created in
		/// InitializeUIControls. Most refreshes only set its UpdateUI and RebuildUI flags and leave
		/// the real work to it; members that dereference it without a null check need the
		/// constructor to have finished.
		/// </summary>
		CommandInterface commandUI;
		/// <summary>
		/// Set by WndProc when a close message reaches this frame's own handle, and cleared again
		/// in OnClosing if the close is cancelled. The input handlers, UserModeChanged and
		/// TriggerActiveViewChange read it so they stop forwarding work while the frame is shutting
		/// down.
		/// </summary>
		private bool isClosing = false;
		/// <summary>
		/// Static, so every frame shares it. HandleGridStep and HandleActionCommand read its
		/// Action, SelectedObjects and ParentDisplayProperties once a suspended dialog is confirmed
		/// with OK.
		/// </summary>
		static public LormeNix.UI.Grids.IActionTrigger ActionTrigger { get; set; }
		/// <summary>
		/// Together with a non-null ActionTrigger, this static flag makes an OK result in
		/// HandleGridStep run the scheme handler's suspended-dialog path.
		/// </summary>
		static public bool IsDialogSuspended { get; set; }

		internal CommandInterface CommandUI { get => commandUI; set => commandUI = value; }
		internal bool IsClosing { get => isClosing; set => isClosing = value; }

		#endregion

		#region View Management

		/// <summary>
		/// Order matters: the last entry is the fallback that ChildViewClosing and DoIdleUpdates
		/// activate when no active view is left, and AddChildView moves the active view to the end
		/// before appending a new one.
		/// </summary>
		List<BaseView> childViews = new List<BaseView>();
		/// <summary>
		/// Tool views that live as long as the frame (job tree, search, thumbnails and, when
		/// licensed, the cloud browser). They receive job and view-change notifications but are
		/// never in childViews, so closing child views leaves them open.
		/// </summary>
		List<BaseView> _staticJobViews = new List<BaseView>();

		internal List<BaseView> ChildViews
		{
			get => childViews;
			set => childViews = value;
		}

		internal List<BaseView> StaticJobViews
		{
			// A copy is returned so callers can iterate while views are added or the list is
			// cleared, without a collection-modified exception.
			get => new List<BaseView>(_staticJobViews);
		}

		internal System.ComponentModel.Container Components => components;

		private System.ComponentModel.Container components;
		private BaseView activeView;
		/// <summary>
		/// Gets and sets for the view that currently has focus.
		/// </summary>
		public BaseView ActiveView
		{
			// Once NoChildViews has set lastViewClosing, this getter drops the stored view and
			// returns null until ChildViewCreated clears the flag. A view assigned in the meantime
			// is therefore discarded on the next read.
			get
			{
				if(lastViewClosing && activeView != null)
				{
					activeView = null;
				}
				return activeView;
			}
			set
			{
				activeView = value;
			}
		}

		public Daldaren.Interfaces.IViewRouter ActiveViewRouter
		{
			get => ActiveView?.ViewRouter;
		}

		/// <summary>
		/// Reads the application-wide active frame, which may be a different frame from this one.
		/// Returns null before ApplicationFrame has an instance, so it is safe to call during
		/// startup.
		/// </summary>
		public Daldaren.Interfaces.IViewRouter UIActiveViewRouter
		{
			get
			{
				if (!ApplicationFrame.HasInstance) return null;
				return ApplicationFrame.Instance.ActiveViewFrame?.ActiveViewRouter;
			}
		}

		/// <summary>
		/// When the process was started by an assembly whose full name contains
		/// "LormeNixAutoTester", the static view titled with the auto-tester view title survives
		/// the clear. In every other case the list is emptied completely.
		/// </summary>
		internal void ClearStaticJobViews()
		{
			if (Daldaren.ServicesFactory.InitiatingAssembly.FullName.Contains("LormeNixAutoTester"))
			{
				BaseView autoTesterView = _staticJobViews.Find(staticView => staticView.Text == Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.AutoTester_Static_View_Title));
				_staticJobViews.Clear();
				if (autoTesterView != null)
				{
					_staticJobViews.Add(autoTesterView);
				}
			}
			else
			{
				_staticJobViews.Clear();
			}
		}

		internal void AddStaticJobView(BaseView view)
		{
			_staticJobViews.Add(view);
		}

		/// <summary>
		/// Compares the active view's job, view type and viewed object ID against the last
		/// snapshot, and notifies only when at least one of them differs. For example, moving
		/// between two tabs that show the same object of the same job in the same view type sends
		/// nothing. A missing or disposed view counts as empty data, so closing the last view
		/// reports a change to "nothing".
		/// </summary>
		internal void TriggerActiveViewChange()
		{
			BaseView view = ActiveView;
			bool hasView = view != null && !view.IsDisposed;
			JobComparisonData newJobData = hasView ? new JobComparisonData(view.ViewRouter) : JobComparisonData.Empty;
			// Relies on JobComparisonData's inequality operator; JobComparisonData.Empty is the
			// value used when there is no view.
			bool jobChanged = lastJobData != newJobData;
			Daldaren.Shared.ViewDetails newViewInfo = hasView ? view.ViewRouter.CreateViewDetails() : new Daldaren.Shared.ViewDetails();
			Daldaren.Shared.ViewDetails oldViewInfo = lastViewedObjectInfo ?? new Daldaren.Shared.ViewDetails();
			bool viewTypeChanged = !(oldViewInfo.ViewType == newViewInfo.ViewType);
			bool objectChanged = oldViewInfo.ObjectID != newViewInfo.ObjectID;
			Daldaren.Shared.ViewChangedEventArgs args = new Daldaren.Shared.ViewChangedEventArgs(oldViewInfo, newViewInfo);
			// The snapshot is stored before anyone is notified. A view that re-enters this method
			// from its notification then compares against the new state and does not trigger the
			// same broadcast again.
			lastJobData = newJobData;
			lastViewedObjectInfo = newViewInfo;
			if (jobChanged | viewTypeChanged | objectChanged)
			{
				// The local command handlers are built lazily. This makes sure their internal
				// commands are set up before views and AppPortal react to the change.
				EnsureHandlersAreInitialized();
				NotifyViewsOfUpdateToViewedEntityID(args);
				// During a close the views are still told about the change, but AppPortal is not.
				if (!IsClosing)
				{
					Program.AppPortal.OnCurrentViewChange(args, ActiveViewRouter);
				}
			}
		}

		/// <summary>
		/// Child views are notified first, then the static views, through the copy that
		/// StaticJobViews returns.
		/// </summary>
		private void NotifyViewsOfUpdateToViewedEntityID(Daldaren.Shared.ViewChangedEventArgs args)
		{
			foreach (BaseView childView in ChildViews)
			{
				childView.OnCurrentViewedEntityChanged(args);
			}
			foreach (BaseView staticView in StaticJobViews)
			{
				staticView.OnCurrentViewedEntityChanged(args);
			}
		}

		/// <summary>
		/// Gets the ID used to save the window's size and position.
		/// </summary>
		public string RegisterWindowID
		{
			get
			{
				string id = Name + Name;
				// A peripheral frame appends its peripheral view name, so each frame stores its
				// own size and position under a separate key.
				if (IsPeripheralViewFrame)
				{
					id = id + "_" + viewFrameCreationParams.PeripheralViewName;
				}
				return id;
			}
		}

		#endregion

		#region Help Provider

		private System.Windows.Forms.HelpProvider helpProvider;
		private Guid lastViewedJobID = System.Guid.Empty;
		/// <summary>
		/// A hidden form that only serves as the key for HelpProvider keywords. InitializeForm and
		/// ShowHelp store a topic on it, and ShowHelp reads it back with GetHelpKeyword.
		/// </summary>
		private System.Windows.Forms.Form helpForm = new System.Windows.Forms.Form();

		/// <summary>
		/// Gets the help Provider being used by this frame.
		/// </summary>
		public System.Windows.Forms.HelpProvider HelpProvider
		{
			get => helpProvider;
		}

		/// <summary>
		/// Gets and sets the last jobID that was viewed.
		/// </summary>
		public Guid LastViewedJobID { get => lastViewedJobID; set => lastViewedJobID = value; }

		#endregion

		// Used to identify the current application instance.
		private string appID = Guid.NewGuid().ToString();

		/// <summary>
		/// Gets the unique application ID
		/// </summary>
		public string UniqueAppID
		{
			get => appID;
		}

		private bool displayUCSSymbol = false;
		/// <summary>
		/// Gets whether or not the ucsSymbol is being displayed
		/// </summary>
		public bool DisplayUCSSymbol
		{
			get => displayUCSSymbol;
		}

		/// <summary>
		/// Checked by the private wheel handler. Setting it false makes wheel events reach no view
		/// at all.
		/// </summary>
		private bool bMouseWheelOk = true;
		/// <summary>
		/// Gets/sets whether it is ok to accept a mouse wheel event
		/// </summary>
		internal bool MouseWheelOk { get => bMouseWheelOk; set => bMouseWheelOk = value; }

		/// <summary>
		/// Modeless property grid popup. OnCommandAborted cancels and closes it when the command is
		/// escaped.
		/// </summary>
		PropertyGridForm popupGrid;

		/// <summary>
		/// Gets/sets the pop-up modeless grid
		/// </summary>
		internal PropertyGridForm ModelessPopupGrid { get => popupGrid; set => popupGrid = value; }

		/// <summary>
		/// Modeless popup form. ModelessPopupDialog casts it to IPropertyForm, which throws
		/// InvalidCastException if the form does not implement that interface.
		/// </summary>
		System.Windows.Forms.Form popupDialog;

		/// <summary>
		/// Gets the object named ModelessConversationObject
		/// </summary>
		internal Daldaren.Shared.IPropertyForm ModelessPopupDialog => (Daldaren.Shared.IPropertyForm)popupDialog;

		/// <summary>
		/// Forms for the ModelessConversationObject
		/// </summary>
		internal System.Windows.Forms.Form ModelessPopupForm { get => popupDialog; set => popupDialog = value; }

		/// <summary>
		/// Created and registered in InitializeUIControls; NoChildViews clears its switch nodes
		/// when the last view goes away.
		/// </summary>
		VisibilitySwitches visibilityTree;

		/// <summary>
		/// Gets the visibility switch tree for this view
		/// </summary>
		public VisibilitySwitches.SwitchTree SwitchTree
		{
			get => visibilityTree.VisibilityTree;
		}

		/// <summary>
		/// Gets the visibility switch data
		/// </summary>
		public VisibilitySwitches VisibilitySwitches
		{
			get => visibilityTree;
		}

		ToolPaletteControl toolPaletteControl;
		public ToolPaletteControl ToolPaletteControl
		{
			get => toolPaletteControl;
		}

		public QuickCommandHelper QuickCommandWrapper
        {
			get => quickCommandWrapper;
        }

		/// <summary>
		/// Quick command box used to pick up textual input for a command.
		/// </summary>
		QuickCommandHelper quickCommandWrapper;

		JobTreeView jobTree;
		public JobTreeView JobTree
		{
			get => jobTree;
		}

		ModelessPropertyGrid propertiesPaneGrid;
		public ModelessPropertyGrid PropertiesPaneGrid
		{
			get => propertiesPaneGrid;
		}

		PropertyGridForm propertiesPaneDialog;
		public PropertyGridForm PropertiesPaneDialog
		{
			get => propertiesPaneDialog;
		}

		Daldaren.UI.Controls.MemberProfile profileToolWindow;
		public Daldaren.UI.Controls.MemberProfile ProfileToolWindow
		{
			get => profileToolWindow;
		}

		#region Properties

		/// <summary>
		/// Get's the name of the parent window.
		/// </summary>
		public string Title
		{
			get => this.Text;
		}

		/// <summary>
		/// When true, mouse down (except right presses), mouse up and NotifyAllOfInputEvent skip
		/// the view's own handler and send the input straight to AppPortal.
		/// </summary>
		bool handleLocalMouseEvents;
		public bool HandleLocalMouseEvents
		{
			get { return handleLocalMouseEvents; }
			set { handleLocalMouseEvents = value; }
		}

		#endregion

		#region Masks

		/// <summary>
		/// Set by NoChildViews and cleared by ChildViewCreated; while set, the ActiveView getter
		/// returns null.
		/// </summary>
		bool lastViewClosing = false;

		private Daldaren.Shared.Mask maskOverviewBack;
		/// <summary>
		/// The overview background mask
		/// </summary>
		public Daldaren.Shared.Mask MaskOverviewBack
		{
			get
			{
				// Each mask is resolved on first read and cached; IsZero marks "not resolved yet".
				// A lookup that returns a zero mask is therefore repeated on every read.
				if (!maskOverviewBack.IsZero) return maskOverviewBack;

				return maskOverviewBack = Daldaren.ServiceInterfaces.Types.MaskDetail(Daldaren.Shared.UI.SystemDrawFamily.SolidPolygon, Daldaren.Shared.UI.SystemDrawID.OverviewBackground);
			}
		}

		private Daldaren.Shared.Mask maskOverviewZoomRect;
		/// <summary>
		/// The overview zoom rectangle mask
		/// </summary>
		public Daldaren.Shared.Mask MaskOverviewZoomRect
		{
			get
			{
				if (!maskOverviewZoomRect.IsZero) return maskOverviewZoomRect;

				return maskOverviewZoomRect = Daldaren.ServiceInterfaces.Types.MaskDetail(Daldaren.Shared.UI.SystemDrawFamily.SolidPolygon, Daldaren.Shared.UI.SystemDrawID.OverviewZoomOutline);
			}
		}

		private Daldaren.Shared.Mask maskAdvancedZoom;
		/// <summary>
		/// The advanced zoom rectangle mask
		/// </summary>
		public Daldaren.Shared.Mask MaskAdvancedZoom
		{
			get
			{
				if (!maskAdvancedZoom.IsZero) return maskAdvancedZoom;

				return maskAdvancedZoom = Daldaren.ServiceInterfaces.Types.MaskDetail(Daldaren.Shared.UI.SystemDrawFamily.SolidPolygon, Daldaren.Shared.UI.SystemDrawID.AdvancedZoom);
			}
		}

		private Daldaren.Shared.Mask maskPlanviewNorthOverviewArrow;
		/// <summary>
		/// The plan view north arrow mask
		/// </summary>
		public Daldaren.Shared.Mask MaskPlanviewNorthOverviewArrow
		{
			get
			{
				if (!maskPlanviewNorthOverviewArrow.IsZero) return maskPlanviewNorthOverviewArrow;

				return maskPlanviewNorthOverviewArrow = MaskOverviewZoomRect;
			}
		}

		private Daldaren.Shared.Mask maskHoverOverPopUp;
		/// <summary>
		/// The hover over mask
		/// </summary>
		public Daldaren.Shared.Mask MaskHoverOverPopUp
		{
			get
			{
				if (!maskHoverOverPopUp.IsZero) return maskHoverOverPopUp;

				return maskHoverOverPopUp = Daldaren.ServiceInterfaces.Types.MaskDetail(Daldaren.Shared.UI.SystemDrawFamily.SolidPolygon, Daldaren.Shared.UI.SystemDrawID.HighlightPopupOutline);
			}
		}

		private Daldaren.Shared.Mask maskHoverOverSelectionPreview;
		/// <summary>
		/// The hover over mask
		/// </summary>
		public Daldaren.Shared.Mask MaskHoverOverSelectionPreview
		{
			get
			{
				if (!maskHoverOverSelectionPreview.IsZero) return maskHoverOverSelectionPreview;

				return maskHoverOverSelectionPreview = Daldaren.ServiceInterfaces.Types.MaskDetail(Daldaren.Shared.UI.SystemDrawFamily.SolidPolygon, Daldaren.Shared.UI.SystemDrawID.SelectionPreview);
			}
		}

		private Daldaren.Shared.Mask maskUCSIcon;
		/// <summary>
		/// The ucs mask
		/// </summary>
		public Daldaren.Shared.Mask MaskUCSIcon
		{
			get
			{
				if (!maskUCSIcon.IsZero) return maskUCSIcon;

				return maskUCSIcon = Daldaren.ServiceInterfaces.Types.MaskDetail(Daldaren.Shared.UI.UCSSymbolFamily.Skinny, Daldaren.Shared.UI.UCSSymbolLineID.NormalLine);
			}
		}

		private Daldaren.Shared.Mask textMask;
		/// <summary>
		/// The text mask
		/// </summary>
		public Daldaren.Shared.Mask TextMask
		{
			get
			{
				if (!textMask.IsZero) return textMask;

				return textMask = Daldaren.ServiceInterfaces.Types.MaskDetail(Daldaren.Shared.UI.SystemDrawFamily.SolidPolygon, Daldaren.Shared.UI.SystemDrawID.DrawingPanel);

			}
		}
		#endregion

		/// <summary>
		/// A new pen and brush of a mask's color and line style, for the views' own strokes (the
		/// caller disposes of them).
		/// </summary>
		internal System.Drawing.Pen GetPen(Daldaren.Shared.Mask mask, Daldaren.Shared.DrawingPrimitives.DrawingInfo drawInfo)
		{
			return Daldaren.Shared.RuntimeDrawingDataManager.GetPen(mask, drawInfo);
		}

		internal System.Drawing.Brush GetBrush(Daldaren.Shared.Mask mask, Daldaren.Shared.DrawingPrimitives.DrawingInfo drawInfo)
		{
			return Daldaren.Shared.RuntimeDrawingDataManager.GetBrush(mask, drawInfo);
		}

		/// <summary>
		/// Counts views added during one ProcessViewChange, which resets it to zero. AddChildView
		/// uses it to offset each new floating window by another 20 pixels so cascaded views do not
		/// stack exactly.
		/// </summary>
		int newViewCount = 0;

		/// <summary>
		/// The frame's own copy of its creation options. The constructor copies the argument, so
		/// later changes to the caller's object do not reach this frame.
		/// </summary>
		ViewFrameParameters viewFrameCreationParams;
		internal ViewFrameParameters ViewFrameOptions
        {
			// Returns a fresh copy of the creation options, updated with the current ribbon,
			// search box and tab strip state read from CommandUI. This makes it the inverse of
			// LoadCustomDialogOptions, and it needs CommandUI to exist.
			get => new ViewFrameParameters(viewFrameCreationParams)
			{
				MinimizeRibbon = !CommandUI.RibbonExpanded,
				SearchRibbonVisible = CommandUI.SearchRibbonBoxVisible,
				SearchRibbonDropdownVisible = CommandUI.SearchRibbonDropdownVisible,
				TabStripDockedBottom = (CommandUI.TabStrip as Control).Dock == DockStyle.Bottom
			};
		}

		/// <summary>
		/// Any frame other than the ApplicationFrame instance itself counts as peripheral.
		/// </summary>
		internal bool IsPeripheralViewFrame => ! (this is ApplicationFrame);
		/// <summary>
		/// Needs ApplicationFrame.Instance to exist; compares by reference.
		/// </summary>
		internal bool IsActiveViewFrame => this == ApplicationFrame.Instance.ActiveViewFrame;

        /// <summary>
        /// Snapshot for TriggerActiveViewChange; NoChildViews resets it to Empty so the next view
        /// always counts as a change.
        /// </summary>
        JobComparisonData lastJobData = JobComparisonData.Empty;
		Daldaren.Shared.ViewDetails lastViewedObjectInfo;
		/// <summary>
		/// Kept so Dispose can remove the same filter instance that the constructor added.
		/// </summary>
		UIMessageFilter messageFilter;
		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// DPI scaling is set before InitializeComponent creates any controls. A null argument
		/// means default options; otherwise the options are copied.
		/// </summary>
		protected MainFrame(ViewFrameParameters viewFrameCreationArgs = null)
		{
			Program.UpdateSplashText(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Splash_Creating_Frame_Message));

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			if (viewFrameCreationArgs == null)
			{
				this.viewFrameCreationParams = new ViewFrameParameters();
			}
			else
			{
				this.viewFrameCreationParams = new ViewFrameParameters(viewFrameCreationArgs);
			}

			// The filter is added once per frame and is removed when the frame is disposed.
			messageFilter = new UIMessageFilter(this);
			// The filter sees messages for the whole application thread, not just this frame, so
			// it stays installed until Dispose removes it.
			Application.AddMessageFilter(messageFilter);

			InitializeComponent();
			InitializeForm();
			InitializeUIControls();
			InitializeUIEvents();

			// Comes after initialization because RegisterWindowID depends on the Name set in
			// InitializeForm and, for peripheral frames, on the creation options.
			Utilities.WindowSaver.RegisterWindow(this, RegisterWindowID);
		}

		/// <summary>
		/// Builds another frame from the given options; the new frame runs the full constructor
		/// sequence, including its own message filter.
		/// </summary>
		protected MainFrame CreateViewFrame(ViewFrameParameters viewFrameCreationArgs)
		{
			return new MainFrame(viewFrameCreationArgs);
		}

		/// <summary>
		/// Layout stays suspended and the form hidden while saved placement, visibility state and
		/// the empty-frame UI are applied, so the user sees only the final state.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			SuspendLayout_Custom();

			// Set form to invisible first so it won't appear wrongly for a while and then jump to the expected maximized state.
			Visible = false;

			Program.UpdateSplashText("User Interface: Loading View Frame");

			//Suspend WindowSaver from setting the location of the window to the center of the primary screen.
			bool oldCenterOnActiveFrame = Utilities.WindowSaver.CenterOnActiveFrame;
			// base.OnLoad lets WindowSaver restore the saved placement. Centring on the active
			// frame is switched off for that one call and the previous setting is restored right
			// after.
			Utilities.WindowSaver.CenterOnActiveFrame = false;
			base.OnLoad(e);
			Utilities.WindowSaver.CenterOnActiveFrame = oldCenterOnActiveFrame;

			// Saved visibility is loaded before registered controls are validated. NoChildViews
			// then puts the status bar, properties pane and tool windows into their empty state.
			VisibilityManager.LoadVisibilityState();

			VisibilityManager.ValidateRegisteredControls();
			NoChildViews();

			// Forces a full ribbon rebuild on the next UI pass, now that all controls exist.
			RebuildUICommands();

			Visible = true;

			ResumeLayout_Custom();
		}

		/// <summary>
		/// Also removes this frame's message filter, which would otherwise keep being called for a
		/// disposed frame.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (propertiesPaneDialog != null) propertiesPaneDialog.Dispose();
				Application.RemoveMessageFilter(messageFilter);
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Remoting
		/// <summary>
		/// Reads the remoting keys from the application settings. ConnectionType is matched without
		/// regard to case: "ipc" gives IPC, "loopback" gives LoopBack, and any other text gives
		/// TCP. A missing key raises InvalidOperationException, which turns remote connection off
		/// and picks TCP. Keys read before the failure keep their new values. Malformed Boolean or
		/// integer text raises format exceptions, which are not caught here.
		/// </summary>
		private void GetRemotingSettings(ref bool remoteConnect, ref string machineName, ref string servicesName, ref int port, ref Daldaren.Shared.Remoting.RemotingConnectionType connType)
		{
			try
			{
				System.Configuration.AppSettingsReader appsettings = new AppSettingsReader();

				remoteConnect = Convert.ToBoolean(appsettings.GetValue("ConnectRemote", typeof(string)).ToString());
				machineName = appsettings.GetValue("MachineName", typeof(string)).ToString();
				servicesName = appsettings.GetValue("ServicesName", typeof(string)).ToString();
				port = Convert.ToInt32(appsettings.GetValue("Port", typeof(string)).ToString());
				string configLoc = appsettings.GetValue("ConnectionType", typeof(string)).ToString();
				if (configLoc.ToLower() == Daldaren.Shared.Remoting.RemotingConnectionType.IPC.ToString().ToLower())
					connType = Daldaren.Shared.Remoting.RemotingConnectionType.IPC;
				else if (configLoc.ToLower() == Daldaren.Shared.Remoting.RemotingConnectionType.LoopBack.ToString().ToLower())
					connType = Daldaren.Shared.Remoting.RemotingConnectionType.LoopBack;
				else
					connType = Daldaren.Shared.Remoting.RemotingConnectionType.TCP;
			}
			catch (InvalidOperationException)
			{
				remoteConnect = false;
				connType = Daldaren.Shared.Remoting.RemotingConnectionType.TCP;
			}
		}
		#endregion

		#region Non-Abstract Methods

		/// <summary>
		/// Creates the components container that Dispose releases. The icon depends on
		/// viewFrameCreationParams, so this must run after the constructor has set them.
		/// </summary>
		protected void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			System.Drawing.Icon icon = GetViewFrameIcon();
			Icon = icon;
			Size = new System.Drawing.Size(1024, 768);
			Font = LormeNix.UI.UIStyle.DialogFont;
		}

		public override Size AutoScaleBaseSize
		{
			get
			{
				return base.AutoScaleBaseSize;
			}
			set
			{
				base.AutoScaleBaseSize = value;
			}
		}

		protected override void WndProc(ref Message m)
		{

			//In certain situations the WM_CLOSE gets though after OnClosing() is called.  This causes errors
			//because the application is in a closing state, but not all of the child windows have be notified
			//to close.  Therefore is WM_CLOSE is recieved, this flag will set, so whenever the ApplicationFrame
			//tries to close a job associated with a window, it will check this flag and return back as if
			//the job wasn't allowed to close.  This is a stop guard.
            const int WM_CLOSE = 16;
			// Only a close message for this frame's own handle sets the flag; close messages for
			// child handles pass through unchanged.
			if (WM_CLOSE == m.Msg && m.HWnd == Handle)
			{
				IsClosing = true;
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Runs in three stages: child views are closed first, the optional upload wait comes next,
		/// and base.OnClosing runs last. Any Closing handler can still cancel in base.OnClosing, so
		/// e.Cancel is checked again afterwards.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			//Before sending notification of closing, need to close all child windows
			//so that the close notifications get out.
			if (!e.Cancel)
			{
				//Normal closing procedures close the planview first and
				//then close's the remaining child views.  This should
				//give similar results because most child views require
				//the planview to be present.
				foreach (BaseView childView in ChildViews.ToArray())
				{
					// Iterates a snapshot because closing a view calls ChildViewClosing, which
					// removes it from childViews.
					CloseChildView(childView);
				}
			}

            // This can block in a modal progress dialog until uploads finish. It runs only
            // when the close was not cancelled earlier.
            if (!e.Cancel && FileCommandHandler.BCCServices != null
                    && LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.UseAsyncUpload)
				DordatixOnClosingCleanUp();

			// Subscribers to Closing run here and may set e.Cancel, which decides the branch
			// below.
			base.OnClosing(e);

			if (!e.Cancel)
			{
				// Unhooks the idle handler that InitializeUIEvents added, so no idle pass runs on
				// a frame being torn down.
				System.Windows.Forms.Application.Idle -= new EventHandler(ApplicationIdle);

				foreach(BaseView view in StaticJobViews)
				{
					view.Close();
				}
			}
			else
			{
				// A cancelled close clears the flag set by WndProc, so input handling and view
				// notifications resume.
				IsClosing = false;
			}

		}

		/// <summary>
		/// Shows a modal progress form owned by this frame while the uploader shuts down. The
		/// temporary directory is cleaned afterwards only when TalmeRaActive is set.
		/// </summary>
		private void DordatixOnClosingCleanUp()
		{
			//After the uploader has shut down, make sure that temp directory has been purged - happens only when uploading is also happening.
			Daldaren.UI.Controls.BCCUploaderClosingProgressForm ruuf = new Daldaren.UI.Controls.BCCUploaderClosingProgressForm(FileCommandHandler.BCCServices);
			ruuf.ShowDialog(this);

			//Check the TalmeRaActive flag before cleaning up the directory.
			if (LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.TalmeRaActive)
			{
				FileCommandHandler.BCCServices.CleanTempDirectory();
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
		}

		/// <summary>
		/// Guards against NoChildViews activating the frame again and re-entering this handler. The
		/// flag is cleared after the call either way.
		/// </summary>
		bool _isInsideOnActivated = false;
		protected override void OnActivated(EventArgs e)
		{
			// Each activation of an empty, open frame re-applies the empty-frame state.
			if(!IsClosing && childViews.Count == 0)
			{
				if (!_isInsideOnActivated)
				{
					_isInsideOnActivated = true;
					NoChildViews();
				}
				_isInsideOnActivated = false;
			}

			base.OnActivated(e);
		}

		//Used to notify the application that the ALT key has been processed.
		internal bool AltKeyProcessedByView;

		/// <summary>
		/// Recorded on mouse down. On a middle-button release at exactly this point, MouseUpHandler
		/// treats the click as Escape instead of a pan.
		/// </summary>
		System.Drawing.Point mouseInitPos;

		/// <summary>
		/// Local/global mouse wheel handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseWheelHandler(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Unlike move, down and up, the wheel goes to the view that raised the event rather
			// than to ActiveView. Modifier keys are sampled from Control.ModifierKeys when the
			// event is handled.
			BaseView view = sender as BaseView;
			if (!IsClosing && !IsDisposed && !Disposing && !view.IsDisposed && !view.Disposing)
			{
				bool shiftDown = (Control.ModifierKeys & Keys.Shift) != 0;
				bool controlDown = (Control.ModifierKeys & Keys.Control) != 0;
				bool altDown = (Control.ModifierKeys & Keys.Alt) != 0;
				MouseWheelHandler(view, e, shiftDown, controlDown, altDown);
			}
		}

		/// <summary>
		/// Wheel input goes straight to the view's InputEvent and never to AppPortal. It needs an
		/// initialized view and MouseWheelOk left true.
		/// </summary>
		private void MouseWheelHandler(BaseView view, System.Windows.Forms.MouseEventArgs e, bool shiftDown, bool controlDown, bool altDown)
		{
			if (!IsClosing && view != null && view.Initialized && bMouseWheelOk)
			{
				Daldaren.Shared.UserInput info = this.CompleteMouseDetails(e, shiftDown, controlDown, altDown);
				info.ViewType = view.ViewType;
				info.EventDetails = Daldaren.Shared.UserInput.InputEvent.MouseWheelMove;

                view.InputEvent(info);
            }
		}

		/// <summary>
		/// Local/global mouse move handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseMoveHandler(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The sender is used only for the disposal checks; routing itself follows ActiveView.
			BaseView view = sender as BaseView;
			if (!IsClosing && !IsDisposed && !Disposing && !view.IsDisposed && !view.Disposing)
			{
				//Check for control key events.
				bool shiftDown = (Control.ModifierKeys & Keys.Shift) != 0;
				bool controlDown = (Control.ModifierKeys & Keys.Control) != 0;
				bool altDown = (Control.ModifierKeys & Keys.Alt) != 0;
				MouseMoveHandler(e, shiftDown, controlDown, altDown);
			}
		}

		/// <summary>
		/// Builds a UserInput for the active view and passes it to AppPortal, unless the view is
		/// handling moves directly. For drawing views, a held middle button pans, the device point
		/// becomes a world point (MousePosition), and that world point is snapped to the grid
		/// (Point). The status bar is updated before AppPortal sees the move.
		/// </summary>
		public void MouseMoveHandler(System.Windows.Forms.MouseEventArgs e, bool shiftDown, bool controlDown, bool altDown)
		{
			BaseView view = ActiveView;
			if (!IsClosing && view != null && view.Initialized && !view.IsHandlingDirectMouseMoves && view.ViewRouter != null)
			{
				DrawingView drawingView = ActiveView as DrawingView;
				if (drawingView != null)
				{
					if (e.Button == MouseButtons.Middle)
					{
						drawingView.DoWindowPan();
					}
					Daldaren.Shared.UserInput info = CompleteMouseDetails(e, shiftDown, controlDown, altDown);
					info.ViewType = drawingView.ViewType;
					// At this point info.Point still holds the client pixel position set by
					// CompleteMouseDetails; it is converted here and then overwritten with the
					// snapped value.
					info.MousePosition = drawingView.DPtoWP(new Point((int)info.Point.X, (int)info.Point.Y));
					info.Point = drawingView.InteractiveCursor.AdjustForGridSnapWP(info.MousePosition);
					info.Tolerance = drawingView.WorldPointSelectionTolerance;

					//** STATUS BAR UPDATE **
					MouseMove_UpdateStatusBar(drawingView, e);
					Program.AppPortal.ProcessMouseMove(ref info, drawingView.ViewRouter);
				}
				else
				{
					Daldaren.Shared.UserInput info = CompleteMouseDetails(e, shiftDown, controlDown, altDown);
					// Non-drawing views get client pixel coordinates, with HasPoint set so the
					// engine treats the input as positional.
					info.Details |= Daldaren.Shared.UserInput.InputDetails.HasPoint;
					info.ViewType = view.ViewType;

					Program.AppPortal.ProcessMouseMove(ref info, ActiveViewRouter);
				}
			}
		}

		/// <summary>
		/// For the listed rubber-band cursor types, relative displays are enabled from the cursor's
		/// world start point; any other cursor type disables them. The end point is the snapped
		/// WorldPointEnd when the cursor snapped, otherwise the raw mouse position converted to
		/// world coordinates. For example, a start of (10,5) and a snapped end of (14,8) show that
		/// pair as the cursor's relative positions.
		/// </summary>
		private void MouseMove_UpdateStatusBar(DrawingView drawingView, System.Windows.Forms.MouseEventArgs e)
		{
			DrawingViewCursor lastCurInfo = drawingView.InteractiveCursor;
			if (lastCurInfo.CursorType == Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.SpecialPointWithWindowPan ||
				lastCurInfo.CursorType == Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.UseInteractivePoints ||
				lastCurInfo.CursorType == Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.AllowRngMouse ||
				lastCurInfo.CursorType == Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.HasPoint ||
				lastCurInfo.CursorType == Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.HasPointSlope ||
				lastCurInfo.CursorType == Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.HasPointOrthoMode ||
				lastCurInfo.CursorType == Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.HasPointAndAngle)
			{
				CommandUI.StatusBar.RelativeDisplaysEnable(lastCurInfo.WorldPointStart.X, lastCurInfo.WorldPointStart.Y);
			}
			else
			{
				CommandUI.StatusBar.RelativeDisplaysDisable();
			}

			float startX = lastCurInfo.WorldPointStart.X;
			float startY = lastCurInfo.WorldPointStart.Y;
			PointF mousePoint = lastCurInfo.Snapped ? lastCurInfo.WorldPointEnd : drawingView.DPtoWP(new Point(e.X, e.Y));

			float endX = mousePoint.X;
			float endY = mousePoint.Y;
			CommandUI.StatusBar.SetCursorPositionRelativeXY(startX, startY, endX, endY);

			// With the absolute display option on, the relative XY field shows the end point
			// itself instead of the offset values that HandlePrompts would set.
			if (ViewProperties.DisplayAbsoluteMousePosition)
				CommandUI.StatusBar.SetRelativeXY(endX, endY);
		}

		/// <summary>
		/// Local/global mouse down handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseDownHandler(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The sender is used only for the disposal checks; MouseDownHandler then works on
			// ActiveView.
			BaseView view = sender as BaseView;
			if (!IsClosing && !IsDisposed && !Disposing && !view.IsDisposed && !view.Disposing)
			{
				//Check for control key events.
				bool shiftDown = (Control.ModifierKeys & Keys.Shift) != 0;
				bool controlDown = (Control.ModifierKeys & Keys.Control) != 0;
				bool altDown = (Control.ModifierKeys & Keys.Alt) != 0;
				MouseDownHandler(e, shiftDown, controlDown, altDown);
			}
		}
		/// <summary>
		/// A left click on the properties pane becomes a synthetic left-click UserInput, without a
		/// point, for the active view's router. ResetIdle first queues the active view for an idle
		/// redraw.
		/// </summary>
		private void PropertiesPaneGrid_MouseClick(object sender, MouseEventArgs e)
		{
			this.ResetIdle();

			if (e.Button == MouseButtons.Left && ActiveView != null)
			{
				Daldaren.Shared.UserInput input = new Daldaren.Shared.UserInput();
				input.Details = Daldaren.Shared.UserInput.InputDetails.LeftButtonDown;
				input.EventDetails |= Daldaren.Shared.UserInput.InputEvent.MouseClick | Daldaren.Shared.UserInput.InputEvent.LButton;
				input.ViewType = ActiveView.ViewType;
				Program.AppPortal.ProcessMouseButton(ref input, ActiveViewRouter);
			}
		}
		/// <summary>
		/// Nesting depth of SuspendLayout_Custom; only the outermost suspend and resume touch the
		/// form and the bars.
		/// </summary>
		int suspendCount = 0;
		/// <summary>
		/// Queues an idle redraw, activates the active router, then builds the input. Double clicks
		/// set DoubleClick and UseFirstEntityOnly. An Alt-held left or right press sets
		/// AltKeyProcessedByView so the message filter swallows the matching Alt release. A middle
		/// double-click on a drawing view fits the drawing instead of sending any input. Focus
		/// returns to the view at the end.
		/// </summary>
		public void MouseDownHandler(System.Windows.Forms.MouseEventArgs e, bool shiftDown, bool controlDown, bool altDown)
		{
			if (ActiveView != null && ActiveView.Initialized)
			{
				ResetIdle();
				ActiveViewRouter.Activate();
				Daldaren.Shared.UserInput info = CompleteMouseDetails(e, shiftDown, controlDown, altDown);
				info.Details |= Daldaren.Shared.UserInput.InputDetails.HasPoint;
				// A left or right press, as the commands and views read it (the details name the button on a release too).
				info.LeftButtonDown = e.Button == MouseButtons.Left;
				info.RightButtonDown = e.Button == MouseButtons.Right;

				if (e.Clicks > 1)
				{
					info.Details |= Daldaren.Shared.UserInput.InputDetails.DoubleClick;
					info.UseFirstEntityOnly = true;
				}
				info.ViewType = ActiveView.ViewType;

				if (altDown)
				{
					if (info.LeftButtonDown || info.RightButtonDown)
					{
						AltKeyProcessedByView = true;

					}
				}

				mouseInitPos = e.Location;
				// Checked before any other handling, so a middle double-click never reaches the
				// view's MouseButton or AppPortal.
				if (e.Button == MouseButtons.Middle && e.Clicks == 2
					&& ActiveView as DrawingView != null)
				{
					(ActiveView as DrawingView).ScaleForBestFit();
				}
				else if ((handleLocalMouseEvents && !info.RightButtonDown) || !ActiveView.MouseButton(info))
				{
					Program.AppPortal.ProcessMouseButton(ref info, null);
				}

				ActiveView.Focus();
			}
		}

		/// <summary>
		/// A step for a router that has a view is handled by that view; a step with no view, such
		/// as one from a job-level command, is handled by the frame through HandleCommandStep.
		/// </summary>
		internal void OnCommandStepComplete(Daldaren.Interfaces.IViewRouter viewRouter, Daldaren.Shared.CommandStep step)
		{
			BaseView view = viewRouter?.View as BaseView;
			if (view != null)
			{
				view.OnCommandStepComplete(step);
			}
			else
			{
				HandleCommandStep(step);
			}
		}

		/// <summary>
		/// After the view reacts, the status bar is cleared only when no command is still running,
		/// and reset to the ready prompt only if this frame has child views.
		/// </summary>
		protected void OnSingleClickCommandComplete(Daldaren.Interfaces.IViewRouter viewRouter )
		{
			BaseView view = viewRouter?.View as BaseView;
			if (view != null)
			{
				view.OnSingleClickCommandComplete();
			}

			this.PropertiesPaneGrid.ResetDisplayDesignedDialog = false;
			if (!Program.AppPortal.HasCurrentCommand)
			{
				CommandUI.StatusBar.ClearAll();
				if (childViews.Count > 0)
					CommandUI.StatusBar.ResetCommandPromptToReady();
			}

			UpdateUICommands();
		}

		/// <summary>
		/// Escaping a command closes both modeless popups with Cancel, empties the properties pane
		/// and restores the cursor and status bar. Popups left open would still show the aborted
		/// command's data.
		/// </summary>
		protected void OnCommandAborted(Daldaren.Interfaces.IViewRouter viewRouter)
		{
			BaseView view = viewRouter?.View as BaseView;
			if (view != null)
			{
				view.OnCommandAborted();
			}

			if (ModelessPopupForm != null)
			{
				ModelessPopupForm.DialogResult = DialogResult.Cancel;
				ModelessPopupForm.Close();	
			}

			if (ModelessPopupGrid != null)
			{
				ModelessPopupGrid.DialogResult = DialogResult.Cancel;
				ModelessPopupGrid.Close();	
			}

			if (this.PropertiesPaneGrid != null)
			{
				PropertiesPaneGrid.SelectedObject(null);
			}

			Cursor.Current = Cursors.Default;
			CommandUI.StatusBar.ClearAll();
			CommandUI.StatusBar.ResetCommandPromptToReady();
		}

		/// <summary>
		/// Dispatches to the view by input kind; input types other than the three listed are
		/// ignored.
		/// </summary>
		protected void OnUserInputProcessingComplete(Daldaren.Interfaces.IViewRouter viewRouter, Daldaren.Interfaces.InputType type, bool handled, ref Daldaren.Shared.UserInput input, Daldaren.Shared.Command shortcut)
		{
			switch (type)
			{
				case Daldaren.Interfaces.InputType.MouseButton:
					OnMouseButtonComplete(viewRouter, handled, ref input);
					break;
				case Daldaren.Interfaces.InputType.MouseMove:
					OnMouseMoveComplete(viewRouter, handled, ref input);
					break;
				case Daldaren.Interfaces.InputType.OtherInput:
					OnInputEventComplete(viewRouter, handled, ref input);
					break;
			}
		}

		private void OnInputEventComplete(Daldaren.Interfaces.IViewRouter viewRouter, bool handled,ref Daldaren.Shared.UserInput input)
		{
			BaseView view = viewRouter?.View as BaseView;
			if (view != null)
			{
				view.OnInputEventComplete(handled, ref input);
			}
		}

		private void OnMouseButtonComplete(Daldaren.Interfaces.IViewRouter viewRouter, bool handled, ref Daldaren.Shared.UserInput input)
		{
			BaseView view = viewRouter?.View as BaseView;
			if (view != null)
			{
				view.OnMouseButtonComplete(handled, ref input);
			}
		}

		private void OnMouseMoveComplete(Daldaren.Interfaces.IViewRouter viewRouter, bool handled, ref Daldaren.Shared.UserInput input)
		{
			BaseView view = viewRouter?.View as BaseView;
			if (view != null)
			{
				view.OnMouseMoveComplete(handled, ref input);
			}
		}

		/// <summary>
		/// Key input results always go to the router's view when it has one; type and shortcut are
		/// not used here.
		/// </summary>
		protected void OnKeyInputProcessingComplete(Daldaren.Interfaces.IViewRouter viewRouter, Daldaren.Interfaces.InputType type, bool handled, ref Daldaren.Shared.UserKeyInput input, Daldaren.Shared.Command shortcut)
		{
			BaseView view = viewRouter?.View as BaseView;
			if (view != null)
			{
				view.OnKeyInputComplete(handled, ref input);
			}
		}

		/// <summary>
		/// Returns true when the frame consumed the key, which stops ProcessCmdKey. Precedence:
		/// while the properties pane has focus, only the two Control-with-tag-9 combinations move
		/// focus; otherwise the CommandUI shortcuts run first, then F1 help, then delivery to the
		/// focused active view. Keys a view handles itself (arrow keys, and the tag-9 combinations)
		/// are left unhandled so they reach the view.
		/// </summary>
		public bool CmdKeyHandler(int keyTag, System.Windows.Forms.Keys keyData)
		{
			bool handledByFrame = false;
			// Both flags need keyTag 9 and Control; Shift decides the direction. For example,
			// Control alone sets nextCtrl, Control+Shift sets prevCtrl, and Shift alone sets
			// neither.
			bool nextCtrl = keyTag == 9 && (Control.ModifierKeys & (Keys.Shift | Keys.Control)) == Keys.Control;
			bool prevCtrl = keyTag == 9 && (Control.ModifierKeys & (Keys.Shift | Keys.Control)) == (Keys.Shift | Keys.Control);
			bool bTab = nextCtrl || prevCtrl;
			if (PropertiesPaneDialog != null
				&& PropertiesPaneDialog.ContainsFocus
				)
			{
				if (ActiveView != null && bTab)
				{
					// Moves focus within the properties pane, forward for nextCtrl and backward
					// for prevCtrl, wrapping at the ends.
					handledByFrame = this.SelectNextControl(PropertiesPaneDialog, nextCtrl, false, false, true);
				}
			}
			else if (!CommandUI.CmdKeyHandler(keyTag, keyData))
			{
				// Reads the field, not the property, so F1 help works only after the file handler
				// has been created and never creates it as a side effect.
				if (keyData == System.Windows.Forms.Keys.F1 && fileCommandHandler != null)
				{
					handledByFrame = true;
					ShowHelp(keyData);
				}
				else if (ActiveView != null && ActiveView.ContainsFocus)
				{
					// The arrow checks compare the key code without modifiers, so only the
					// arrow keys pass through to the view here.
					if (activeView.IsHandlingArrowKeys
						&& ((keyData & Keys.KeyCode) == Keys.Left
							|| (keyData & Keys.KeyCode) == Keys.Right
							|| (keyData & Keys.KeyCode) == Keys.Up
							|| (keyData & Keys.KeyCode) == Keys.Down))
					{
						handledByFrame = false;
					}
                    else if (bTab) // This block is to stop the mainframe from intercepting the tab key when it should be going to the DrawingView's tabbing system.
                    {
                        handledByFrame = false;
                    }
                    else
                    {
                        // Any other key becomes a key-down UserKeyInput for the active router and
                        // counts as handled, whatever AppPortal does with it.
                        char asciiChar = Daldaren.Shared.UI.Win32Helper.GetAsciiCharacter(keyTag);
                        Daldaren.Shared.UserKeyInput info = new Daldaren.Shared.UserKeyInput((Keys)keyTag, keyData, asciiChar, ActiveView.ViewType, false);

                        Program.AppPortal.ProcessKeyInput(ref info, ActiveViewRouter);
                        handledByFrame = true;
                    }
				}
			}

			// For key tag 0x12 left unhandled, the bar manager's shortcut codes are replaced with
			// RuntimeDrawingDataManager.AltShortcutKeyCodes.
			if (!handledByFrame && keyTag == 0x12)
			{
				this.CommandUI.BarManager.OfsShortcutKeyCodes = Daldaren.Shared.RuntimeDrawingDataManager.AltShortcutKeyCodes;
			}
			return handledByFrame;
		}

		/// <summary>
		/// Local/global mouse up handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseUpHandler(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The sender is used only for the disposal checks; MouseUpHandler then works on
			// ActiveView.
			BaseView view = sender as BaseView;
			if (!IsClosing && !IsDisposed && !Disposing && !view.IsDisposed && !view.Disposing)
			{
				//Check for control key events.
				bool shiftDown = (Control.ModifierKeys & Keys.Shift) != 0;
				bool controlDown = (Control.ModifierKeys & Keys.Control) != 0;
				bool altDown = (Control.ModifierKeys & Keys.Alt) != 0;
				MouseUpHandler(e, shiftDown, controlDown, altDown);
			}
		}

		/// <summary>
		/// A middle button released where it was pressed is broadcast as Escape and resets the
		/// runtime timer. For example, a press and release at (100,80) escapes, while a release at
		/// (130,80) only ends a pan. A drawing view in direct-move mode ends its pan, and then the
		/// release goes to the view or, as in mouse down, to AppPortal with the active router.
		/// </summary>
		public void MouseUpHandler(System.Windows.Forms.MouseEventArgs e, bool shiftDown, bool controlDown, bool altDown)
		{
			if (ActiveView != null && ActiveView.Initialized)
			{
				DrawingView drawingView = ActiveView as DrawingView;
				Daldaren.Shared.UserInput info = CompleteMouseDetails(e, shiftDown, controlDown, altDown);
				info.Details |= Daldaren.Shared.UserInput.InputDetails.HasPoint;
				// LeftButtonUp is set only for the left button; right and middle releases carry
				// only the button detail from CompleteMouseDetails.
				info.LeftButtonUp = e.Button == MouseButtons.Left;
				info.ViewType = ActiveView.ViewType;

				if (e.Button == MouseButtons.Middle && this.mouseInitPos == e.Location)
				{
					info.EventDetails = Daldaren.Shared.UserInput.InputEvent.Escape;
					this.RuntimeTimerReset();
					NotifyAllOfInputEvent(info);
				}

				if (drawingView != null && drawingView.IsHandlingDirectMouseMoves)
				{
					drawingView.EndWindowPan();
				}

				if (handleLocalMouseEvents || !ActiveView.MouseButton(info))
				{
					Program.AppPortal.ProcessMouseButton(ref info, ActiveViewRouter);
				}
			}
		}

		/// <summary>
		/// Local/global key down handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void KeyDownHandler(object sender, KeyEventArgs e)
		{
			// The sender is used only for the disposal checks.
			BaseView view = sender as BaseView;
			if (!IsClosing && !IsDisposed && !Disposing && !view.IsDisposed && !view.Disposing)
			{
				KeyDownHandler(e);
			}
		}
		/// <summary>
		/// Turns only Escape and Backspace into input events. With Backspace the modifiers are
		/// checked in the order Control, Alt, Shift, so Ctrl+Alt+Backspace becomes ControlKey. All
		/// other keys are left to other paths.
		/// </summary>
		public void KeyDownHandler(KeyEventArgs e)
		{
			bool keyHandled = true;
			if (ActiveView != null && ActiveView.Initialized)
			{
				Daldaren.Shared.UserInput info = new Daldaren.Shared.UserInput();
				info.ViewType = ActiveView.ViewType;
				if (e.KeyCode == Keys.Escape)
				{
					info.EventDetails = Daldaren.Shared.UserInput.InputEvent.Escape;
					this.RuntimeTimerReset();
				}
				else if (e.KeyCode == Keys.Back)
				{
					if (e.Control)
					{
						info.EventDetails = Daldaren.Shared.UserInput.InputEvent.ControlKey;
					}
					else if (e.Alt)
					{
						info.EventDetails = Daldaren.Shared.UserInput.InputEvent.AltKey;
					}
					else if (e.Shift)
					{
						info.EventDetails = Daldaren.Shared.UserInput.InputEvent.ShiftKey;
					}
					else
					{
						info.EventDetails = Daldaren.Shared.UserInput.InputEvent.Backspace;
					}
				}
				else
				{
					keyHandled = false;
				}

				if (keyHandled)
				{
					NotifyAllOfInputEvent(info);
				}
			}
		}

		/// <summary>
		/// Local/global key up handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void KeyUpHandler(object sender, KeyEventArgs e)
		{
			// Only releases of the Control and Shift keys are forwarded, flagged as key-up by the
			// final argument, so a running command can react when a modifier is let go.
			BaseView view = sender as BaseView;
			if (!IsClosing && !IsDisposed && !Disposing && !view.IsDisposed && !view.Disposing)
			{
				if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey)
				{
					char asciiChar = Daldaren.Shared.UI.Win32Helper.GetAsciiCharacter((int)e.KeyCode);
					Daldaren.Shared.UserKeyInput info = new Daldaren.Shared.UserKeyInput(e.KeyCode, e.KeyData, asciiChar, ActiveView.ViewType, true);
					Program.AppPortal.ProcessKeyInput(ref info, ActiveViewRouter);
				}
			}
		}
		#endregion

		#region Timers
		/// <summary>
		/// Environment.TickCount value recorded when the last command started; see
		/// RuntimeTimerElapsed.
		/// </summary>
		long startCommandTime;
		long totalLastCommandExecuteTime;
		/// <summary>
		/// Set by RuntimeTimerReportWhenIdle; DoIdleUpdates then shows the elapsed time once and
		/// clears the flag through RuntimeTimerReset.
		/// </summary>
		bool needTimeReport;
		internal void RuntimeTimerReset()
		{
			startCommandTime = Environment.TickCount;
			needTimeReport = false;
		}
		internal void RuntimeTimerReportWhenIdle()
		{
			needTimeReport = true;
		}

		/// <summary>
		/// Reading this restarts the timer. For example, a start of 10000 with TickCount at 12345
		/// returns 2345 ms and moves the start to 12345, so a second read right after returns about
		/// zero.
		/// </summary>
		long RuntimeTimerElapsed
		{
			get
			{
				long temp = startCommandTime;
				startCommandTime = Environment.TickCount;
				totalLastCommandExecuteTime = startCommandTime - temp;
				return totalLastCommandExecuteTime;
			}
		}

		#endregion

		#region UI Command Processing
		/// <summary>
		/// Shows the dialog that UserMessage.Form asks for, writes the user's answer back into
		/// step.UserMessage, and returns Buttons. When no form is set up but ModalGridStyle is
		/// present, the grid or designed form is shown instead. With neither, Buttons is returned
		/// as it came in.
		/// </summary>
		internal Daldaren.Shared.CommandStep.MessageSettings.MessageButtons ShowUserMessage(Daldaren.Shared.CommandStep step)
		{
			if (step.UserMessage.FormIsSetup())
			{
				if (step.UserMessage.Form == Daldaren.Shared.CommandStep.MessageSettings.MessageForm.OpenFileMessage)
				{
					var openFileDialog = new OpenFileDialog();
					openFileDialog.FilterIndex = 1;
					openFileDialog.Filter = step.UserMessage.Filter;
					openFileDialog.Multiselect = step.UserMessage.EnableMultiSelect;

					// The title is applied only when it is non-empty, so the dialog keeps its
					// default caption otherwise.
					if (step.UserMessage.MessageTitle != null && step.UserMessage.MessageTitle != String.Empty) openFileDialog.Title = step.UserMessage.MessageTitle;

					// An explicit initial directory wins and turns RestoreDirectory off. Without
					// one, the RestoreDirectory option bit decides.
					if (step.UserMessage.InitialDirectory != null)
					{
						openFileDialog.InitialDirectory = step.UserMessage.InitialDirectory;
						openFileDialog.RestoreDirectory = false;
					}
					else
					{
						openFileDialog.RestoreDirectory = ((step.UserMessage.AdditionalOptions & Daldaren.Shared.CommandStep.MessageSettings.MessageOptions.RestoreDirectory) != 0);
					}

					DialogResult result = openFileDialog.ShowDialog();
					// After OK, InitialDirectory becomes the chosen file's folder, so the next
					// file dialog of the command opens there. Cancel sets the directory, file name
					// and file list to null and Buttons to Cancel.
					step.UserMessage.InitialDirectory = (result == DialogResult.OK ? Path.GetDirectoryName(openFileDialog.FileName) : null);
					step.UserMessage.Message = (result == DialogResult.OK ? openFileDialog.FileName : null);
					step.UserMessage.Messages = (result == DialogResult.OK ? openFileDialog.FileNames : null);
					step.UserMessage.Buttons = (result == DialogResult.OK ? Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK : Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel);
				}
				else if (step.UserMessage.Form == Daldaren.Shared.CommandStep.MessageSettings.MessageForm.SaveFileMessage)
				{
					var saveFileDialog = new SaveFileDialog();
					saveFileDialog.FilterIndex = 1;
					saveFileDialog.FileName = step.UserMessage.Message;
					saveFileDialog.Filter = step.UserMessage.Filter;
					saveFileDialog.OverwritePrompt = step.UserMessage.OverwritePrompt;

					if (step.UserMessage.MessageTitle != null && step.UserMessage.MessageTitle != String.Empty) saveFileDialog.Title = step.UserMessage.MessageTitle;

					if (step.UserMessage.InitialDirectory != null)
					{
						saveFileDialog.InitialDirectory = step.UserMessage.InitialDirectory;
						saveFileDialog.RestoreDirectory = false;
					}
					else
					{
						saveFileDialog.RestoreDirectory = ((step.UserMessage.AdditionalOptions & Daldaren.Shared.CommandStep.MessageSettings.MessageOptions.RestoreDirectory) != 0);
					}

					DialogResult result = saveFileDialog.ShowDialog();
					// Same rule as the open dialog: OK stores the chosen folder and file name,
					// Cancel sets both to null.
					step.UserMessage.InitialDirectory = (result == DialogResult.OK ? Path.GetDirectoryName(saveFileDialog.FileName) : null);
					step.UserMessage.Message = (result == DialogResult.OK ? saveFileDialog.FileName : null);
					step.UserMessage.Buttons = (result == DialogResult.OK ? Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK : Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel);
				}
				else if (step.UserMessage.Form == Daldaren.Shared.CommandStep.MessageSettings.MessageForm.WarningMessage)
				{
					// The checkbox state is stored into DontShowMessageAgain only for OK and No;
					// Cancel and other results leave it untouched. The form is disposed here
					// because it was created here.
					Daldaren.Shared.DisplayProperties.CustomWarningForm ccf = new Daldaren.Shared.DisplayProperties.CustomWarningForm(step.UserMessage);
					Daldaren.Utilities.WindowSaver.RegisterWindow(ccf);
					DialogResult result = ccf.ShowDialogEx(this, step.UserMessage.MessagePriority);
					if (result == DialogResult.OK)
					{
						step.UserMessage.DontShowMessageAgain = ccf.Checked;
						step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK;
					}
					else if (result == DialogResult.No)
					{
						step.UserMessage.DontShowMessageAgain = ccf.Checked;
						step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Yes;
					}
					else if (result == DialogResult.Cancel)
					{
						step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel;
					}
					else
					{
						step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.None;
					}
					ccf.Dispose();
				}
				else if (step.UserMessage.Form == Daldaren.Shared.CommandStep.MessageSettings.MessageForm.CustomDialog)
				{
					// A null CustomDialog leaves Buttons unchanged. Only dialogs implementing
					// IRegisterWindow get their placement saved by WindowSaver.
					if (step.UserMessage.CustomDialog != null)
					{
						if(step.UserMessage.CustomDialog is Daldaren.Utilities.WindowSaver.IRegisterWindow)
                        {
							Daldaren.Utilities.WindowSaver.RegisterWindow(step.UserMessage.CustomDialog);
						}
						DialogResult result = step.UserMessage.CustomDialog.ShowDialog(this);
						if (result == DialogResult.OK)
						{
							step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK;
						}
						else if (result == DialogResult.Cancel)
						{
							step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel;
						}
						else
						{
							step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.None;
						}
					}
				}
				else if (step.UserMessage.Form == Daldaren.Shared.CommandStep.MessageSettings.MessageForm.FolderBrowserDialog)
                {
					var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
					folderDialog.ShowNewFolderButton = step.UserMessage.ShowNewFolderButton;

					if (step.UserMessage.MessageTitle != null && step.UserMessage.MessageTitle != String.Empty) folderDialog.Description = step.UserMessage.MessageTitle;

					if (step.UserMessage.InitialDirectory != null)
					{
						folderDialog.SelectedPath = step.UserMessage.InitialDirectory;
					}

					DialogResult result = folderDialog.ShowDialog();

					// Message and SelectedPath both receive the chosen folder; on Cancel both
					// become null.
					step.UserMessage.Message = result == DialogResult.OK ? folderDialog.SelectedPath : null;
					step.UserMessage.SelectedPath = result == DialogResult.OK ? folderDialog.SelectedPath : null;
					step.UserMessage.Buttons = (result == DialogResult.OK ? Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK : Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel);

				}
				else
				{
					bool messageWasSuppressed = false;
					step.UserMessage.Buttons = Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
						this, false, step.UserMessage.MessagePriority, step.UserMessage.Message,
						step.UserMessage.MessageTitle, step.UserMessage.Buttons, step.UserMessage.Form,
						step.UserMessage.AdditionalOptions,
						step.UserMessage.DefaultMessageResult,
						step.UserMessage.IconName, step.UserMessage.NestedMessageCollection,
						step.UserMessage.MessageId, ref messageWasSuppressed);
					// The message is emptied after showing, so passing this step through
					// HandleCommandStep again, which shows only non-empty messages, does not
					// display it a second time.
					step.UserMessage.Message = string.Empty;
					if (messageWasSuppressed)
					{
						// A message suppressed in this call stores the current warning settings,
						// so the user's choice persists.
						Program.Services.SetProgramSetting<Daldaren.Shared.DisplayProperties.WarningProperties>(Daldaren.Shared.DisplayProperties.WarningProperties.GetCurrentWarningSettings);
					}
				}
			}
			else if (step.ModalGridStyle != null)
			{
				LormeNix.UI.Grids.PropertyGridControl modalGrid = null;
				System.Windows.Forms.Form modalForm = null;
				PropertyGridForm modalGridForm = null;
				// PrepareDialog returns a grid control or a designed form; if it returns neither,
				// Buttons stays unchanged.
				PrepareDialog(step, true, out modalGrid, out modalForm);
				if (modalGrid != null || modalForm != null)
				{
					// OK is assumed first and changed to Cancel if the dialog closes any other
					// way.
					step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK;

					if (modalGrid != null)
					{
						modalGridForm = new PropertyGridForm(modalGrid);
						modalGridForm.Initialize(step.ModalGridStyle);
						modalGridForm.Visible = false;//so the toolbar is created, but dialog never displayed.

						if (modalGridForm.ShowDialogEx(this) != DialogResult.OK)
						{
							step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel;
						}
					}
					else
					{
						// A designed-form style is marked as viewed in a designed dialog only
						// while the dialog is open, and unmarked right after.
						bool isDesignedDialog = step.ModalGridStyle.GetType() == typeof(Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle);
						if (isDesignedDialog)
						{
							SetViewedAsDesignedDialog(step.ModalGridStyle.Properties, true);
						}
						if (modalForm.ShowDialog(this) != DialogResult.OK)
						{
							step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel;
						}
						if (isDesignedDialog)
						{
							SetViewedAsDesignedDialog(step.ModalGridStyle.Properties, false);
						}
					}

					if (modalGrid != null)//use null to detect grid dialog.
					{
						// Only complex-list grids are detached and disposed here. Other grid types
						// are released with their form.
						if (step.ModalGridStyle.GetType() == typeof(LormeNix.DisplayProperties.PropertyGridComplexListStyle))
						{
							modalGrid.SetSelectedGridObject(null);
							if (!modalGrid.IsDisposed)
							{
								modalGrid.Dispose();
							}
						}
						// The wrapping grid form is disposed in every grid case; only the
						// complex-list grid control is detached and disposed separately.
						modalGridForm.Dispose();
					}
					else if (modalForm != null)//use null to detect created dialog.
					{
						if (!modalForm.IsDisposed)
						{
							modalForm.Dispose();
						}
					}
				}

			}
			return step.UserMessage.Buttons;
		}

		/// <summary>
		/// Null properties are ignored.
		/// </summary>
		internal void SetViewedAsDesignedDialog(LormeNix.DisplayProperties.DisplayPropertiesBase props, bool designedDialog)
		{
			if (props != null)
			{
				props.InternalSetViewedAsDesignedDialog(designedDialog);
			}
		}

		/// <summary>
		/// The order is fixed: missing values mark the step NotReady before prompts are shown, then
		/// the grid and any message are shown, and finally a requested view change is applied, or
		/// else the UI is refreshed when values were set. A view change takes priority over the
		/// refresh.
		/// </summary>
		private void HandleCommandStep(Daldaren.Shared.CommandStep step)
		{
			if (!step.ValuesSet)
			{
				step.CommandCurrentStatus = Daldaren.Shared.CommandStep.CommandStatus.NotReady;
			}
			HandlePrompts(step);

			HandleGridStep(step);

			if (step.UserMessage.Message != null && step.UserMessage.Message != string.Empty)
			{
				ShowUserMessage(step);
			}


			if (step.ViewChange != null)
			{
				ApplicationFrame.Instance.ProcessViewChange(step.ViewChange, this);
			}
			else if (step.ValuesSet)
			{
				UpdateUICommands();
			}
		}

		/// <summary>
		/// ClearPrompts wins. Otherwise, a Ready step or a NotReady step with a prompt shows the
		/// prompt (if any) and sets the relative XY offset, and a NotReady step without a prompt
		/// clears the bar. For example, Ready with an empty prompt only updates XY, and NotReady
		/// with an empty prompt resets to ready. Without a status bar nothing happens.
		/// </summary>
		internal void HandlePrompts(Daldaren.Shared.CommandStep step)
		{
			if (CommandUI.StatusBar == null)
				return;

			bool commandReady = (step.CommandCurrentStatus == Daldaren.Shared.CommandStep.CommandStatus.Ready);
			bool commandNotReady = !commandReady;
			bool promptIsEmpty = step.Prompt == null || step.Prompt == String.Empty; 

			if (step.ClearPrompts)
			{
				CommandUI.StatusBar.ClearAll();
				CommandUI.StatusBar.ResetCommandPromptToReady();
			}
			else if (commandReady || (commandNotReady && !promptIsEmpty))
			{
				if (!promptIsEmpty)
				{
					CommandUI.StatusBar.SetCommandPrompts(step.CommandName, step.Prompt, step.RelativePositionText);
				}
				CommandUI.StatusBar.SetRelativeXY(step.RelativeXOffset, step.RelativeYOffset);
			}
			else if (commandNotReady)
			{
				CommandUI.StatusBar.ClearAll();
				CommandUI.StatusBar.ResetCommandPromptToReady();
			}
		}
		#endregion
		#region Child Frame Management
		/// <summary>
		/// Called to create a new window which is attached as a child of this window,
		/// or to close a window which is attached to this object.
		/// </summary>
		/// <param name="viewChange"></param>
		/// <returns></returns>
		internal bool ProcessViewChange(Daldaren.Shared.ViewUpdate viewChange)
		{
			// Resetting here makes the cascade offset of new floating windows restart for each
			// separate view change.
			newViewCount = 0;
			SuspendLayout_Custom();
			bool ret = ProcessViewChange_Internal(viewChange);
			ResumeLayout_Custom();
			CommandUI.RebuildUI = true;
			return ret;
		}

		/// <summary>
		/// Follows the OtherView chain recursively and combines the results with AND. A null router
		/// ends the walk and returns false. A Close action leaves its own result false, so a chain
		/// such as InsertNewView followed by Close returns false even when the insert succeeded.
		/// </summary>
		private bool ProcessViewChange_Internal(Daldaren.Shared.ViewUpdate viewChange)
		{
			if (viewChange.ViewRouter == null)
			{
				return false;
			}

			bool r = false;

			switch (viewChange.Action)
			{
				// UpdateUI, InsertNewView and NewViewFrame all go through CreateChildView, which
				// may reuse an existing view.
				case Daldaren.Shared.ViewUpdate.ActionType.UpdateUI:
				case Daldaren.Shared.ViewUpdate.ActionType.InsertNewView:
				case Daldaren.Shared.ViewUpdate.ActionType.NewViewFrame:
					r = CreateChildView(viewChange, true);
					break;
				case Daldaren.Shared.ViewUpdate.ActionType.Close:
					RemoveChildView(viewChange.ViewRouter);
					break;
				case Daldaren.Shared.ViewUpdate.ActionType.Open:
					r = ShowChildView(viewChange);
					break;
			}
			if (viewChange.OtherView != null)
			{
				r &= ProcessViewChange_Internal(viewChange.OtherView);
			}
			return r;
		}

		/// <summary>
		/// Runs only in builds that define DEBUG. It walks the OtherView chain and stops at the
		/// first repeated update or repeated router, so a cyclic chain still ends.
		/// </summary>
		[Conditional("DEBUG")]
		private void DEBUG_ValidateViewChanges(Daldaren.Shared.ViewUpdate viewChange)
		{
			List<Daldaren.Shared.ViewUpdate> viewChanges = new List<Daldaren.Shared.ViewUpdate>();
			do
			{
				if (viewChanges.Contains(viewChange))
				{
					break;
				}
				bool foundThisRouter = false;
				foreach (Daldaren.Shared.ViewUpdate viewU in viewChanges)
				{
					if (viewU.ViewRouter == viewChange.ViewRouter)
					{
						foundThisRouter = true;
						break;
					}
				}
				if (foundThisRouter)
				{
					break;
				}
				viewChanges.Add(viewChange);
				viewChange = viewChange.OtherView;
			} while (viewChange != null);
		}

		private BaseView FindViewToReuse(Daldaren.Shared.ViewUpdate viewChange, Type viewType, bool compareEntities)
		{
			return FindViewToReuse(viewChange, viewType, compareEntities, null);
		}
		/// <summary>
		/// If the matching view is bound to a different router, its subscription moves to the
		/// requested router, so the reused window shows the new content.
		/// </summary>
		private BaseView FindViewToReuse(Daldaren.Shared.ViewUpdate viewChange, Type viewType, bool compareEntities, Type rendererType)
		{
			var viewToReuse = FindViewOfSameType(viewChange, viewType, compareEntities, rendererType);
			if (viewToReuse !=  null && viewToReuse.ViewRouter != viewChange.ViewRouter)
            {
				viewToReuse.ViewRouter.Unsubscribe(viewToReuse);
				viewToReuse.SubscribeToViewRouter(viewChange.ViewRouter);
            }
			return viewToReuse;
		}

		/// <summary>
		/// A match needs the exact view type and the same router FullName; ProjectionViews must
		/// also have the requested renderer type. With compareEntities the first view with the same
		/// EntityName is taken. Without it the loop keeps going, so the last matching view in
		/// childViews wins.
		/// </summary>
		private BaseView FindViewOfSameType(Daldaren.Shared.ViewUpdate viewChange, Type viewType, bool compareEntities, Type rendererType)
		{
			BaseView viewToReuse = null;
			foreach (BaseView subView in ChildViews)
			{
				if (subView.GetType().Equals(viewType)
					&& subView.ViewRouter.FullName == viewChange.ViewRouter.FullName
					)
				{
					if (viewType != typeof(Daldaren.UI.ProjectionView)
								|| (viewType == typeof(Daldaren.UI.ProjectionView)
							&& rendererType == ((subView as ProjectionView).RendererType).GetType()))
					{
						if (compareEntities)
						{
							if (viewChange.ViewRouter.EntityName == subView.ViewRouter.EntityName)
							{
								viewToReuse = subView;
								break;
							}
						}
						else
						{
							viewToReuse = subView;
						}
					}
				}
			}

			return viewToReuse;
		}

		/// <summary>
		/// Shows the wait cursor and restores the previous cursor in finally. When the trigger's
		/// parent properties support library editing, it opens a new unlocked, unsaveable job in
		/// connector style and points the library manager at its portal. It then asks each manager
		/// for an edit view change until one returns one, applies that change, and saves an undo
		/// step when it was locked. Managers are notified of the action in every case.
		/// </summary>
		private void HandleActionCommand(Daldaren.Interfaces.ICommandHandler handler, Daldaren.Shared.CommandStep step)
		{
			System.Windows.Forms.Cursor previousCursor = System.Windows.Forms.Cursor.Current;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				Daldaren.ServiceInterfaces.IEditableLibrarySettings programSettings = ActionTrigger.ParentDisplayProperties as Daldaren.ServiceInterfaces.IEditableLibrarySettings; 
				if(programSettings != null)
				{
					Daldaren.Interfaces.NewJobOptions settingsContainer = new Daldaren.Interfaces.NewJobOptions(programSettings.JobNameForLibraryEdit, UniqueAppID, LormeNix.Settings.JobApplicationStyle.Modeling);
					settingsContainer.LockFile = false;
					settingsContainer.SavingIsAllowed = false;
					// The job style depends on whether truss integration is supported by the
					// application settings.
					settingsContainer.JobStyle =  LormeNix.Settings.ApplicationSettings.ApplicationSupportsTrussIntegration? LormeNix.Settings.JobApplicationStyle.Connector : LormeNix.Settings.JobApplicationStyle.ConnectorPlateMod;
					Daldaren.Interfaces.IViewRouter vr = Program.Services.NewJob(settingsContainer);
					if(vr !=  null)
					{
						Daldaren.ServiceInterfaces.IJobPortalEx ajp = vr.JobPortalEx();
						if(ajp != null)
						{
							Daldaren.Interfaces.IServices_LibraryManager service = Program.Services as Daldaren.Interfaces.IServices_LibraryManager;
							if (service != null)
							{
								service.LibraryManagerSetJobPortal(ajp);
							}
							foreach(object manager in ajp.Managers)
							{
								Daldaren.ServiceInterfaces.IManagePropertyActionViewChange managePropertyChange = manager as Daldaren.ServiceInterfaces.IManagePropertyActionViewChange;
								if(managePropertyChange !=  null)
								{
									bool isLocked = false;
	                                var changeView = managePropertyChange.GetViewChangeForEdit(vr as Daldaren.ServiceInterfaces.IViewRouterEx, ActionTrigger.Action, ActionTrigger.SelectedObjects, ActionTrigger.ParentDisplayProperties, ref isLocked);
									if (changeView != null)
									{
										ProcessViewChange(changeView);
										if (isLocked && service != null)
										{
											service.LibraryManagerSaveUndoStep();
										}
										break;
									}
								}
							}
						}
					}
				}
				Program.Services.LibraryManagerNotifyManagersOfAction(ActionTrigger.Action, ActionTrigger.SelectedObjects, ActionTrigger.ParentDisplayProperties);
			}
			finally
			{
				this.Cursor = previousCursor;
			}
		}

		/// <summary>
		/// A creatable grid is shown modally and its OK or Cancel is written to Buttons. An OK
		/// during a suspended dialog with a trigger also runs the scheme handler's action path.
		/// When no grid can be built, a designed-form style is shown instead and disposed by the
		/// using block.
		/// </summary>
		private void HandleGridStep(Daldaren.Shared.CommandStep step)
		{
			if (step.ModalGridStyle != null)
			{
				PropertyGridForm propertyGridDialog = new PropertyGridForm();
				propertyGridDialog.ShowGridToolbar = ViewProperties.DisplayPropertyGridToolBar;
				if (PropertyGridForm.CanCreateGrid(step.ModalGridStyle) && propertyGridDialog.Initialize(step.ModalGridStyle))
				{
					if (propertyGridDialog != null)
					{
						DialogResult result = propertyGridDialog.ShowDialog(this);
						if (result == DialogResult.OK)
						{
							step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK;
							if (IsDialogSuspended && ActionTrigger != null)
							{
								SchemeCommandHandler.OnDialogSuspended();
								HandleActionCommand(SchemeCommandHandler, step);
							}
						}
						else
						{
							step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel;
						}

						if (!propertyGridDialog.IsDisposed)
						{
							propertyGridDialog.Dispose();
						}

						// Focus returns to the frame after the modal grid closes, if it did not
						// come back by itself.
						if (!this.ContainsFocus)
						{
							this.Focus();
						}
					}
				}
				else
				{
					Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle designedFormStyle = step.ModalGridStyle as Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle;
					if (designedFormStyle != null)
					{
						using (System.Windows.Forms.Form modalForm = designedFormStyle.CreateDesignedForm() as System.Windows.Forms.Form)
						{
							if (modalForm.ShowDialog(this) == DialogResult.OK)
							{
								step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK;
							}
							else
							{
								step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel;
							}
						}
					}
				}
			}
		}
		#endregion

		#region Tool Window

		/// <summary>
		/// Uses the tool window update collection to find updated windows.  Only the profile
		/// or element selection information updates are passed on to the profile tool window.
		/// </summary>
		/// <param name="windowUpdates"></param>
		public void ProcessToolWindowUpdates(Daldaren.Shared.ToolWindowUpdateCollection windowUpdates)
		{
			// A Profile update takes priority; the element selection update is used only when
			// there is no Profile update.
			Daldaren.Shared.ToolWindowUpdate toolUpdate = windowUpdates.GetSingleToolUpdate(Daldaren.Shared.ToolWindowTypes.Profile);
			if (toolUpdate == null)
			{
				toolUpdate = windowUpdates.GetSingleToolUpdate(Daldaren.Shared.ToolWindowTypes.ElementSelectionInformation);
			}

			if (toolUpdate != null)
			{
				profileToolWindow.ToolWindowChange(toolUpdate);
			}
		}

		#endregion
		#region Visual Shortcut Message Filtering
		/// <summary>
		/// Only child views get visual shortcuts; static tool views are skipped.
		/// </summary>
		public void ProcessVisualShortcutUpdates(IEnumerable<Daldaren.Shared.VisualShortcutDetail> visualShortcuts)
		{
			foreach(BaseView view in childViews)
			{
				view.UpdateVisualShortcuts(visualShortcuts);
			}
		}
		#endregion

		#region Keyboard / Mouse Processing

		// CmdKeyHandler forwards the IDM message and gives the ability to hook into the painful CmdKeyProcess method.
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			//Short circuit the ProcessCmdKey if the view is handling direct mouse moves.
			if(ActiveView != null)
			{
				// A view panning with direct mouse moves, or one that takes all command keys,
				// returns false here so default key routing continues without the frame's
				// shortcuts.
				if(ActiveView.IsHandlingDirectMouseMoves || ActiveView.HandleAllCommandKeyProcessing)
				{
					return false;
				}
			}

			// The WParam of the key message is the key tag that CmdKeyHandler and AppPortal work
			// with.
			int keyTag = (int)msg.WParam;

			if (CmdKeyHandler(keyTag, keyData))
				return true;

			return base.ProcessCmdKey (ref msg, keyData);
		}

		#endregion

		#region File Draggability
		/// <summary>
		/// AddChildView hooks this up for drawing views and the frame, and CloseChildView removes
		/// it. Detaching with new delegate instances works because delegates compare by target and
		/// method.
		/// </summary>
		void InitViewDragAndDrop(Control control)
		{
			control.AllowDrop = true;
			control.DragEnter += new DragEventHandler(Control_DragEnter);
			control.DragDrop += new System.Windows.Forms.DragEventHandler(Control_DragDrop);
			control.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(Control_GiveFeedback);
		}

		void DeInitViewDragAndDrop(Control control)
		{
			control.AllowDrop = false;
			control.DragEnter -= new DragEventHandler(Control_DragEnter);
			control.DragDrop -= new System.Windows.Forms.DragEventHandler(Control_DragDrop);
			control.GiveFeedback -= new System.Windows.Forms.GiveFeedbackEventHandler(Control_GiveFeedback);
		}

		/// <summary>
		/// Drops are accepted only when the source allows copying; otherwise Effect stays as it was
		/// and the cursor shows no drop.
		/// </summary>
		private void Control_DragEnter(object sender, DragEventArgs e)
		{
			if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Plain text wins; otherwise the first dropped file is used and any further files are
		/// ignored. Processing is deferred with BeginInvoke, so the drag source is released before
		/// the job input runs.
		/// </summary>
		private void Control_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				string dragFileName = e.Data.GetData(System.Windows.Forms.DataFormats.StringFormat) as string;
				if (dragFileName == null)
				{
					string[] sarray = e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop) as string[];
					if (sarray != null && sarray.Length > 0)
						dragFileName = sarray[0];
				}

				if (dragFileName != null && dragFileName != "")
				{
					Point mouseDropLoc = new Point(e.X, e.Y);
					BeginInvoke(new Action<string, Point>(HandleFileDragDrop), dragFileName, mouseDropLoc);
				}
			}
		}

		private void Control_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;
		}
		/// <summary>
		/// The drop point arrives in screen coordinates. For graphical views it is converted to
		/// client and then world coordinates; other views get the event without a position.
		/// </summary>
		private void HandleFileDragDrop(string dragFileName, Point mouseDropLoc)
		{
			Daldaren.Shared.UserInput info = new Daldaren.Shared.UserInput();
			info.EventDetails = Daldaren.Shared.UserInput.InputEvent.FileDragDrop;
			info.EventArgs = new Daldaren.Shared.UserInputFileDragDropEventArgs(dragFileName);

			if (ActiveView != null)
			{
				info.ViewType = this.ActiveView.ViewType;
				Daldaren.Interfaces.IGraphicalView graphicalView = ActiveView as Daldaren.Interfaces.IGraphicalView;
				if (graphicalView != null)
				{
					Point pointToClient = ActiveView.PointToClient(mouseDropLoc);
					PointF mousePosition = graphicalView.ConvertClientToWorld(pointToClient);
					info.MousePosition = mousePosition;
				}
			}

			Program.AppPortal.ProcessInputEvent(ref info, ActiveViewRouter);
		}
		#endregion

		#region UI Specialization

		/// <summary>
		/// Removed again in OnClosing once a close is not cancelled.
		/// </summary>
		protected void InitializeUIEvents()
		{
			System.Windows.Forms.Application.Idle += new EventHandler(ApplicationIdle);
		}

		protected virtual string GetViewFrameText(Daldaren.Shared.JobInfo jobInfo)
		{
			return viewFrameCreationParams.PeripheralViewName;
		}

		/// <summary>
		/// The icon is picked from the frame's initial view type; any type without a case,
		/// including the main frame's default, gets the application icon.
		/// </summary>
		protected virtual System.Drawing.Icon GetViewFrameIcon()
		{
			System.Drawing.Icon icon = null;
			switch (viewFrameCreationParams.InitialViewType)
			{
				case Daldaren.Shared.ViewType.Elevation:
					icon = Daldaren.Shared.ImageArchiveCustom.GetCommonIcon("elevation.elevationView.ico");
					break;
				case Daldaren.Shared.ViewType.ProjectionView:
					icon = Daldaren.Shared.ImageArchiveCustom.GetCommonIcon("unknown.solidView.ico");
					break;
				case Daldaren.Shared.ViewType.Projection3DWithHidden:
					icon = Daldaren.Shared.ImageArchiveCustom.GetCommonIcon("3D.plottableHiddenLine.ico");
					break;
				case Daldaren.Shared.ViewType.LayoutSheetView:
					icon = Daldaren.Shared.ImageArchiveCustom.GetCommonIcon("sheets.createNewSheet.ico");
					break;
				case Daldaren.Shared.ViewType.Plan:
					icon = Daldaren.Shared.ImageArchiveCustom.GetCommonIcon("MultiFamily.ico");
					break;
				default:
					icon = Daldaren.Shared.ImageArchiveCustom.GetMultiSizeIcon("app.ico");
					break;
			}

			return icon;
		}

		/// <summary>
		/// The title is the frame text followed by the build's MISHD value and is copied to the
		/// ribbon. The null check matters because InitializeForm calls this before
		/// InitializeUIControls creates commandUI.
		/// </summary>
		protected void ResetWindowTitleText()
        {
			string title = GetViewFrameText(ActiveViewRouter?.JobInfo);
			title = string.Format("{0} {1}", title, (new Daldaren.RegData.BuildInfo()).MISHD);
			Text = title;
			if (commandUI != null) commandUI.UpdateRibbonText(title);
		}

		/// <summary>
		/// Makes the frame an MDI container, sets its Name from the security checker, sets up the
		/// help provider and enables dropping on the frame. Any exception skips the remaining steps
		/// without a report.
		/// </summary>
		protected void InitializeForm()
		{
			try
			{

				IsMdiContainer = true;
				Name = Daldaren.Security.SecurityChecker.FullyQualifiedApplicationName;
				ResetWindowTitleText();
				helpProvider = new System.Windows.Forms.HelpProvider();
				helpProvider.HelpNamespace = Daldaren.Configuration.HelpPathInfo.DefaultHelpPath + "\\OFV3.chm";

				// The default help topic stays stored on helpForm until ShowHelp replaces it.
				helpProvider.SetHelpKeyword(helpForm, "msits:" + helpProvider.HelpNamespace + "::/A_Tour_of_the_Menus.htm");
				helpProvider.SetHelpNavigator(helpForm, HelpNavigator.Topic);
				InitViewDragAndDrop(this);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// No commands are added for plan, simulator and subassembly editor views, or for
		/// elevations of 3-D models. Other views get a "dockable view" item carrying the view in
		/// Tag, plus a "view frame" item carrying the view type when CanViewFrame allows it.
		/// </summary>
		public virtual void PopulateTabStripContextCommands(BaseView view , System.Collections.Generic.List<LormeNixTabStrip.TabStripCommand> commands)
		{
			if (view is Planview || view is SimulatorView || view is SubassemblyEditorView)
				return;
			if (view.ViewType == Daldaren.Shared.ViewType.Elevation
				&& view.ViewRouter.ModelStyle == Daldaren.Shared.ModelingStyle.ThreeD)
				return;

			ButtonItem item = new ButtonItem("createDockableView", Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Tab_Context_CreateDockable));
			item.Click += new EventHandler(CreateDockableView_Click);
			item.Icon = RuntimeResourceManager.GetIcon("dockableView.ico");
			item.Tag = view;
			commands.Add(new LormeNixTabStrip.TabStripCommand { Button = item, Group = 1, Index = 1 });

			if (CanViewFrame(view))
			{
				item = new ButtonItem("createViewFrame", Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Tab_Context_CreateViewFrame));
				item.Click += new EventHandler(CreateViewFrame_Click);
				item.Icon = RuntimeResourceManager.GetIcon("viewFrame.ico");
				item.Tag = view.ViewType;
				commands.Add(new LormeNixTabStrip.TabStripCommand { Button = item, Group = 1, Index = 2 });
			}

		}
		/// <summary>
		/// The Tag holds the view; a non-drawing view casts to null and CreateDockableView then
		/// does nothing.
		/// </summary>
		private void CreateDockableView_Click(object sender, EventArgs e)
		{
			var drawingView = (sender as ButtonItem).Tag as DrawingView;
			CreateDockableView(drawingView);
		}

		/// <summary>
		/// Opens the same entity in a new router flagged ForceNewWindow. It counts the job's
		/// subscribed routers that are not static views; when more than one remains, the original
		/// view is closed so the dockable copy replaces it. For example, a plan view plus this
		/// elevation gives 2 and closes the elevation, while a lone view is kept.
		/// </summary>
		public void CreateDockableView(DrawingView view)
		{
			if (view != null)
			{
				var newRouter = view.ViewRouter.JobPortal().NewViewRouter(view.ViewRouter.ViewedEntity);
				newRouter.RequestedViewAttributes = Daldaren.Shared.ViewOptions.ForceNewWindow;
				Daldaren.Shared.ViewUpdate nvu = new Daldaren.Shared.ViewUpdate(newRouter, Daldaren.Shared.ViewUpdate.ActionType.InsertNewView, view.ViewType);
				int count = 0;
				foreach(Daldaren.ServiceInterfaces.IViewRouterEx subview in view.ViewRouter.JobPortalEx().SubscribedViews)
				{
					bool found = false;
					foreach(BaseView sview in this.StaticJobViews)
					{
						if( sview.ViewRouter == subview )
						{
							found = true;
							break;
						}
					}
					if( !found )
						count++;
				}
				if( count > 1 )
					view.Close();
				ProcessViewChange(nvu);
			}
		}

		private void CreateViewFrame_Click(object sender, EventArgs e)
		{
			var viewType = (Daldaren.Shared.ViewType)(sender as ButtonItem).Tag;
			CreateViewFrame(viewType);
		}

		/// <summary>
		/// Plan, simulator and subassembly editor views, any view in a peripheral frame, the
		/// frame's own initial view type and 3-D elevations all return false.
		/// </summary>
		public bool CanViewFrame(BaseView view)
		{
			if (view is Planview || view is SimulatorView || view is SubassemblyEditorView)
				return false;

			if (IsPeripheralViewFrame)
				return false;

			//Cannot create a view frame in case what we want to create is the same view that this MainFrame represents
			if(this.ViewFrameOptions.InitialViewType == view.ViewType)
				return false;
			//cannot create snapshot of a ThreeD all view to ViewFrame.
			if (view.ViewType == Daldaren.Shared.ViewType.Elevation
				&& view.ViewRouter?.ModelStyle == Daldaren.Shared.ModelingStyle.ThreeD)
				return false;

			return true;
		}

		/// <summary>
		/// Collects every child view of the requested type, skipping plan views, and links one
		/// InsertNewView update per view. The walk is newest first and each new update points back
		/// to the previous one, so for views A, B, C (C newest) the chain starts at A. The new
		/// frame is created before the originals close, and this frame then goes behind it.
		/// </summary>
		public void CreateViewFrame(Daldaren.Shared.ViewType viewFrameType)
		{
			Daldaren.Shared.ViewUpdate viewUpdate = null;
			var viewsToClose = new System.Collections.Generic.List<BaseView>();
			foreach (BaseView view in Enumerable.Reverse(ChildViews.ToArray()))
			{
				if (view is Planview) //Planview can only exist on main frame, so exclude this type here regardless of the new view type.
					continue;
				if (view.ViewType == viewFrameType && CanViewFrame(view))
				{
					viewUpdate = new Daldaren.Shared.ViewUpdate(view.ViewRouter.JobPortal().NewViewRouter(view.ViewRouter.ViewedEntity), Daldaren.Shared.ViewUpdate.ActionType.InsertNewView, view.ViewType)
					{
						Object = view.GetAdditionalViewUpdateData(),
						OtherView = viewUpdate
					};
					viewsToClose.Add(view);
				}
			}
			if (viewUpdate != null)
			{
				ApplicationFrame.Instance.CreateAndLoadViewFrame(viewUpdate);
				foreach (BaseView viewToClose in viewsToClose)
				{
					CloseChildView(viewToClose);
				}
				SendToBack();
			}
		}	

		/// <summary>
		/// Nestable suspend. For example, two suspends and one resume leave layout suspended, and
		/// the second resume performs layout and resumes the bars.
		/// </summary>
		internal void SuspendLayout_Custom()
		{
			if (suspendCount == 0)
			{
				if (commandUI != null) commandUI.SuspendBarLayout();
				SuspendLayout();
			}
			suspendCount++;
		}

		internal void ResumeLayout_Custom()
		{
			suspendCount--;
			if (suspendCount == 0)
			{
				ResumeLayout(false);
				PerformLayout();
				if (commandUI != null) commandUI.ResumeBarLayout();
			}
			// An extra resume takes the count to -1, skips the layout, and is clamped back to
			// zero, so a later suspend still starts a fresh outer level.
			suspendCount = Math.Max(suspendCount,0);
		}

		/// <summary>
		/// The dock container is looked up by the view's Text. If it is the only item on its bar,
		/// the whole bar is closed; otherwise only the item is removed. A view without a dock item
		/// is closed directly.
		/// </summary>
		private void CloseChildView(BaseView childView)
		{
			if (childView is DrawingView)
			{
				DeInitViewDragAndDrop(childView);
			}

			DockContainerItem dockItem = CommandUI.FindBarItem<DockContainerItem>(childView.Text);

			if (dockItem != null)
			{
				Bar earliestVisibleBarParent = dockItem.ContainerControl as Bar;
				if (earliestVisibleBarParent != null && earliestVisibleBarParent.Items.Count == 1)
				{
					earliestVisibleBarParent.CloseBar();
				}
				else
				{
					earliestVisibleBarParent.Items.Remove(dockItem);
				}
			}
			else
			{
				childView.Close();
			}
		}
		/// <summary>
		/// Requests both a refresh and a full rebuild; CommandUI acts on the flags later.
		/// </summary>
		internal void RebuildUICommands()
		{
			commandUI.UpdateUI = true;
			commandUI.RebuildUI = true;
		}

		internal void UpdateUICommands()
		{
			commandUI.UpdateUI = true;
		}

		/// <summary>
		/// Clears the flag that makes ActiveView return null, so a new view can become active
		/// again.
		/// </summary>
		public void ChildViewCreated(BaseView view)
		{
			lastViewClosing = false;
		}

		/// <summary>
		/// Removes the view, drops it as the active view, cancels its pending idle redraw and
		/// broadcasts the change. If it was the last view, the frame switches to its empty state;
		/// otherwise the newest remaining view is activated.
		/// </summary>
		public void ChildViewClosing(BaseView view)
		{
			// make sure the child is removed from the childview list.
			if (childViews.Contains(view))
				childViews.Remove(view);

			if (activeView == view)
				activeView = null;

			CancelAppIdleBufferUpdate(view);
			TriggerActiveViewChange();

			if (childViews.Count == 0)
			{
				//Adjust the user interface appropriately.
				RebuildUICommands();
				NoChildViews();
			}
			else if (activeView == null)
            {
				ChildViews[ChildViews.Count - 1].ActivateView();
            }
		}

		/// <summary>
		/// Lenders found by InitializeExternalControls; UpdateExternalControls passes each a
		/// router, or null from NoChildViews.
		/// </summary>
		List<Daldaren.Interfaces.ExternalUI.IExternalControlLender> _externalControlLenders;
		public void UpdateExternalControls(Daldaren.Interfaces.IViewRouter viewRouter)
        {
            foreach (var lender in _externalControlLenders)
            {
				lender.UpdateControls(viewRouter);
            }
        }

		/// <summary>
		/// Puts the frame into its no-view state. The flag makes ActiveView return null, static
		/// views and external controls are cleared, and the snapshot is reset so the next view
		/// always triggers a change notification.
		/// </summary>
		public void NoChildViews()
		{
			SuspendLayout_Custom();
			//Child views are to be cleared.
			lastViewClosing = true;
			UpdateUICommands();

			this.VisibilitySwitches.ClearSwitchNodes();

			foreach (BaseView view in StaticJobViews)
			{
				view.OnClear();
			}

			UpdateExternalControls(null);

			if (this.propertiesPaneGrid != null && this.propertiesPaneGrid.GetSelectedGridObject() != null)
				PropertiesPaneGrid.SelectedObject(null);

			profileToolWindow.ToolWindowChange(Daldaren.Shared.ToolWindowUpdate.EmptyInstance(Daldaren.Shared.ToolWindowTypes.ElementSelectionInformation));

			if (CommandUI.StatusBar != null) 
				CommandUI.StatusBar.ClearAll();

			lastJobData = JobComparisonData.Empty;
			lastViewedObjectInfo = null;
			ResetWindowTitleText();
			ResumeLayout_Custom();
		}
		#region UI Controls
		TrussSyncControl trussSyncCtrl;
		public TrussSyncControl TrussSync
		{
			get => trussSyncCtrl;
		}

		ExplorerControl explorerCtrl;
		public ExplorerControl ExplorerControl
		{
			get => explorerCtrl;
		}

		SearchAndView searchAndView;
		public SearchAndView SearchAndView
        {
			get => searchAndView;
        }

		ThumbnailView thumbnailView;
		public ThumbnailView ThumbnailView
		{
			get => thumbnailView;
		}

		NimbusBrowserView nimbusBrowserView;
        public NimbusBrowserView NimbusBrowserView
        {
			get => nimbusBrowserView;
        }

		#endregion

		/// <summary>
		/// Builds the command interface first, then the visibility tree, tool windows, static views
		/// and properties pane, registering each with the visibility manager inside one layout
		/// suspension. Viewer applications get no tool palette or quick command box. MiveLor gets
		/// the explorer; otherwise truss sync is created only when LormeNixConnect is licensed and
		/// the current configuration is not TrussView.
		/// </summary>
		protected virtual void InitializeUIControls()
		{
			SuspendLayout_Custom();
			commandUI = new CommandInterface(this);
			EnableGlass = false;
			visibilityTree = new VisibilitySwitches();
			visibilityTree.Initialize(this);
			VisibilityManager.Register(visibilityTree);

			if (!Daldaren.Security.SecurityChecker.IsViewerApplication)
			{
				toolPaletteControl = new ToolPaletteControl(this);
				VisibilityManager.Register(toolPaletteControl);
				quickCommandWrapper = new Daldaren.UI.Controls.Ribbon.QuickCommandHelper(this);
				VisibilityManager.Register(quickCommandWrapper.QuickInputControl);
			}

			jobTree = new JobTreeView(this);
			VisibilityManager.Register(jobTree);

			if (!Daldaren.Security.SecurityChecker.IsMiveLor)
			{
				if (Daldaren.Security.SecurityChecker.IsOptionSelected(Daldaren.Security.LicenseCategory.LormeNixConnect) &&
						!Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussView))
				{
					trussSyncCtrl = new TrussSyncControl(this);
					VisibilityManager.Register(trussSyncCtrl);
				}
			}
			else
			{
				explorerCtrl = new ExplorerControl(this);
				VisibilityManager.Register(explorerCtrl);
			}

			InitializeExternalControls();

			//HACK: Needed for certain dialogs to have access during Framer only.
			AddStaticJobView(jobTree);

			searchAndView = new SearchAndView(this);
			VisibilityManager.Register(searchAndView);
			AddStaticJobView(searchAndView);
			searchAndView.CreateAllSupplimentalViews();

			thumbnailView = new ThumbnailView(this);
			VisibilityManager.Register(thumbnailView);
			AddStaticJobView(thumbnailView);

			// On the domain path creation errors are caught and reported in a message; off the
			// domain the browser is created without that guard.
			if (Daldaren.Security.SecurityChecker.IsLicensedForNimbusIntegration)
			{
				bool isSuccessPosted = false;
				if (Daldaren.Security.DomainChecker.IsOnLormeNixDomain)
				{
					isSuccessPosted = true;
				}
				if (isSuccessPosted)
                {
					try
                    {
						nimbusBrowserView = new NimbusBrowserView(this);
						VisibilityManager.Register(nimbusBrowserView);
						AddStaticJobView(nimbusBrowserView);
					}
					catch
                    {
						Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Question, "Something is wrong with the nimbus browser and it has not bee attached to the views.", "Error with Nimbus", Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK, "NimbusError");
                    }
                }
				else
                {
					nimbusBrowserView = new NimbusBrowserView(this);
					VisibilityManager.Register(nimbusBrowserView);
					AddStaticJobView(nimbusBrowserView);
				}
			}
  
			// The embedded properties pane uses a single-list style with no OK, Cancel or status
			// bar, since it lives inside a dock window rather than a dialog.
			LormeNix.DisplayProperties.PropertyGridSingleListStyle modalStyle = new LormeNix.DisplayProperties.PropertyGridSingleListStyle("Properties", new LormeNix.DisplayProperties.PropertyGridListContainer(), "ListName", LormeNix.DisplayProperties.PropertyGridSingleListHeaderStyle.None);
			modalStyle.ShowOk = false;
			modalStyle.ShowCancel = false;
			modalStyle.ShowStatusBar = false;

			propertiesPaneGrid = new ModelessPropertyGrid(this, modalStyle);
			propertiesPaneGrid.MouseClick += new MouseEventHandler(PropertiesPaneGrid_MouseClick);

			this.CommandUI.BarManager.InitializeCallBacks();

			propertiesPaneDialog = new PropertyGridForm(propertiesPaneGrid);
			propertiesPaneDialog.Initialize(modalStyle);
			// Making the form a non-top-level, borderless control lets it be hosted inside a
			// docked container.
			propertiesPaneDialog.TopLevel = false;
			propertiesPaneDialog.FormBorderStyle = FormBorderStyle.None;
			VisibilityManager.Register(propertiesPaneDialog);

			ApplyUIProgramSettings();

			profileToolWindow = new Daldaren.UI.Controls.MemberProfile(this);
			VisibilityManager.Register(profileToolWindow);
			ResumeLayout_Custom();
		}

        /// <summary>
        /// Scans the current directory for assemblies matching "*ExternalControls*.dll" and creates
        /// each IExternalControlLender type through its parameterless constructor. Only lenders
        /// that are enabled and have at least one control are kept, with their controls registered.
        /// A lender whose creation or query throws is skipped silently.
        /// </summary>
        private void InitializeExternalControls()
        {
			_externalControlLenders = new List<Daldaren.Interfaces.ExternalUI.IExternalControlLender>();
			var types = Daldaren.Reflection.ReflectionHelper.FindComponents(".", "*ExternalControls*.dll");

			foreach (var type in types.DiscoverAll(typeof(Daldaren.Interfaces.ExternalUI.IExternalControlLender)))
			{
				try
				{
					Daldaren.Interfaces.ExternalUI.IExternalControlLender lender = System.Activator.CreateInstance(type) as Daldaren.Interfaces.ExternalUI.IExternalControlLender;
					if (lender != null && lender.ShouldEnableControls && lender.RegisteredControls.Count() > 0)
					{
						foreach (var control in lender.RegisteredControls)
						{
							VisibilityManager.Register(control);
						}
						_externalControlLenders.Add(lender);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		public void ClearAllJobControls()
		{
			if (explorerCtrl != null)
			{
				explorerCtrl.Clear();
			}
		}
		/// <summary>
		/// Applies the toolbar and UCS settings. The UCS pen and brush are static on DrawingView,
		/// so setting them to null affects every frame.
		/// </summary>
		public void ApplyUIProgramSettings()
		{
			bool showToolBar = ViewProperties.DisplayPropertyGridToolBar;
			if (this.propertiesPaneGrid != null)
			{
				this.propertiesPaneGrid.ShowToolBar = showToolBar;
			}

			if (this.commandUI != null)
			{
				this.commandUI.ApplyUIProgramSettings();
			}

			displayUCSSymbol = ViewProperties.DrawUCSIcon;
			DrawingView.PenUCS = null;
			DrawingView.BrushUCS = null;
		}
		public Daldaren.Shared.UICommandArgs UICommands()
		{
			return UICommands(ActiveView, false);
		}
		/// <summary>
		/// A null view asks for job-level commands. Otherwise the view's router is activated for
		/// the query and the previously current router is reactivated afterwards, so asking for a
		/// context menu does not change the active view.
		/// </summary>
		public Daldaren.Shared.UICommandArgs UICommands(BaseView view, bool forContextUse)
		{
			Daldaren.Shared.UICommandArgs properties;
			if (view == null)
			{
				properties = new Daldaren.Shared.UICommandArgs(Daldaren.Shared.ViewType.Job, forContextUse);
				Program.AppPortal.UICommands(properties, null);
			}
			else
			{
				Daldaren.Interfaces.IViewRouter currentViewActivated = view.ViewRouter.CurrentView;

				// reset the active view to the desired object
				if (view.ViewRouter != currentViewActivated)
				{
					view.ViewRouter.Activate();
				}

				properties = new Daldaren.Shared.UICommandArgs(view.ViewType, forContextUse);
				Program.AppPortal.UICommands(properties, view.ViewRouter);

				// set the ui view back
				if (view.ViewRouter.CurrentView != currentViewActivated)
				{
					currentViewActivated.Activate();
				}
			}

			return properties;
		}

		/// <summary>
		/// Performs the updates that wait for the application to become idle:
		/// buffered view updates, the idle and auto save status and the runtime timer.
		/// </summary>
		public void DoIdleUpdates()
		{
			bool isIdle = lazyWindowsBufferUpdates.Count == 0;
			List<BaseView> viewsToUpdate = new List<BaseView>();
            Daldaren.Shared.AutomationHelper.SetIdle(isIdle);
            
			Program.Services.SetIdle(isIdle);

			if (ActiveView == null && ChildViews.Count > 0)
			{
				ActiveView = ChildViews[ChildViews.Count - 1];
				ActiveView.ActivateView();
			}

			#region Update views

			if (lazyWindowsBufferUpdates.Count > 0)
			{
                // Views already closing are dropped. The buffer is cleared before redrawing, so
                // views that ask for another redraw during this pass wait for the next idle.
                viewsToUpdate = lazyWindowsBufferUpdates.Where(view => !view.IsClosing).ToList();
				lazyWindowsBufferUpdates.Clear();

				ReOrderViewsToUpdate(viewsToUpdate);

				foreach (BaseView v in viewsToUpdate)
				{
					v.OnAppIdleBufferUpdate();
				}
			}
			#endregion
			Program.Services.OnIdleProcessing();
			
			commandUI.Application_Idle();

			// AUTO SAVE //
			int idleTime = Program.Services.GetIdleTime();
            commandUI.StatusBar?.SetIdleTimerString("Idle for: " + (idleTime).ToString() +"s");

            // With zero idle time, the jobs of the views just redrawn are marked ready for
            // auto-save.
            if (idleTime == 0 && viewsToUpdate.Count > 0)
			{
				foreach(BaseView vu in viewsToUpdate)
				{
					if (vu.ViewRouter != null)
						vu.ViewRouter.JobPortalEx().AutoSaveReady = true;
				}
			}
			string msg;
			bool isAutosaveImportant;
			idleTime = Program.Services.GetAutoSaveTime(out isAutosaveImportant);
			// The value int.MaxValue reports "complete" when an initialized view is active and
			// "not active" otherwise.
			if (idleTime == int.MaxValue)
			{
				if (ActiveView != null && ActiveView.Initialized)
				{
					msg = "Auto save complete";
				}
				else
				{
					msg = "Auto save not active";
				}
			}
			else if (isAutosaveImportant)
			{
				// Math.Abs strips a sign from the value; for example, -30 reads "Auto save blocked
				// (30s)".
				msg = "Auto save blocked (" + Math.Abs(idleTime) + "s)";
			}
			else
			{
				msg = "Next auto save in: " + Math.Abs(idleTime) + "s";
			}
			commandUI.StatusBar?.SetAutosaveTimerString(msg, isAutosaveImportant);

			// RUNTIME TIMER //
			if (needTimeReport)
			{
				//reset now that the command has already been executed.
				float value = (float)Math.Round((this.RuntimeTimerElapsed / 1000F), 2);
				CommandUI.StatusBar.SetRuntimeTimerStrings("Last action: " + value + "s");
				RuntimeTimerReset();
			}

			Daldaren.Shared.DebugTools.StatusListener.UpdateStatus("Idle");

            // Checked again because the pass itself may have queued new redraws.
            isIdle = lazyWindowsBufferUpdates.Count == 0;
            Daldaren.Shared.AutomationHelper.SetIdle(isIdle);
            Program.Services.SetIdle(isIdle);
        }

		/// <summary>
		/// modifies an existing view buffer by moving the material list views
		/// to the end of the list if needed.
		/// </summary>
		/// <param name="views">the views buffer to modify</param>
		private void ReOrderViewsToUpdate(List<BaseView> views)
		{
			if (!views.Any(e => e.ViewType == Daldaren.Shared.ViewType.LayoutSheetView))
				return;

			var schematicViewList = views.OrderBy(v => v.ViewType == Daldaren.Shared.ViewType.LayoutSheetView).ToList();
			
			views.Clear();
			views.AddRange(schematicViewList);
		}

		/// <summary>
		/// The event called when application is in idle.
		/// </summary>
		/// <remarks>
		/// Unlike overloaded method ApplicationIdle(), this method is defined to match
		/// the prototype specified by the MSDN library. This method behaves as a wrapper
		/// to the overloaded method ApplicationIdle() by enforcing the behavior specific
		/// to the MSDN library.
		/// </remarks>
		/// <param name="sender">the source of the event.</param>
		/// <param name="args">The EventArgs that contains event data.</param>
		private void ApplicationIdle(object sender, System.EventArgs args)
		{
			// While PauseAppIdle is set, idle passes are skipped entirely, including buffered
			// redraws and status updates.
			if (!PauseAppIdle)
			{
				ApplicationIdle();
			}
		}

		internal bool PauseAppIdle;

		/// <summary>
		/// Is called when the apps gets idle.
		/// </summary>
		/// <remarks>
		/// This method is defined purposely instead of the overloaded method ApplicationIdle
		/// to keep it open for customization based on the application type in the
		/// future if required for so.
		/// </remarks>
		protected virtual void ApplicationIdle()
		{
			DoIdleUpdates();
		}

		/// <summary>
		/// Resets the idle time counter
		/// </summary>
		public void ResetIdle()
		{
			// Queues the initialized active view for an idle redraw; DoIdleUpdates reports the
			// frame as not idle while any view is queued.
			if (ActiveView != null && ActiveView.Initialized)
			{
				RequestAppIdleBufferUpdate(ActiveView);
			}
		}

		/// <summary>
		/// Called to put a view on the idle stack for an internal update.
		/// </summary>
		/// <param name="lazyView"></param>
		public void RequestAppIdleBufferUpdate(BaseView lazyView)
		{
			// Duplicates are ignored, so a view is redrawn at most once per idle pass.
			if (!lazyWindowsBufferUpdates.Contains(lazyView))
			{
				lazyWindowsBufferUpdates.Add(lazyView);
			}
		}

		/// <summary>
		/// Called to cancel a view to get an idle based update.
		/// </summary>
		/// <param name="lazyView"></param>
		public void CancelAppIdleBufferUpdate(BaseView lazyView)
		{
			// Used when a view closes so the idle pass never redraws it.
			if (lazyWindowsBufferUpdates.Contains(lazyView))
			{
				lazyWindowsBufferUpdates.Remove(lazyView);
			}
		}

		//List of views which need an idle processing update.
		List<BaseView> lazyWindowsBufferUpdates = new List<BaseView>();

		/// <summary>
		/// Updates the ActiveView zoom and creates bookmarks when the active view
		/// is a DrawingView type.
		/// </summary>
		/// <param name="zoomRect">A <c>RectangleF</c> object defining the new zoom window.</param>
		public void UpdateActiveViewZoom(RectangleF zoomRect)
		{
			// The bookmark is pushed after rescaling, so the zoom stack records the new zoom.
			// Views other than drawing views are ignored.
			if (ActiveView is DrawingView)
			{
				var drawingView = ActiveView as DrawingView;
				drawingView.SetScale(zoomRect);
				drawingView.Invalidate(true);
				drawingView.ZoomStack.Add(drawingView.Bookmark);
			}
		}

		/// <summary>
		/// Returns true if it needs to perform a valid update, otherwise AppPortal will break process in garbage.
		/// </summary>
		/// <param name="viewRouter"></param>
		/// <returns></returns>
		public bool UpdateWindows(Daldaren.Interfaces.IViewRouter viewRouter)
		{
			// Returns SetJob's result: true when at least one static view reported an update.
			return SetJob(viewRouter);
		}

		/// <summary>
		/// Ensure that the UI thread is not left messed up by a series of child view events.
		/// </summary>
		/// <param name="viewToClose"></param>
		public void CloseView(BaseView viewToClose)
		{
			//Bindings may complain if this performs the close.
			System.Action action = new System.Action(() =>
			{
				lazyWindowsBufferUpdates.Remove(viewToClose);
				viewToClose.Close();
			});
			BeginInvoke(action);
		}

		/// <summary>
		/// Called by the programSettings service to Modify the current UserMode.
		/// </summary>
		/// <param name="userMode"></param>
		/// <returns></returns>
		public bool UserModeChanged(LormeNix.Settings.UserMode userMode)
		{
			if (Program.Services != null)
			{
				LormeNix.Settings.UserMode userModeToSet = Program.Services.CurrentUserMode;
				if (Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
					Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Warning,
					LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.User_Mode_Change_Verify_Dialog_Warning_Question),
					Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.User_Mode_Change_Verify_Dialog_Title),
					Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.YesNo, false,
					LocalizedStrings.Strings.ID.User_Mode_Change_Verify_Dialog_Warning_Question.ToString())
					== Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Yes)
				{
					userModeToSet = userMode;
				}
				if (Program.Services.CurrentUserMode != userModeToSet)
				{
					Program.Services.CurrentUserMode = userModeToSet;
				}
			}
			if (!IsClosing)
			{
                // This code handles the mode's changes
                SuspendLayout_Custom();

                ((LormeNix.UI.Grids.PropertyGridControl)propertiesPaneGrid).RefreshGrid();
				RebuildUICommands();
				ActiveView?.Activate();
				ResumeLayout_Custom();
			}
			return true;
		}

		/// <summary>
		/// Copies the UI settings to CommandUI and restores the ribbon, search box and tab strip
		/// state from the creation options, the reverse of what ViewFrameOptions reads.
		/// </summary>
		internal void LoadCustomDialogOptions()
		{
			if(commandUI!=null)
			{
				CommandInterface.ShowShortcutKeysInToolTips = ApplicationFrame.UISettings.ShowShortcutKeysInToolTips;
				commandUI.AlwaysShowFullMenus = ApplicationFrame.UISettings.AlwaysShowFullMenus;
				commandUI.ShowFullMenusOnHover = ApplicationFrame.UISettings.ShowFullMenusOnHover;
				commandUI.ShowToolTips = ApplicationFrame.UISettings.ShowToolTips;
				commandUI.ApplyUIProgramSettings();
				commandUI.RibbonExpanded = !viewFrameCreationParams.MinimizeRibbon;
				commandUI.SearchRibbonBoxVisible = viewFrameCreationParams.SearchRibbonVisible;
				commandUI.SearchRibbonDropdownVisible = viewFrameCreationParams.SearchRibbonDropdownVisible;
				((Control)commandUI.TabStrip).Dock = viewFrameCreationParams.TabStripDockedBottom ? DockStyle.Bottom : DockStyle.Top;
			}
		}

		/// <summary>
		/// Both point fields start as client pixel coordinates. At most one button flag is set,
		/// then the modifier flags are added; F2 held (GetKeyState negative) adds
		/// ForceAllSelection, and the wheel delta sign adds the direction. For example, Shift with
		/// the left button and no wheel gives LeftButtonDown and ShiftIsDown.
		/// </summary>
		public Daldaren.Shared.UserInput CompleteMouseDetails(System.Windows.Forms.MouseEventArgs e, bool shiftDown, bool controlDown, bool altDown)
		{
			Daldaren.Shared.UserInput info = new Daldaren.Shared.UserInput();
			info.MousePosition = new PointF(e.X, e.Y);
			info.Point = new PointF(e.X, e.Y);
			if (e.Button == MouseButtons.Left)
			{
				info.Details = Daldaren.Shared.UserInput.InputDetails.LeftButtonDown;
			}
			else if (e.Button == MouseButtons.Right)
			{
				info.Details = Daldaren.Shared.UserInput.InputDetails.RightButton;
			}
			else if (e.Button == MouseButtons.Middle)
			{
				info.Details = Daldaren.Shared.UserInput.InputDetails.MiddleButton;
			}

			if (shiftDown)
				info.Details |= Daldaren.Shared.UserInput.InputDetails.ShiftIsDown;

			if (controlDown)
				info.Details |= Daldaren.Shared.UserInput.InputDetails.ControlIsDown;

			if (altDown)
				info.Details |= Daldaren.Shared.UserInput.InputDetails.AltIsDown;

			if ((Daldaren.Shared.UI.Win32Helper.GetKeyState((int)Keys.F2)) < 0)
				info.Details |= Daldaren.Shared.UserInput.InputDetails.ForceAllSelection;

			if (e.Delta > 0)
				info.Details |= Daldaren.Shared.UserInput.InputDetails.WheelForward;
			else if (e.Delta < 0)
				info.Details |= Daldaren.Shared.UserInput.InputDetails.WheelBack;

			return info;
		}

		/// <summary>
		/// The active view gets the event first unless handleLocalMouseEvents is set; AppPortal
		/// receives it, without a router, only if the view did not take it. Requires ActiveView to
		/// be non-null.
		/// </summary>
		private void NotifyAllOfInputEvent(Daldaren.Shared.UserInput info)
		{
			//Notify all that this event was directed to no particular recipient.
			if (handleLocalMouseEvents || !ActiveView.InputEvent(info))
			{
				Program.AppPortal.ProcessInputEvent(ref info);
			}
		}

		/// <summary>
		/// Called by the command interface to start/ display the help engine for the current view.
		/// The file_name of the help is via the window's HelpTopicName property.
		/// With the shift key, the window's SelectedHelpTopicName property is used.
		/// </summary>
		internal void ShowHelp(System.Windows.Forms.Keys keyData)
		{
			// With Shift, the view's selected topic is used, or the welcome page if it has none;
			// without Shift, the view's HelpTopicName is appended directly to the namespace. The
			// keyword is stored on helpForm and read back to open it. Nothing happens without an
			// active view.
			if (ActiveView != null)
			{
				string helpNamespace = "msits:" + helpProvider.HelpNamespace;
				if ((keyData & Keys.Shift) == Keys.Shift)//Show the selected help keyword.
				{
					string selectedKeyWord = ActiveView.SelectedHelpTopicName;
					if (selectedKeyWord != null && selectedKeyWord.Length > 0)
					{
						helpProvider.SetHelpKeyword(helpForm, helpNamespace + "::/" + selectedKeyWord);
					}
					else
					{
						helpProvider.SetHelpKeyword(helpForm, helpNamespace + "::/Welcome_To_The_Help_System.htm");
					}
				}
				else
				{
					helpProvider.SetHelpKeyword(helpForm, helpNamespace + ActiveView.HelpTopicName);//show the window topic.
				}

				ShowHelpTopic(helpProvider.GetHelpKeyword(helpForm));
			}
		}

		internal void ShowHelpTopic(string keyWord)
		{
			if (this.HelpProvider != null)
			{
				// A new parent form is created for each call; an empty keyword opens the help file
				// at its default page.
				Form parentFrm = new Form();
				if (keyWord != null && keyWord.Length > 0)
				{
					Help.ShowHelp(parentFrm, this.HelpProvider.HelpNamespace, keyWord);
				}
				else
				{
					Help.ShowHelp(parentFrm, this.HelpProvider.HelpNamespace);
				}
			}
		}
		#endregion

		#region Local Command Handling

		#region Handlers

		/// <summary>
		/// Each local handler is created once per frame on first access and lives as long as the
		/// frame.
		/// </summary>
		internal FileCommandHandler FileCommandHandler
		{
			get
			{
				if (fileCommandHandler == null)
				{
					fileCommandHandler = new FileCommandHandler(this);
				}
				return fileCommandHandler;
			}
		}
		FileCommandHandler fileCommandHandler;

		internal ZoomCommandHandler ZoomCommandHandler
		{
			get
			{
				if (zoomCommandHandler == null)
				{
					zoomCommandHandler = new ZoomCommandHandler(this);
				}
				return zoomCommandHandler;
			}
		}
		ZoomCommandHandler zoomCommandHandler;

		internal View3DCommandHandler View3DCommandHandler
		{
			get
			{
				if (view3DCommandHandler == null)
				{
					view3DCommandHandler = new View3DCommandHandler(this);
				}
				return view3DCommandHandler;
			}
		}
		View3DCommandHandler view3DCommandHandler;
		internal WindowVisibilityManager WindowCommandHandler
		{
			get
			{
				if (windowCommandHandler == null)
				{
					windowCommandHandler = new WindowVisibilityManager(this);
				}
				return windowCommandHandler;
			}
		}
		WindowVisibilityManager windowCommandHandler;

		/// <summary>
		/// Returns the same object as WindowCommandHandler; visibility registration and window
		/// commands share one instance.
		/// </summary>
		internal WindowVisibilityManager VisibilityManager
		{
			get => WindowCommandHandler;
		}

		internal SchemeTemplateCommandHandler SchemeCommandHandler
		{
			get
			{
				if (schemeCommandHandler == null)
				{
					schemeCommandHandler = new SchemeTemplateCommandHandler(this);
				}
				return schemeCommandHandler;
			}
		}
		SchemeTemplateCommandHandler schemeCommandHandler;

		internal TalmeRaCommandHandler TalmeRaCommandHandler
		{
			get
			{
				if (talmeRaCommandHandler == null)
				{
					talmeRaCommandHandler = new TalmeRaCommandHandler(this);
				}
				return talmeRaCommandHandler;
			}
		}
		TalmeRaCommandHandler talmeRaCommandHandler;


		internal LoggingCommandHandler LoggingCommandHandler
		{
			get
			{
				if (loggingCommandHandler == null)
				{
					loggingCommandHandler = new LoggingCommandHandler(this);
				}
				return loggingCommandHandler;
			}
		}
		LoggingCommandHandler loggingCommandHandler;

		/// <summary>
		/// Cache for the handler array; null means not built yet.
		/// </summary>
		Daldaren.Interfaces.ICommandHandler[] localhandlers;
		internal Daldaren.Interfaces.ICommandHandler[] Handlers
		{
			get
			{
				return handlers;
			}
		}

		/// <summary>
		/// Built once, in a fixed order, with the cloud handler added only when licensed. Each
		/// handler's internal commands are set up once, right after the array is filled. The loop
		/// casts every handler to LocalCommandHandlerBase, so a handler of another type would throw
		/// InvalidCastException.
		/// </summary>
		private Daldaren.Interfaces.ICommandHandler[] handlers
		{
			get
			{
				if (localhandlers == null)
				{
					ArrayList localCommandHandlers = new ArrayList();

					localCommandHandlers.Add(FileCommandHandler);
					localCommandHandlers.Add(ZoomCommandHandler);
					localCommandHandlers.Add(SchemeCommandHandler);
					localCommandHandlers.Add(View3DCommandHandler);
					localCommandHandlers.Add(WindowCommandHandler);
					localCommandHandlers.Add(TalmeRaCommandHandler);
					localCommandHandlers.Add(LoggingCommandHandler);
					localCommandHandlers.Add(new RedrawViewCommandHandler(this));
					if (Daldaren.Security.SecurityChecker.IsLicensedForNimbusIntegration)
					{
						localCommandHandlers.Add(new NimbusCommandHandler(this));
					}

					localhandlers = new Daldaren.Interfaces.ICommandHandler[localCommandHandlers.Count];
					localCommandHandlers.CopyTo(localhandlers, 0);
                    foreach (Daldaren.Shared.LocalCommandHandlerBase handler in localhandlers)
                    {
                        handler.SetupInternalCommands();
                    }
				}
				return localhandlers;
			}
		}

        private void EnsureHandlersAreInitialized()
        {
            if (localhandlers == null)
            {
                // Reading the property is enough to build and set up the handlers; Any() only
                // forces that read.
                handlers.Any();
            }
        }

		#endregion
		#region Command Processing

		/// <summary>
		/// Called locally to determine whether this is a local command or
		/// one that needs to be sent back to the client to get processed.
		/// </summary>
		/// <param name="commandID"></param>
		internal void DoCommand(int commandID)
		{
			StartCommand(commandID);
		}

		/// <summary>
		/// Looks the command up among all commands offered for the active view. An unknown ID is
		/// ignored, and reported in a message box only when system tracing is on.
		/// </summary>
		internal void DoCommand(Guid uniqueID)
		{
			Daldaren.Shared.Command cmd = UICommands().AllCommands.FindID(uniqueID);
			if(cmd != null)
			{
				StartCommand(cmd);
			}
			else
            {
				if (SecurityChecker.IsSystemTrace)
				{
					MessageBox.Show("Failed to find command for "+uniqueID.ToString());
				}
			}
		}

		internal Daldaren.Shared.Command FindCommand(int commandID)
		{
			Daldaren.Shared.Command tool;
			// The engine resolves the mangled ID against the active router; StartCommand ignores a
			// null result.
			Program.AppPortal.TryGetCommandFromMangledID(commandID, ActiveViewRouter, out tool);
			return tool;
		}

		internal void StartCommand(int commandID)
		{
			Daldaren.Shared.Command tool = FindCommand(commandID);
			StartCommand(tool);
		}


		/// <summary>
		/// A null command is ignored. Command ID 20 is handled by the frame: it closes and exits
		/// only when every plan view's job allows closing, and any refusal cancels the whole exit.
		/// All other commands go to AppPortal for the active router.
		/// </summary>
		internal void StartCommand(Daldaren.Shared.Command cmd)
		{
			if (cmd == null)
				return;
				
			RuntimeTimerReset();

			if (cmd.CommandID == 20)
			{
				bool allowClose = true;

				foreach (BaseView child in childViews)
				{
					Planview planview = child as Planview;
					if (planview != null)
					{
						allowClose &= JobAllowedToClose(planview);
					}
				}

				if (allowClose)
				{
					Close();
					System.Windows.Forms.Application.Exit();
				}
			}
			else
			{
				Program.AppPortal.DoCommand(cmd, ActiveViewRouter);
			}
		}

		/// <summary>
		/// Called to abort the current command.
		/// </summary>
		internal void AbortCurrentCommand()
		{
			// Escape is sent the same way as a key press. ActiveView must be non-null here.
			Daldaren.Shared.UserInput info = new Daldaren.Shared.UserInput();
			info.ViewType = ActiveView.ViewType;
			info.EventDetails = Daldaren.Shared.UserInput.InputEvent.Escape;
			this.NotifyAllOfInputEvent(info);
		}

		#endregion
		#endregion

		#region Complete UI Event Handling

		/// <summary>
		/// Switch over to working on a new job.
		/// </summary>
		/// <param name="vwr"></param>
		public void NewJobLoaded(Daldaren.Interfaces.IViewRouter vwr)
		{
			// Runtime resources for the job are loaded before the views see it; a null router is
			// ignored.
			if (vwr != null)
			{
				RuntimeResourceManager.InitializeRuntimeResources(vwr);

				SetJob(vwr);
			}
		}

		/// <summary>
		/// Tell the UI about the current Job being ready to work with.
		/// </summary>
		public bool SetJob(Daldaren.Interfaces.IViewRouter viewRouter)
		{
			// Only static views that support the job's style are updated, and the result is true
			// if any of them reports an update. The explorer and truss sync controls are updated
			// whatever the job style.
			bool isUpdated = false;
			var ajp = viewRouter.JobPortalEx();
            LormeNix.Settings.JobApplicationStyle workingJobBeingImported = ViewRouterExtensions.JobPortalEx(viewRouter).Job.JobStyle;
            Daldaren.Shared.IViewRouterFactory viewFactory = ((Daldaren.ServiceInterfaces.IJobPortal)ajp).ViewRouterFactory;
			JobComparisonData newJobData = new JobComparisonData(viewRouter);
			foreach (BaseView bv in StaticJobViews.Where(v => v.SupportsJobStyle(workingJobBeingImported)))
			{
				isUpdated |= bv.SetJob(viewFactory, newJobData);
			}

			if (explorerCtrl != null)
			{
				explorerCtrl.SetJob(ajp, false);
			}
			if (trussSyncCtrl != null)
			{
				(trussSyncCtrl as TrussSyncControl).SetJob((Daldaren.ServiceInterfaces.IJobPortal)ajp);
			}

			return isUpdated;
		}
		/// <summary>
		/// Static views, the explorer and truss sync get the new name. Each child view
		/// re-subscribes to its own router so it picks up the renamed job, and the title is
		/// rebuilt. The active router is then reactivated.
		/// </summary>
		public void JobNameChanged(Daldaren.Interfaces.IViewRouter vwr, bool changeNameOnly)
		{
			JobComparisonData newJobData = new JobComparisonData(vwr);
			foreach (BaseView bv in StaticJobViews)
			{
				bv.OnJobNameChanged(newJobData);
			}
			if (this.ExplorerControl != null)
			{
				this.ExplorerControl.SetJob(vwr.JobPortalEx(), changeNameOnly);
			}
			if (this.TrussSync != null)
			{
				this.TrussSync.OnJobNameChanged(vwr.JobPortal());
			}
			foreach (BaseView bv in ChildViews)
			{
				bv.SubscribeToViewRouter(bv.ViewRouter);
			}

            ResetWindowTitleText();

			if (ActiveView != null)
			{
				ActiveViewRouter.Activate();
			}
		}

		public void JobNameChanged(Daldaren.Interfaces.IViewRouter vwr)
		{
			JobNameChanged(vwr, false);
		}
		/// <summary>
		/// Static views and truss sync are told first; the job itself is closed through the
		/// services using this instance's unique ID and the job's full name.
		/// </summary>
		public void CloseJob(Daldaren.Interfaces.IViewRouter vwr)
		{
			JobComparisonData newJobData = new JobComparisonData(vwr);
			foreach (BaseView bv in StaticJobViews)
			{
				bv.OnJobClosed(newJobData);
			}
			if (this.TrussSync != null)
			{
				this.TrussSync.OnJobClosed(vwr.JobPortal());
			}
			string jobFullName = vwr.FullName;
			Program.Services.CloseJob(UniqueAppID, jobFullName);
		}

		private Daldaren.Shared.CommandStep.MessageSettings.MessageButtons ShowSaveJobDialog(Daldaren.ServiceInterfaces.IJobPortal portal)
		{
			return Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
					this, Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Question,
					string.Format(
						Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Job_Conclusion_Save_File_Warning_Question),
						portal.Name),
						Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Job_Conclusion_Save_File_Warning_Title),
						Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.YesNoCancel,
						false,
						LocalizedStrings.Strings.ID.Job_Conclusion_Save_File_Warning_Question.ToString());
		}
		
		private Daldaren.Shared.CommandStep.MessageSettings.MessageButtons ShowSiteSpecificSaveAsDialog(Daldaren.ServiceInterfaces.IJobPortal portal)
		{
			return Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
					this,
					Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Question,
					string.Format(Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Site_Specific_SaveAs_File_Warning_Question), portal.Name),
					Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Site_Specific_SaveAs_File_Warning_Title),
					Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.ShowOKCancel,
					false,
					LocalizedStrings.Strings.ID.Job_Conclusion_Save_File_Warning_Question.ToString());
		}

        /// <summary>
        /// Same viewed entity ID in the same underlying job.
        /// </summary>
        private bool IsViewedObjectSame(Daldaren.Interfaces.IViewRouter viewRouter1, Daldaren.Interfaces.IViewRouter viewRouter2)
        {
            return (viewRouter1.ViewedEntityID == viewRouter2.ViewedEntityID) && viewRouter1.HasSameUnderlyingJob(viewRouter2);
        }

		/// <summary>
		/// Saves the job, adds it to the recently opened jobs and mirrors it when the save succeeded.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="portal"></param>
		/// <returns></returns>
		public bool SaveFile(BaseView view, Daldaren.ServiceInterfaces.IJobPortal portal)
		{

			var saved = Program.Services.SaveJob(portal);
			Daldaren.UI.LocalCommandHandlers.FileCommandHandler.AddToRecentlyOpenedJobNames(this, view.ViewRouter);

			if (saved)
			{
				FileCommandHandler.TriggerDoMirror(string.Empty, portal as Daldaren.ServiceInterfaces.IJobPortalEx, Daldaren.Interfaces.SaveType.NewVersion);
			}
			return saved;
		}
		
		/// <summary>
		/// Checks are made in order: argument validation, the engine's veto, then, while macro
		/// playback is running, the recorded dialog answer instead of a prompt. Otherwise TalmeRa
		/// jobs with an attachment use their own check, preview jobs with unsaved changes ask Save
		/// As, and other unsaved or unexported jobs ask Yes, No or Cancel. Cancel or a failed save
		/// keeps the job open; No discards the unexported flag.
		/// </summary>
		public bool JobAllowedToClose(BaseView view)
		{
			if (view == null) throw new ArgumentNullException(nameof(view));
			string diagnostic = string.Format("Job name:  '{0}'.  This null reference is the likely cause of the crashes reported in record TT35216.", view.Text);

			if (view.ViewRouter == null)
				throw new ArgumentException("The property 'view.ViewRouter' is null.  " + diagnostic, nameof(view));

			//Check with the current engine to determine whether this job
			//can be closed.  This is in effect when no commands are operating
			//within a view.
			if (!view.ViewRouter.JobAllowedToClose())
			{
				return false;
			}

			bool allowClose = true;
			var jobPortal = view.ViewRouter.JobPortalEx();
			// A recorded Yes saves and closes only if the save worked, a recorded Cancel keeps the
			// job open, and any other recorded answer allows the close.
			if (PlayerStack.IsPlaying)
			{
				DialogState state = PlayerStack.GetNextDialogState();
				if (state.Result == DialogResult.Yes)
				{
					allowClose = Program.Services.SaveJob(jobPortal);
				}
				else if (state.Result == DialogResult.Cancel)
				{
					allowClose = false;
				}
			}
			else if (Program.Services != null)
			{
				var bccData = jobPortal.Job.TemplateInstance.BCCData;
				if (LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.TalmeRaActive && bccData != null 
					&& !string.IsNullOrWhiteSpace(bccData.MaterialListAttachmentID))
				{
					allowClose = TalmeRaCommandHandler.JobAllowedToClose(view, this, jobPortal);
				}
				else if ((jobPortal.HasUnsavedChanges) && jobPortal.SavingIsAllowed && jobPortal.PreviewMode)
				{
					if (this.ShowSiteSpecificSaveAsDialog(jobPortal) == Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel)
					{
						allowClose = false;
					}
				}
				else if ((jobPortal.HasUnsavedChanges && jobPortal.SavingIsAllowed) || (jobPortal.Job.LibraryJobState.IsLibraryTrussJob && jobPortal.HasUnexportedChanges))
				{
					var result = ShowSaveJobDialog(jobPortal);
					if (result == Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Yes)
					{
						// Library truss jobs are saved to the truss libraries; other jobs are
						// saved only when their contents pass IsContentsOkToSave, and otherwise
						// the close is refused.
						if (jobPortal.Job.LibraryJobState.IsLibraryTrussJob)
						{
							allowClose = Program.Services.SaveJobToTrussLibraries(jobPortal);
						}
						else if (jobPortal.Job.IsContentsOkToSave())
						{
							allowClose = SaveFile(view, jobPortal);
						}
						else
						{
							allowClose = false;
						}
					}
					else if (result == Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Cancel)
					{
						allowClose = false;
					}
					else
					{
						jobPortal.HasUnexportedChanges = false;
					}

				}
			}

			return allowClose;
		}

        /// <summary>
        /// Creates the view that matches the view router's view type, subscribes it
        /// to the view router and adds it to the application frame.
        /// </summary>
        /// <param name="viewRouter">The view router of the view to create.</param>
        internal BaseView CreateUIView(Daldaren.Interfaces.IViewRouter viewRouter)
		{
			BaseView view = null;

			switch (viewRouter.ViewType)
			{
				case Daldaren.Shared.ViewType.Elevation:
					view = new Elevview(this, viewRouter);
					break;
				case Daldaren.Shared.ViewType.ProjectionView:
					view = new ProjectionView(this, viewRouter, View3DCommandHandler.GetDefault3DRendererType());
					break;
				case Daldaren.Shared.ViewType.LayoutSheetView:
					view = new LayoutSheetView(this, viewRouter, 0);
					break;
				case Daldaren.Shared.ViewType.File:
					view = new FileView(this, viewRouter);
					break;
				default:
					view = new Planview(this, viewRouter);
					break;
			}

			//Ensures that the views are registered in Framer
			view.SubscribeToViewRouter(viewRouter);

			ApplicationFrame.Instance.AddChildView(view, true);
			return view;
		}

		/// <summary>
		/// With the open-views option off, a single view matching the router's type is created.
		/// With it on, a maximized plan view goes into this frame, a 3-D view into whichever frame
		/// hosts projection views, layout sheets (MiveLor only) into the frame for sheets, and
		/// other forms already showing the same job are shown.
		/// </summary>
		internal BaseView OpenViewsIntoJob(Daldaren.Interfaces.IViewRouter viewRouter)
		{
			BaseView view = null;
			if(!ViewProperties.OpenViewsOnJobLoad)
			{
				view = CreateUIView(viewRouter);
			}
			else
			{
			// create the planview last
			view = new Planview(this, viewRouter);

			SuspendLayout_Custom();
			view.SuspendLayout();
			// set it up to be maximized
			this.AddChildView(view, false);
			view.WindowState = FormWindowState.Maximized;

			// the 3d view to be associated with the project
				Daldaren.Interfaces.IViewRouter view3D = viewRouter.JobPortal().NewViewRouter();
				view3D.RequestedViewAttributes = Daldaren.Shared.ViewOptions.ForceActive;
				Daldaren.Shared.ViewUpdate viewChange = new Daldaren.Shared.ViewUpdate(view3D, Daldaren.Shared.ViewUpdate.ActionType.InsertNewView, Daldaren.Shared.ViewType.ProjectionView, -1);
				var appFrame = ApplicationFrame.Instance.GetViewFrameForChildView(Daldaren.Shared.ViewType.ProjectionView);

				// The new view is activated only if the target frame is peripheral, so the main
				// frame's plan view keeps focus.
				bool activateViewOnSuccess = appFrame.IsPeripheralViewFrame;
				appFrame.CreateChildView(viewChange, activateViewOnSuccess);

				if (Daldaren.Security.SecurityChecker.IsMiveLor)
				{
					var blueprintFrame = ApplicationFrame.Instance.GetViewFrameForChildView(Daldaren.Shared.ViewType.LayoutSheetView);
					activateViewOnSuccess = blueprintFrame.IsPeripheralViewFrame;
					foreach (Daldaren.Shared.ViewUpdate layoutSheetSubview in viewRouter.JobPortalEx().GetLayoutSheetViews())
					{
						blueprintFrame.CreateChildView(layoutSheetSubview, activateViewOnSuccess);
					}
				}
				// show the other views of the same job
				if(view.ViewRouter!=null)
				{
					foreach (System.Windows.Forms.Form form in base.MdiChildren)
					{
						BaseView baseView = form as BaseView;
						if(baseView!=null && baseView.ViewRouter != null && baseView != view)
						{
							if (baseView.ViewRouter.HasSameUnderlyingJob(view.ViewRouter))
							{
								baseView.Show();
							}
						}
					}
				}
				view.Show();
				view.ResumeLayout(false);
				ResumeLayout_Custom();
			}
			return view;
		}

		/// <summary>
		/// Called to handle opening of the Home Screen
		/// </summary>
		internal void OpenHomeScreenView()
		{
			// The home view is named for docking and registered, shown in front, and makes the MDI
			// system item visible when it is the only MDI child.
			BaseView view = new HomeView(this);
			view.Name = GenerateDockableViewName(view);
			RegisterView(view);

			SuspendLayout_Custom();
            Form parentForm = Utilities.WindowSaver.TopMostForm(view);
            parentForm.Show();
            parentForm.BringToFront();
			BringToFront();
			ResumeLayout_Custom();

			//Switch default activation to the HomeView
			if (MdiChildren.Length == 1)
			{
				CommandUI.BarManager.MdiSystemItemVisible = true;
			}
		}

		/// <summary>
		/// Appends the view, gives it a dock name and decides whether it reuses a dock container,
		/// floats in a new dockable window or is attached to an existing dock item. Only when the
		/// result is true and activation was requested is the view shown or activated and brought
		/// forward.
		/// </summary>
		private void AddChildView(BaseView view, bool activateViewOnSuccess)
		{
			newViewCount++;
			if (!childViews.Contains(view))
			{
				// Moves the active view to the end first, so after appending, the previous active
				// view is next in line. For example, [A, B, C] with A active becomes [B, C, A, N].
				if (activeView != null && childViews[childViews.Count - 1] != activeView && ChildViews.Contains(activeView))
				{
					BaseView doubleCheck = activeView;
					childViews.Remove(doubleCheck);
					childViews.Add(doubleCheck);
				}
				childViews.Add(view);

				if (view is DrawingView)
				{
					InitViewDragAndDrop(view);
				}
			}

			//Note that if the user has changed modes, that view's a new view!
			bool result = true;

			string oldName = view.Name;
			view.Name = GenerateDockableViewName(view);
			DockContainerItem dockItem;
			Bar earliestVisibleBarParent;
			DevComponents.DotNetBar.TabItem dockableFormTabItemParent;

			VisibilityManager.FindDockItemBar(view, out earliestVisibleBarParent, out dockableFormTabItemParent, out dockItem);

			// An existing dock item under the generated name means the view reuses that container.
			bool useOnlyOneView = (dockItem != null);

			if (!useOnlyOneView)
			{
				if (view is ProjectionView)
				{
					if (VisibilityManager.FindDockContainerItem(Daldaren.Shared.ViewType.ProjectionView | Daldaren.Shared.ViewType.Projection3DWithHidden, (view as ProjectionView).RendererType, out earliestVisibleBarParent, out dockableFormTabItemParent, out dockItem))
					{
						useOnlyOneView = ViewProperties.AllowOnlyOne3dView;
					}
                    Utilities.WindowSaver.RegisterWindow(view, (view as Daldaren.Utilities.WindowSaver.IRegisterWindow).RegisterWindowID, false, true);
                }
				else if (view is Elevview)
				{
					if (VisibilityManager.FindDockContainerItem(Daldaren.Shared.ViewType.Elevation, null, out earliestVisibleBarParent, out dockableFormTabItemParent, out dockItem))
					{
						useOnlyOneView = ViewProperties.AllowOnlyOneElevationView;
					}
				}
				else if (view is LayoutSheetView)
				{
					VisibilityManager.FindDockContainerItem(Daldaren.Shared.ViewType.LayoutSheetView, null, out earliestVisibleBarParent, out dockableFormTabItemParent, out dockItem);
                    Utilities.WindowSaver.RegisterWindow(view, (view as Daldaren.Utilities.WindowSaver.IRegisterWindow).RegisterWindowID, false, true);
                }
			}

			// Docked or forced-new views become borderless, non-MDI, non-top-level controls so a
			// dock container can host them.
			if (useOnlyOneView || view.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceNewWindow))
			{
				view.SuspendLayout();
				view.WindowState = FormWindowState.Normal;
				if (view.MdiParent != null)
				{
					view.MdiParent = null;
				}
				view.FormBorderStyle = FormBorderStyle.None;
				view.TopLevel = false;
				view.Dock = DockStyle.None;

				view.ResumeLayout(false);

				// Standard input mode docks or floats the view; other modes only register it and
				// attach it to an existing dock item.
				if (LormeNix.Settings.ApplicationModeSettings.CurrentInputMode.ContainsModeBits(LormeNix.Settings.InputMode.Standard))
				{
					bool reuse = false;
					if (useOnlyOneView)
					{
						reuse = VisibilityManager.ReuseDockContainer(earliestVisibleBarParent, dockableFormTabItemParent, dockItem, view);
					}
					if (reuse)
					{
						// After reusing a container, activation happens only if its bar was
						// hidden, so a visible bar is not shown again.
						result = !earliestVisibleBarParent.Visible;
					}
					else
					{
						//Find a spot on the screen to put the view
						Point screenLocn = Point.Empty;
						Size size = new Size();
						if (VisibilityManager.IsDockableView(view) && earliestVisibleBarParent != null && earliestVisibleBarParent.BarState == DevComponents.DotNetBar.eBarState.Floating)
						{
							screenLocn = earliestVisibleBarParent.PointToScreen(earliestVisibleBarParent.Location);
							size = earliestVisibleBarParent.Size;
						}


						RegisterView(view);

						Daldaren.Utilities.WindowSaver.WindowSizePosition wsp = Daldaren.Utilities.WindowSaver.GetWindowStateInfo(view);

						if (screenLocn == Point.Empty)
						{
							// Cascades from the frame's centre. For example, a frame at (0,0)
							// sized 1024x768 with newViewCount 1 gives (20+262, 20+134) =
							// (282,154) with a 500x500 size.
							screenLocn = new Point((20 * newViewCount) + this.Location.X + (this.Size.Width - 500) / 2, (20 * newViewCount) + this.Location.Y + (this.Size.Height - 500) / 2);
							size.Width = 500;
							size.Height = 500;
							// A saved floating size and location from WindowSaver replace the
							// defaults.
							if (wsp != null && !wsp.IsMDIChild)
							{
								size.Width = wsp.Size.Width;
								size.Height = wsp.Size.Height;
								screenLocn = (wsp.Location);
							}
						}

						// The final placement is written back so WindowSaver remembers the view as
						// a floating, non-maximized window.
						if (wsp != null)
						{
							wsp.Location = screenLocn;
							wsp.Size = new Size(size.Width, size.Height);
							wsp.Maximized = false;
							wsp.IsMDIChild = false;
						}

						earliestVisibleBarParent = CommandUI.MakeDefaultDockableWindow(view, null, size.Width, size.Height, screenLocn);
					}
				}
				else
				{
					RegisterView(view);
					if(dockItem != null)
					{
						dockItem.Control = view;
					}
					// since we did not show the view, we need to return false from this function if the group exists and is visible.
					// The visibility of the dockable container is controlled by its holding bar.
					result = earliestVisibleBarParent != null && earliestVisibleBarParent.Visible;
				}
			}
			else
			{
				// Views that are not docked keep their original name.
				view.Name = oldName;
			}

			if (result && activateViewOnSuccess)
			{
				SuspendLayout_Custom();
				Form parentForm = Utilities.WindowSaver.TopMostForm(view);
				if (!parentForm.Visible)
				{
					parentForm.Show();
				}
				else
				{
					view.ActivateView();
				}
				parentForm.BringToFront();
				BringToFront();
				ResumeLayout_Custom();
			}

			//Switch default activation to the newly created view
			if (MdiChildren.Length == 1)
			{
				CommandUI.BarManager.MdiSystemItemVisible = true;
			}
		}

		/// <summary>
		/// Keeps the part before the first colon when the name contains one, appends ":" and the
		/// view text, then removes spaces. For example, Name "PopupView:X" with Text "Elevation 1"
		/// gives "PopupView:Elevation1".
		/// </summary>
		private static string GenerateDockableViewName(BaseView view)
		{
			string name = view.Name;
			//Trim off the "PopupView:" prefix to the dockable containing form name
			string[] sa = view.Name.Split(':');
			if (sa.Length > 1) name = sa[0];

			name = name + ":" + view.Text;

			sa = name.Split(' ');
			name = string.Empty;
			foreach (string n in sa) name += n;

			return name;
		}

		/// <summary>
		/// Views already known to the visibility manager are skipped; a new registration also
		/// requests a ribbon rebuild.
		/// </summary>
		private void RegisterView(Form view)
		{
			var vr = VisibilityManager;
			if (!vr.DockControls.Contains(view))
			{
				RebuildUICommands();
				vr.Register(view);
			}
		}

		/// <summary>
		/// Only the first view on that router is closed, and the close is deferred through
		/// CloseView.
		/// </summary>
		internal void RemoveChildView(Daldaren.Interfaces.IViewRouter viewRouter)
		{
			if (viewRouter != null)
			{
				foreach (BaseView view in childViews)
				{
					if (view.ViewRouter == viewRouter)
					{
						CloseView(view);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Works between the AppPortal start and end notifications, which run even when no view is
		/// produced. Each view type may reuse an existing view when the request flags and settings
		/// allow; unknown types create nothing and return false. A created view is un-maximized for
		/// forced new windows, added, given any default command and custom bookmark, and counted as
		/// created.
		/// </summary>
		private bool CreateChildView(Daldaren.Shared.ViewUpdate viewChange, bool activateViewOnSuccess)
		{
			bool viewCreated = false;
			Daldaren.Interfaces.IViewRouter vRouter = viewChange.ViewRouter;
			Program.AppPortal.ProcessNewViewStart(vRouter);

			BaseView view = null;
			switch(viewChange.Type)
			{
				case Daldaren.Shared.ViewType.Rendering:
					view = new EntityPlanView(this, vRouter);
					break;
				case Daldaren.Shared.ViewType.Plan:
					if(viewChange.AllowMultiMonitor)
					{
						view = new EntityPlanView(this, vRouter, true);
					}
					else
					{
						view = new Planview(this, vRouter);
					}
					break;
				case Daldaren.Shared.ViewType.Elevation:
					if (ViewProperties.AllowOnlyOneElevationView
							&& viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceActive))
					{
						view = FindViewToReuse(viewChange, typeof(Elevview), false);
					}
					else if (viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceNewWindow)
						&& LormeNix.Settings.ApplicationModeSettings.CurrentInputMode.ContainsModeBits(LormeNix.Settings.InputMode.Standard))
					{
						view = FindViewToReuse(viewChange, typeof(Elevview), true);
					}

					if (view == null)
					{
						view = new Elevview(this, vRouter);
					}
					break;
				case Daldaren.Shared.ViewType.LayoutSheetView:
					if (viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceNewWindow)
						|| viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceActive))
					{
						view = FindViewToReuse(viewChange, typeof(LayoutSheetView), true);
					}
					if (view == null)
					{
						view = new LayoutSheetView(this, vRouter, viewChange.TabOrder);
					}
					break;
				case Daldaren.Shared.ViewType.ModelEditor:
					if (viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceActive))
					{
						view = FindViewToReuse(viewChange, typeof(SubassemblyEditorView), false);
					}
					if (view == null)
					{
						view = new SubassemblyEditorView(this, vRouter);
					}
					break;
				case Daldaren.Shared.ViewType.SimulatorView:
					if (viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceActive))
					{
						view = FindViewToReuse(viewChange, typeof(SimulatorView), false);
					}
					if (view == null)
					{
						view = new SimulatorView(this, vRouter);
					}
					break;
				case Daldaren.Shared.ViewType.ProjectionView:
				case Daldaren.Shared.ViewType.Projection3DWithHidden:
					// The renderer comes from the update's Object when that type implements
					// I3DRendererType, or else the first registered renderer; with neither, no
					// view is created.
					Type rendererType = viewChange.Object as Type;
					if(rendererType == null || rendererType.GetInterface("I3DRendererType") == null)
					{
						if(View3DCommandHandler.I3DRendererTypes.Length > 0)
						{
							rendererType = View3DCommandHandler.I3DRendererTypes[0];
						}
					}

					if(rendererType != null)
					{
						if (ViewProperties.AllowOnlyOne3dView
							&& viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceActive))
						{
							view = FindViewToReuse(viewChange, typeof(ProjectionView), false, rendererType);
						}
						else if (viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceNewWindow)
							&& LormeNix.Settings.ApplicationModeSettings.CurrentInputMode.ContainsModeBits(LormeNix.Settings.InputMode.Standard))
						{
							view = FindViewToReuse(viewChange, typeof(ProjectionView), true, rendererType);
						}

                        if (view == null)
                        {
                            view = new ProjectionView(this, vRouter, Activator.CreateInstance(rendererType) as Daldaren.Shared.I3DRendererType);
                        }
                    }
					break;
				case Daldaren.Shared.ViewType.Section:
					// Whenever any renderer is registered, the first one replaces the type passed
					// in Object; only with an empty registry is the passed type used.
					Type section3DRendererType = viewChange.Object as Type;
					if (View3DCommandHandler.I3DRendererTypes.Length > 0)
					{
						section3DRendererType = View3DCommandHandler.I3DRendererTypes[0];
					}

					if (section3DRendererType != null)
					{
						if (ViewProperties.AllowOnlyOne3dView
							&& viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceActive))
						{
							view = FindViewToReuse(viewChange, typeof(SectionCutView), false, section3DRendererType);
						}
						else if (viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceNewWindow)
							&& LormeNix.Settings.ApplicationModeSettings.CurrentInputMode.ContainsModeBits(LormeNix.Settings.InputMode.Standard))
						{
							view = FindViewToReuse(viewChange, typeof(SectionCutView), true, section3DRendererType);
						}

						if (view == null)
						{
							view = new SectionCutView(this, vRouter, Activator.CreateInstance(section3DRendererType) as Daldaren.Shared.I3DRendererType);
						}
					}
					break;
			}

			if (view != null)
			{
				if (viewChange.Action == Daldaren.Shared.ViewUpdate.ActionType.InsertNewView
							&& viewChange.ViewRouter.RequestedViewAttributes.HasFlag(Daldaren.Shared.ViewOptions.ForceNewWindow)
							&& view.WindowState == FormWindowState.Maximized)
				{
					view.WindowState = FormWindowState.Normal;
				}
				view.CustomViewDescription = viewChange.CustomTitle;
				AddChildView(view, activateViewOnSuccess);
				if (viewChange.DefaultCommandID != -1)
				{
					StartCommand(viewChange.DefaultCommandID);
				}

				if (view is DrawingView)
				{
					DrawingView drawingView = (DrawingView)view;
					if (viewChange.CustomViewBookmark != null)
					{
						drawingView.Bookmark = viewChange.CustomViewBookmark;
					}
				}
				viewCreated = true;
			}

			Program.AppPortal.ProcessNewViewEnd(vRouter);
			return viewCreated;
		}

        /// <summary>
        /// If a child view already shows the same object of the same job in the same view type, it
        /// is activated and the incoming router is released with Unsubscribe(null); that path
        /// returns false. Otherwise a new view is created and activated.
        /// </summary>
        private bool ShowChildView(Daldaren.Shared.ViewUpdate viewChange)
		{
			bool viewCreated = false;

			BaseView view = null;
			foreach (BaseView childView in childViews)
			{
				if (IsViewedObjectSame(childView.ViewRouter, viewChange.ViewRouter)
						&& childView.ViewRouter.ViewType == viewChange.Type)
				{
					view = childView;
					break;
				}
			}

			if (view == null)
			{
				viewCreated = CreateChildView(viewChange, true);
			}
			else
			{
				//Present.
				view.Activate();
				viewChange.ViewRouter.Unsubscribe(null);
			}

			return viewCreated;
		}

		/// <summary>
		/// Handle showing the modal grid
		/// </summary>
		/// <param name="step"></param>
		/// <param name="modal"></param>
		/// <param name="gridControl"></param>
		/// <param name="dialog"></param>
		internal void PrepareDialog(Daldaren.Shared.CommandStep step, bool modal, out LormeNix.UI.Grids.PropertyGridControl gridControl, out Form dialog)
		{
			gridControl = null;
			dialog = null;

			LormeNix.DisplayProperties.PropertyGridStyleBase gridStyle = null;
			if (modal)
			{
				gridStyle = step.ModalGridStyle;
			}
			else
			{
				gridStyle = step.ModelessPopupStyle;
			}

			if (gridStyle != null)
			{
				if (gridStyle is LormeNix.DisplayProperties.GridStyles.PropertyGridComparePropertiesStyle)
				{
					gridControl = new global::Shared.UI.PropertyGrid.PropertyGrid.PropertyGridCompareProperties();
					gridControl.ShowToolBar = ViewProperties.DisplayPropertyGridToolBar;
				}
				else if (gridStyle is LormeNix.DisplayProperties.PropertyGridComplexListStyle)
				{
					gridControl = new LormeNix.UI.Grids.PropertyGridDynamicList();
					gridControl.ShowToolBar = ViewProperties.DisplayPropertyGridToolBar;
				}
				else if (gridStyle is LormeNix.DisplayProperties.PropertyGridSingleListStyle)
				{
					gridControl = new LormeNix.UI.Grids.PropertyGridSingleList((LormeNix.DisplayProperties.PropertyGridSingleListStyle)gridStyle);
					gridControl.ShowToolBar = ViewProperties.DisplayPropertyGridToolBar;
				}
				else if (gridStyle is LormeNix.DisplayProperties.PropertyGridSingleObjectStyle)
				{
					gridControl = new LormeNix.UI.Grids.PropertyGridSingleObject();
					gridControl.ShowToolBar = ViewProperties.DisplayPropertyGridToolBar;
				}
				else
				{
					Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle designedFormStyle = gridStyle as Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle;
					if (designedFormStyle != null)
					{
						dialog = designedFormStyle.CreateDesignedForm() as Form;
					}
				}
			}
		}

		internal LormeNix.DisplayProperties.ViewProperties ViewProperties
		{
			get { return LormeNix.DisplayProperties.ProgramSettings.ViewProperties; }
		}

		/// <summary>
		/// Returns true when the type name is not in DialogTypesToShow; GetHideDialogFlag is its
		/// opposite and also returns true for null properties.
		/// </summary>
		internal bool GetShowDialogFlag(LormeNix.DisplayProperties.DisplayPropertiesBase props)
		{
			return props != null && !Daldaren.UI.LocalCommandHandlers.WindowVisibilityManager.DialogTypesToShow.Contains(props.DisplayPropertyTypeName);
		}
		internal bool GetHideDialogFlag(LormeNix.DisplayProperties.DisplayPropertiesBase props)
		{
			return props == null || Daldaren.UI.LocalCommandHandlers.WindowVisibilityManager.DialogTypesToShow.Contains(props.DisplayPropertyTypeName);
		}

		internal void RemoveDialogFromHideList(LormeNix.DisplayProperties.DisplayPropertiesBase props)
		{
			if (props != null && Daldaren.UI.LocalCommandHandlers.WindowVisibilityManager.DialogTypesToShow.Contains(props.DisplayPropertyTypeName)) Daldaren.UI.LocalCommandHandlers.WindowVisibilityManager.DialogTypesToShow.Remove(props.DisplayPropertyTypeName);
		}

		/// <summary>
		/// The Add and Remove helpers keep DialogTypesToShow free of duplicates; null properties
		/// are ignored.
		/// </summary>
		internal void AddDialogToHideList(LormeNix.DisplayProperties.DisplayPropertiesBase props)
		{
			if (props != null && !Daldaren.UI.LocalCommandHandlers.WindowVisibilityManager.DialogTypesToShow.Contains(props.DisplayPropertyTypeName)) Daldaren.UI.LocalCommandHandlers.WindowVisibilityManager.DialogTypesToShow.Add(props.DisplayPropertyTypeName);
		}
		#endregion

		#region Quick help views.
		/// <summary>
		/// Installed for the whole application thread by the frame's constructor. Returning true
		/// consumes a message before any window sees it.
		/// </summary>
		internal class UIMessageFilter : System.Windows.Forms.IMessageFilter
		{
			MainFrame mainForm;

			public UIMessageFilter(MainFrame mainForm)
			{
				this.mainForm = mainForm;
			}

			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg == 0x0105)//WM_SYSKEYUP
				{
					// For WParam 18 the release is swallowed once after a view handled the
					// matching press, or whenever this frame does not contain focus; the flag is
					// consumed by that one release.
					if (m.WParam.ToInt32() == 18)
					{
						bool ret = mainForm.AltKeyProcessedByView;
						mainForm.AltKeyProcessedByView = false;
						if (ret || !mainForm.ContainsFocus)//Must override or the mainForm will steal this message.
						{
							return true;
						}
					}
				}
				else if (m.Msg == 0x020A)//WM_MOUSEWHEEL
				{
					//Send this message to the window under the point no matter what application it belongs too.
					IntPtr hWndAtPoint = Daldaren.Shared.UI.Win32Helper.WindowFromPoint(Control.MousePosition);
					// Wheel messages are reposted to the window under the cursor when that differs
					// from the target, so scrolling follows the pointer instead of the focus.
					if (hWndAtPoint != IntPtr.Zero && hWndAtPoint != m.HWnd)
					{
						Daldaren.Shared.UI.Win32Helper.PostMessage(hWndAtPoint, m.Msg, m.WParam, m.LParam);
						return true;
					}
					else
						return false;
				}
				else if (m.Msg == 0x0100 && mainForm.ActiveView != null && !mainForm.ActiveView.ContainsFocus && mainForm.ActiveView.Parent != null && mainForm == Form.ActiveForm)
				{
					// When the drawingView is not active but BaseView code thinks it should be
					// and a global key is pressed, the active control has to be reset

					Point mousePoint = Control.MousePosition;
					if (mainForm.ActiveControl != null && mainForm.ActiveControl.Parent != null)
					{
						if (mainForm.ActiveControl.Parent.RectangleToScreen(mainForm.ActiveControl.ClientRectangle).Contains(mousePoint))
							return false;

						if (mainForm.CommandUI.SearchRibbonBoxHasFocus)
							return false;
					}
					Point loc = mainForm.ActiveView.Parent.PointToScreen(mainForm.ActiveView.Location);
					Rectangle rect = new Rectangle(loc, mainForm.ActiveView.Size);

					if (rect.Contains(mousePoint))
					{
						Daldaren.Shared.UI.Win32Helper.SetFocus(mainForm.ActiveView.Handle);
						Daldaren.Shared.UI.Win32Helper.PostMessage(mainForm.ActiveView.Handle, m.Msg, m.WParam, m.LParam);
						return true;
					}
				}

				return false;
			}
		}
		#endregion

	}
}
