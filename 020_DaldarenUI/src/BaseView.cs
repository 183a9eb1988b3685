#region -- using statements --


using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.Persistence.Utilities;
using LormeNix.Reporting.Models;
using LormeNix.Reporting.UI;
using LormeNix.ServiceManager;
using LormeNix.Settings;
using LormeNix.UI.Grids;
using Daldaren.Forms;
using Daldaren.Forms.Helpers;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Macros;
using Daldaren.RegData.Types;
using Daldaren.RegData.Types.Shared;
using Daldaren.RegData.Types.Templates;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Logic.Interfaces;
using Daldaren.Shared.Reports;
using Daldaren.Shared.ServiceLogic.Services.Files;
using Daldaren.Shared.UserSecurity.Data;
using Daldaren.Shared.UserSecurity.Types;
using Daldaren.Shared.Utilities;
using Daldaren.UI;
using Daldaren.RegData;
using Settings = LormeNix.DisplayProperties.ProgramSettings;
using Daldaren.Security;

#endregion

namespace Daldaren.UI
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using Settings = LormeNix.DisplayProperties.ProgramSettings; // the namespace Daldaren.Settings would hide the alias above here
    /// <summary>
    /// Base class of the document views hosted by the main frame.
    /// </summary>
    public abstract partial class BaseView : System.Windows.Forms.Form, IView, IMacroParent, IBaseView
    {

        #region -- field definitions --

        private Point dialogLocation = Point.Empty;
        private int tabOrder;
        private ForwardBackCollection zoomStack = new ForwardBackCollection(10);
        private CommandStep modelessDialogStyle;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        protected System.ComponentModel.Container components;

        #endregion

        #region -- init --

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseView"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="viewType">Type of the view.</param>
        /// <param name="tabOrderArg">The tab order arg.</param>
        /// <param name="setMdiParent">if set to <c>true</c> [set MDI parent].</param>
        public BaseView(MainFrame parent, ViewType viewType, int tabOrderArg, bool setMdiParent = true)
        {
            this.viewType = viewType;

            this.tabOrder = tabOrderArg;

            // WindowIconName is virtual and read here in the base constructor, so overrides run
            // before the derived constructor body and must not rely on derived fields.
            if (!string.IsNullOrEmpty(WindowIconName))
            {
                var icon = ImageArchiveCustom.GetCommonIcon(WindowIconName);

                if (icon != null)
                {
                    Icon = icon;
                }
            }

            this.mainFrame = parent;

            // Without an MDI parent the view becomes a non-top-level owned form, so it can be
            // hosted as a child control.
            if (setMdiParent)
            {
                MdiParent = parent;
            }
            else
            {
                Owner = mainFrame;
                TopLevel = false;
            }

            // Raw mouse and key events go to the frame's handlers; KeyPreview lets the form see
            // keys before its controls.
            MouseDown += parent.MouseDownHandler;
            MouseUp += parent.MouseUpHandler;
            MouseMove += parent.MouseMoveHandler;
            MouseWheel += parent.MouseWheelHandler;
            KeyDown += parent.KeyDownHandler;
            KeyUp += parent.KeyUpHandler;
            KeyPreview = true;

            // Required for Windows Form Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Updates the title bar of the view.
        /// </summary>
        protected abstract void DisplayTitlebar();

        /// <summary>
        /// Specifies that this view needs to handle mouse moves for input processing.
        /// </summary>
        public virtual bool IsHandlingDirectMouseMoves
        {
            get { return false; }
        }

        /// <summary>
        /// Specifies that this view needs to handle all command keys its input.
        /// </summary>
        public virtual bool HandleAllCommandKeyProcessing
        {
            get { return false; }
        }

        /// <summary>
        /// SetCurrentMousePosition
        /// </summary>
        /// <param name="e">the e</param>
        protected virtual void SetCurrentMousePosition(MouseEventArgs e)
        {
            // Stores the cursor position from the global MousePosition rather than from e.
            HitTestDetail.InternalSetMousePosition((PointF)PointToClient(MousePosition));
        }

        /// <summary>
        ///   subscribes the view to the view router and obtains the reference to the actual
        ///   view interface.
        /// </summary>
        /// <param name="vwr">The actual view router</param>
        /// <returns>bool</returns>
        public virtual bool SubscribeToViewRouter(IViewRouter vwr)
        {
            viewRouter = vwr;

            ViewRouter.Subscribe(this, ViewType);
            DisplayTitlebar();

            return true;
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            FormBorderStyle = FormBorderStyle.None;
            Name = "BaseView";
            StartPosition = FormStartPosition.WindowsDefaultBounds;
        }

        /// <summary>
        /// Returns true if the current view supports the given job application style.
        /// </summary>
        /// <returns>true if the current view supports the given job application style.</returns>
        /// <param name="style">JobApplicationStyle</param>
        public virtual bool SupportsJobStyle(JobApplicationStyle style)
        {
            return true;
        }

        #endregion

        #region -- IView Members --


        private readonly ViewType viewType;
        public virtual ViewType ViewType
        {
            get { return viewType; }
        }



        public virtual bool IsValidDockableView
        {
            get { return false; }
        }



        public virtual void OnBeforeSaveWindowState()
        {
        }



        public virtual void OnBeforeRestoreDefaultWindowState()
        {
        }



        public virtual object GetAdditionalViewUpdateData()
        {
            return null;
        }



        /// <summary>
        /// Lets the view know when its current viewed entity has changed.
        /// </summary>
        /// <param name="args">The <see cref="ViewChangedEventArgs"/> instance containing the event data.</param>
        public virtual void OnCurrentViewedEntityChanged(ViewChangedEventArgs args)
        {
        }



        /// <summary>
        /// Update based upon job/target data change
        /// </summary>
        public virtual void JobChanged()
        {
            if (!IsClosing)
            {
                MainFrm.RequestAppIdleBufferUpdate(this);
            }
        }



        /// <summary>
        /// Updates the job name change.
        /// </summary>
        public void JobNameChanged()
        {
            MainFrm.JobNameChanged(ViewRouter, true);
        }



        /// <summary>
        /// Views the entity changed.
        /// </summary>
        public void ViewedObjectChanged()
        {
            MainFrm.TriggerActiveViewChange();
        }



        /// <summary>
        /// Invalidates the view.
        /// </summary>
        public virtual void InvalidateView()
        {
        }



        public virtual void OnInputModeChanged(InputMode oldMode)
        {
            // Every frame handler is cast to LocalCommandHandlerBase, so a handler of any other
            // type throws an invalid cast here.
            foreach (ICommandHandler handler in this.mainFrame.Handlers)
            {
                ((LocalCommandHandlerBase)handler).OnInputModeChanged(oldMode);
            }
        }



        /// <summary>
        /// Specifies whether this view handles the arrow keys itself.
        /// </summary>
        public virtual bool IsHandlingArrowKeys
        {
            get { return false; }
        }



        public virtual bool MouseButton(UserInput info)
        {
            return false;
        }



        public virtual bool InputEvent(UserInput info)
        {
            bool handled = false;

            // The cancel key counts as handled only when a modeless dialog was open to abort, or
            // nothing refused the abort.
            if (info.EventDetails == UserInput.InputEvent.Escape && this.AbortModelessDialog())
            {
                handled = true;
            }
            return handled;
        }



        /// <summary>
        /// Aborts the modeless dialog.
        /// </summary>
        /// <returns></returns>
        public bool AbortModelessDialog()
        {
            // Returns false only when an open designed dialog says through IPropertyFormEx that it
            // cannot abort; the grid popup is always disposed before that check.
            var canAbortYN = true;

            if (MainFrm.ModelessPopupGrid != null && !MainFrm.ModelessPopupGrid.IsDisposed)
            {
                MainFrm.ModelessPopupGrid.Dispose();
                MainFrm.ModelessPopupGrid = null;
            }

            if (MainFrm.ModelessPopupDialog != null)
            {
                canAbortYN = true;
                if (MainFrm.ModelessPopupDialog is IPropertyFormEx)
                {
                    canAbortYN = (MainFrm.ModelessPopupDialog as IPropertyFormEx).CanAbort;
                }
                if (canAbortYN)
                {
                    // Only the form is disposed here; its Closed handler checks IsClosing and the
                    // sender, so disposing may still run dialog_Closed.
                    if (!MainFrm.ModelessPopupForm.IsDisposed)
                    {
                        MainFrm.ModelessPopupForm.Dispose();
                        MainFrm.ModelessPopupForm = null;
                    }
                }
                else
                {
                    canAbortYN = false;
                }
            }
            // The stored popup step is kept when aborting was refused, so the open dialog still
            // reaches its command.
            if (canAbortYN)
            {
                modelessDialogStyle = null;
            }

            return canAbortYN;
        }



        /// <summary>
        /// Sets the job.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <param name="newJobData"></param>
        /// <returns></returns>
        public virtual bool SetJob(IViewRouterFactory factory, JobComparisonData newJobData)
        {
            return false;
        }



        public virtual void OnJobNameChanged(JobComparisonData newJobData)
        {
        }



        /// <summary>
        /// Called when the job is closed.
        /// </summary>
        /// <param name="jobClosedData">cfg data belonging to the job closed; its structured file path can be accessed</param>
        public virtual void OnJobClosed(JobComparisonData jobClosedData)
        {
        }



        public virtual void OnClear()
        {
        }

        protected virtual string WindowIconName
        {
            get { return ""; }
        }

        #endregion

        #region -- IBaseView Members --

        /// <summary>
        /// Gets the child view's number.
        /// </summary>
        /// <value>The child view number.</value>
        internal int TabItemOrder
        {
            get { return tabOrder; }
        }



        /// <summary>
        /// Updates the message area to the specified step.
        /// </summary>
        /// <param name="step">The command step.</param>
        public void ShowUserMessage(CommandStep step)
        {
            MainFrm.ShowUserMessage(step);
        }



        /// <summary>
        /// Views that cannot mark themselves as stale are closed instead.
        /// </summary>
        public virtual void MarkAsStale()
        {
            // If the child view cannot support marking as stale, just close it
            MainFrm.CloseView(this);
        }

        #endregion

        #region -- view model properties --


        public IViewRouter ViewRouter
        { get { return viewRouter; } }

        protected IViewRouter viewRouter;


        internal virtual MainFrame MainFrm
        { get { return mainFrame; } }

        protected MainFrame mainFrame;

        internal IAppPortal AppPortal
        { get { return Program.AppPortal; } }


        public bool Initialized
        {
            get { return init; }
            set { init = value; }
        }
        private bool init = false;


        /// <summary>
        /// Custom descriptions appended to the main view.
        /// </summary>
        public string CustomViewDescription
        {
            get { return customViewDescription; }
            set
            {
                // Setting the same text again does not redraw the title bar.
                if (customViewDescription != value)
                {
                    customViewDescription = value;
                    DisplayTitlebar();
                }
            }
        }
        private string customViewDescription;

        #endregion

        #region -- life cycle --


        protected bool isClosing = false;


        /// <summary>
        /// Makes this view the active view when it is not yet.
        /// </summary>
        internal bool ChangeActiveView()
        {
            // Returns true when this view had to be activated: it was not the active view, or it
            // is active but its router is subscribed and the job reports no current view.
            bool isNew = false;
            var activeView = mainFrame.ActiveView;
            if (activeView != this)
            {
                if (activeView != null)
                {
                    activeView.DeactivateView();
                }
                isNew = true;
            }
            else if (activeView.viewRouter != null && activeView.viewRouter.IsSubscribed && ((IJobInformationProvider)activeView.ViewRouter).CurrentView == null)
            {
                isNew = true;
            }
            
            if (isNew)
            {
                ActivateView();
            }
            return isNew;
        }



        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // Errors while switching the active view on a click are swallowed so the base mouse
            // event still runs.
            if (!IsClosing)
            {
                SetCurrentMousePosition(e);

                try
                {
                    // if we click on this view, ensure it is the active one
                    ChangeActiveView();
                    // ensure the active control is the mdi form (this) and not the view form.
                    MainFrm.ActiveControl = this;
                }
                catch (Exception)
                {
                }
            }

            base.OnMouseDown(e);
        }



        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Check for disposed views in case a view is destroyed while the cursor is over it.
            if (!IsClosing && !this.IsDisposed && !this.Disposing)
            {
                SetCurrentMousePosition(e);
            }
            base.OnMouseMove(e);
        }



        protected override void OnActivated(EventArgs e)
        {
            // Activation always goes through ActivateView: either inside ChangeActiveView or
            // directly when this view was already active, so the router is reactivated on every
            // OnActivated.
            if (!IsClosing && !ChangeActiveView())
            {
                ActivateView();
            }
            base.OnActivated(e);
        }



        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base event is not raised at all while closing, so handlers of VisibleChanged do
            // not run for a closing view.
            if (!IsClosing)
            {
                base.OnVisibleChanged(e);
                if (Visible)
                {
                    // Uses an exact comparison, unlike OnClosing's bit test, so views with more
                    // options than Persistent alone are not activated here.
                    if (viewRouter != null && viewRouter.RequestedViewAttributes == ViewOptions.Persistent)
                    {
                        ChangeActiveView();
                    }
                }
            }
        }



        protected bool IsCurrentActiveView
        {
            get { return this == this.MainFrm.ActiveView; }
        }



        protected void UpdateRibbonTitle()
        {
            if (IsCurrentActiveView && MainFrm.CommandUI != null)
            {
                var mainTitle = SecurityChecker.FullyQualifiedApplicationName;
                mainTitle = string.Format("{0} {1}", mainTitle, new BuildInfo().MISHD);
                var newText = string.Format("{0}   [{1}]", mainTitle, Text);
                MainFrm.CommandUI.UpdateRibbonText(newText);
            }
        }

        internal virtual void ActivateView()
        {
            // Moving to a view of another job clears the properties pane and takes on that
            // router's input mode, so neither carries over between jobs.
            if (MainFrm.ActiveView != null && MainFrm.ActiveView != this)
            {
                if (ViewRouter != null && MainFrm.ActiveViewRouter != null && !ViewRouter.HasSameUnderlyingJob(MainFrm.ActiveViewRouter))
                {
                    if (MainFrm.PropertiesPaneGrid != null)
                    {
                        MainFrm.PropertiesPaneGrid.SelectedObject(null);

                        if (ApplicationModeSettings.CurrentInputMode != ViewRouter.CurrentInputMode)
                        {
                            ApplicationSettings.SetCurrentInputMode(ViewRouter.CurrentInputMode);
                        }
                    }
                }
            }

            // Set before the ribbon update because UpdateRibbonTitle acts only for the current
            // active view.
            MainFrm.ActiveView = this;

            UpdateRibbonTitle();
            if (viewRouter != null)
            {
                viewRouter.Activate();
                MainFrm.UpdateUICommands();
            }
        }



        protected override void OnDeactivate(EventArgs e)
        {
            DeactivateView();
            base.OnDeactivate(e);
        }



        internal virtual void DeactivateView()
        {
            if (MainFrm != null && viewRouter != null)
            {
                viewRouter.Deactivate();
                // just store last loaded file
                MainFrm.LastViewedJobID = ((IJobInformationProvider)ViewRouter).JobId;
            }
        }



        public virtual bool IsPrimaryJobFileView
        {
            get { return false; }
        }



        public virtual bool IsJobFileView
        {
            get { return mainFrame.ChildViews.Contains(this); }
        }



        /// <summary>
        /// Returns false to veto the close when the frame is closing during a command, when a job
        /// view's running command had to be ended, or when the user cancels closing the last or
        /// primary view of a job.
        /// </summary>
        protected bool IsViewAllowedToClose()
        {
            // Override impl for views becoming obsolete determined externally via the viewRouter.
            if (isClosing || viewRouter == null)
            {
                return true;
            }

            if (MainFrm.IsClosing && !ApplicationModeSettings.CurrentInputMode.ContainsModeBits(InputMode.Standard))
            {
                // No model could be closed because the program was closed while in a sub mode (another command)
                return false;
            }
            // TerminateInputMode aborts the command as a side effect, so the first close attempt
            // only ends the command and a later attempt can go through.
            if (viewRouter.ViewedEntity is IJob && TerminateInputMode())
            {
                // No model could be closed because the program was closed while in a sub mode (another command)
                return false;
            }

            // Asking about the job is needed only when this view is the job's last view or its
            // primary view; closing other views of a job never prompts.
            if (ApplicationFrame.Instance.GetChildViewCount(ViewRouter) <= 1 || IsPrimaryJobFileView) 
            {
                if (!MainFrm.JobAllowedToClose(this))
                {
                    // a person has the opportunity to cancel the job close
                    return false; // they cancelled out...
                }
            }

            return true;
        }



        /// <summary>
        /// Cancel is cleared first; only a veto from IsViewAllowedToClose sets it again, and that
        /// also resets the frame's closing flag through CancelCloseEvent.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // assume the close event occurs, reset if job is not closed.
            e.Cancel = false;

            // are we a job file view or some other type of transient view?
            if (IsJobFileView)
            {
                if (!IsViewAllowedToClose())
                {
                    CancelCloseEvent(e);
                    return;
                }
                else
                {
                    // Set before CloseJob and CloseAllJobViews so that closes reached again for
                    // this view pass straight through IsViewAllowedToClose.
                    isClosing = true; // to short circuit any remaining logic in this processing.
                }

                // Closing the primary or last view releases the whole job and closes its other
                // views.
                if (IsPrimaryJobFileView || ApplicationFrame.Instance.GetChildViewCount(ViewRouter) <= 1)
                {
                    mainFrame.CloseJob(viewRouter); //  <--- Release Job from the frame router.
                    ApplicationFrame.Instance.CloseAllJobViews(ViewRouter);
                }

                if (ViewRouter != null)
                {
                    // just store last loaded file for future referenence during this user session.
                    MainFrm.LastViewedJobID = ((IJobInformationProvider)ViewRouter).JobId;
                }

                Refresh(); // this will flicker occur at this moment as all the views are closed out...
            }

            // close the physical form...
            isClosing = true;
            MainFrm.ChildViewClosing(this);

            // The router is unsubscribed and dropped so later events and idle updates on this view
            // find no router.
            if (viewRouter != null)
            {
                // purge an persistent view...
                if ((viewRouter.RequestedViewAttributes & ViewOptions.Persistent) == ViewOptions.Persistent)
                {
                    mainFrame.VisibilityManager.UnRegister(this);
                }

                viewRouter.Unsubscribe(this); // disconnect the system from allowing access to this instance of the model.
                viewRouter = null;
            }

            base.OnClosing(e);
        }



        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>true if the command was run.</returns>
        public bool RouteCommand(Command command)
        {
            // A router that is not its job's current view is activated first so the command runs
            // against this view.
            IViewRouter activeViewRouter = (IViewRouter)((IJobInformationProvider)ViewRouter).CurrentView;
            if (ViewRouter != activeViewRouter)
            {
                ViewRouter.Activate();
            }

            AppPortal.DoCommand(command, ViewRouter);

            // should place the command on the view router with anlyzing what view the command is being launched from.
            return true;
        }


        /// <summary>
        /// Gets the name of the help topic.
        /// </summary>
        /// <value>string</value>
        public string HelpTopicName
        {
            get
            {
                return ((IUserInput)ViewRouter).HelpTopicName;
            }
        }



        /// <summary>
        /// Gets the name of the selected help topic.
        /// </summary>
        /// <value>The name of the selected help topic.</value>
        public string SelectedHelpTopicName
        {
            get { return viewRouter.SelectedHelpTopicName; }
        }



        public virtual void OnAppIdleBufferUpdate()
        {
            // handle any visual idle... not ui object manipulation only screen updating....
        }



        /// <summary>
        /// A pending forced buffer update runs once and is then cleared.
        /// </summary>
        public virtual void OnAppIdleUIUpdate()
        {
            // only called on the active view after DoIdleUpdate has finished all current pending tasks..
            if (forceBufferUpdate)
            {
                // Run another buffer update.
                OnAppIdleBufferUpdate();
                forceBufferUpdate = false;
            }
        }
        private bool forceBufferUpdate;



        /// <summary>
        /// Forces completion of the view change busy state.
        /// </summary>
        public void ForceNextCommandStep()
        {
            // Idle updates run before the flag is set here, so the extra buffer update happens at
            // the next UI idle; the variant below sets the flag first, so an idle pass can already
            // use it.
            AppPortal.ForceNextCommandStep(ViewRouter);
            DoIdleUpdates();
            forceBufferUpdate = true;
        }



        /// <summary>
        /// Forces completion of the view change busy state.
        /// Added bufferUpdate to make sure after a ForceNextCommandStep inside 
        /// a command it will trigger a complete redraw
        /// </summary>
        public void ForceNextCommandStepAndBufferUpdate()
        {
            AppPortal.ForceNextCommandStep(ViewRouter);
            forceBufferUpdate = true;
            DoIdleUpdates();
        }



        /// <summary>
        /// Represents true if there are no modal forms open
        /// </summary>
        public bool ReadyForInput
        {
            get
            {
                // False while any visible modal form is open anywhere in the application.
                var ReadyForInput = true;
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Visible && f.Modal)
                    {
                        ReadyForInput = false;
                        break;
                    }
                }
                return ReadyForInput;
            }
        }



        /// <summary>
        /// Determines if it displaying tool window.
        /// </summary>
        public bool DisplayingToolWindow
        {
            get { return MainFrm != null && MainFrm.ProfileToolWindow != null && MainFrm.ProfileToolWindow.Visible; }
        }

        #endregion

        #region -- message handling --

        /// <summary>
        /// Called when [command step complete].
        /// </summary>
        /// <param name="step">The step.</param>
        public virtual void OnCommandStepComplete(CommandStep step)
        {
            // ORs the flag so a UI update requested earlier during the command is not lost by a
            // step that does not ask for one.
            MainFrm.CommandUI.UpdateUI |= step.DoUIUpdates;
            // if an in process command has asked for ui updates during its execution flow... preserve it.

            // report any message dialogs/graphical dialogs...
            MainFrm.HandlePrompts(step);

            // always update the message box - even if it turns off...
            if (step.UserMessage.FormIsSetup())
            {
                MainFrm.ShowUserMessage(step);
            }

            HandleGridsCommandStep(step);

            // Intercept any frame changes and close/create compliant views...
            if (step.ViewChange != null)
            {
                var viewChange = step.ViewChange;

                ApplicationFrame.Instance.ProcessViewChange(viewChange, MainFrm);
            }

            // Shortcuts and tool windows are updated for the active view, or for a view outside
            // the child views when the step has no view change; shortcuts are cleared first so
            // stale ones never stay.
            if (IsCurrentActiveView || step.ViewChange == null && !mainFrame.ChildViews.Contains(this))
            {
                ApplicationFrame.Instance.ProcessAllMainFrameVisualShortcutUpdates(Enumerable.Empty<VisualShortcutDetail>());
                
                if (step.VisualShortcuts.Any())
                {
                    UpdateVisualShortcuts(step.VisualShortcuts);
                }

                if (step.HasToolWindows)
                {
                    MainFrm.ProcessToolWindowUpdates(step.ToolWindows);
                }
            }
        }



        public virtual void OnSingleClickCommandComplete()
        {
            // Do nothing on default
        }



        /// <summary>
        /// Called when [command aborted].
        /// </summary>
        /// <remarks>
        /// Because maybe a command could do some stuff in its current Logic.CommandStep before it gets aborted, so <see cref="OnCommandAborted"/>
        /// will be called last.</remarks>
        public virtual void OnCommandAborted()
        {
        }



        /// <summary>
        /// Called when [input event complete].
        /// </summary>
        /// <param name="handled">if set to <c>true</c> ...</param>
        /// <param name="input">The input.</param>
        public virtual void OnInputEventComplete(bool handled, ref UserInput input)
        {
        }



        /// <summary>
        /// Called when [mouse button complete].
        /// </summary>
        /// <param name="handled">if set to <c>true</c> ...</param>
        /// <param name="input">The input.</param>
        public virtual void OnMouseButtonComplete(bool handled, ref UserInput input)
        {
        }



        /// <summary>
        /// Called when [mouse move complete].
        /// </summary>
        /// <param name="handled">if set to <c>true</c> ...</param>
        /// <param name="input">The input.</param>
        public virtual void OnMouseMoveComplete(bool handled, ref UserInput input)
        {
        }



        /// <summary>
        /// Called when [key input complete].
        /// </summary>
        /// <param name="handled">if set to <c>true</c> ...</param>
        /// <param name="input">The input.</param>
        public virtual void OnKeyInputComplete(bool handled, ref UserKeyInput input)
        {
            Refresh();
        }


        /// <summary>
        /// Shows the bubble form.
        /// </summary>
        /// <param name="borderColor">Color of the border.</param>
        /// <param name="backgroundColor">Color of the background.</param>
        /// <param name="tetherPoint">The tether point.</param>
        /// <param name="userControl">The user control.</param>
        /// <param name="tethered">if set to <c>true</c> ...</param>
        /// <returns></returns>
        public CommandStep.MessageSettings.MessageButtons ShowBubbleForm(
            Color borderColor, Color backgroundColor,
            FPoint tetherPoint, UserControl userControl,
            bool tethered)
        {
            // The bubble is placed at the tether point in screen coordinates; untethered bubbles,
            // or a non-drawing active view, use this view's top left corner.
            Point clientTetherPoint;
            var drawingView = mainFrame.ActiveView as DrawingView;

            if (drawingView != null && tethered)
            {
                clientTetherPoint = drawingView.WPtoDP(new PointF(tetherPoint.X, tetherPoint.Y));
                // When the tether point falls outside the client area, the view zooms to the
                // selected entity's bounds, enlarged by a factor of 1.2 plus a margin of 8 pixels
                // in internal units, then recomputes the point once.
                if (clientTetherPoint.X < 0 || clientTetherPoint.Y < 0 ||
                    clientTetherPoint.X > ClientSize.Width || clientTetherPoint.Y > ClientSize.Height)
                {
                    // TetherPoint is not within the viewable area. Zoom in to the selected entity.
                    var bounds = ((IJobInformationProvider)drawingView.ViewRouter).GetSelectedEntityBounds(drawingView.ViewType).Get2DRectangle();

                    var borderJogSize = ((IJobInformationProvider)ViewRouter).Units.DistanceToInternal(8f,
                        Units.LengthUnits.pixel);
                    bounds = DrawingUtilities.ScaleBounds(bounds, 1.2f, new SizeF(borderJogSize, borderJogSize));

                    // An empty or negative-sized box skips the zoom, and the bubble keeps pointing
                    // at the off-screen position.
                    if (bounds != RectangleF.Empty && bounds.Width >= 0 && bounds.Height >= 0)
                    {
                        var bookmark = new ViewBookmark();
                        drawingView.Navigator.ZoomToBounds(bookmark, CubeF.FromRectangle(bounds));
                        bookmark.BestFit = false;
                        drawingView.Bookmark = bookmark;
                        drawingView.ZoomStack.Add(drawingView.Bookmark);
                        // Idle updates run before converting again so the new zoom is applied to
                        // the world-to-device mapping.
                        mainFrame.DoIdleUpdates();
                        clientTetherPoint = drawingView.WPtoDP(new PointF(tetherPoint.X, tetherPoint.Y));
                    }
                }
            }
            else
            {
                // Default bubble position - upper left
                clientTetherPoint = Point.Empty;
            }

            var screenTetherPoint = PointToScreen(clientTetherPoint);

            var bubbleForm = new BubbleForm(borderColor, backgroundColor, userControl, screenTetherPoint, tethered);
            var dialogResult = bubbleForm.ShowDialog(this);
            bubbleForm.Dispose();

            // Any result other than OK, including closing the bubble with the close box, is
            // reported as Cancel.
            return dialogResult == DialogResult.OK
                   ? CommandStep.MessageSettings.MessageButtons.OK
                   : CommandStep.MessageSettings.MessageButtons.Cancel;
        }


        /// <summary>
        /// Handles the grids command step.
        /// </summary>
        /// <param name="step">The command step.</param>
        private void HandleGridsCommandStep(CommandStep step)
        {
            // Grids and popups are handled only while the active view's frame is active.
            if (!MainFrm.IsActiveViewFrame)
                return;

            // With no modeless grid style, a step that set the pane earlier clears it once and
            // drops the flag; a step still waiting for user input instead takes over the pane's
            // current style so the grid block below keeps showing it.
            if (step.ModelessGridStyle == null)
            {
                if (step.ModelessGridWasSet)
                {
                    MainFrm.PropertiesPaneGrid.SelectedObject(null);
                    step.ModelessGridWasSet = false;
                }
                else if (step.QueryResults != CommandStep.QueryUserResults.NotUsed)
                {
                    if (step.QueryResults == CommandStep.QueryUserResults.Waiting)
                    {
                        // Assigning the style here makes the step fall into the modeless grid
                        // branch further down in this same call.
                        step.ModelessGridStyle = (PropertyGridStyleBase)MainFrm.PropertiesPaneGrid.GridStyle;
                    }
                }
            }

            // Only one of modal, modeless grid and modeless popup is handled per step, in that
            // order of priority.
            if (step.ModalGridStyle != null)
            {
                if (step.ModalGridStyle is BubbleFormStyle)
                {
                    var bubbleFormStyle = step.ModalGridStyle as BubbleFormStyle;
                    // The bubble control is built by reflection from the style's type and
                    // arguments; when the result is not a UserControl nothing is shown and the
                    // step's buttons stay as they were.
                    var userControl = Activator.CreateInstance(bubbleFormStyle.UserControlType, bubbleFormStyle.UserControlArgs)
                                      as UserControl;

                    if (userControl != null)
                    {
                        step.UserMessage.Buttons = ShowBubbleForm(
                             bubbleFormStyle.BorderColor,
                             bubbleFormStyle.BackgroundColor,
                             bubbleFormStyle.TetherPoint,
                             userControl,
                             bubbleFormStyle.Tethered);
                    }
                }
                else
                {
                    PropertyGridControl grid = null;
                    Form gridForm = null;

                    MainFrm.PrepareDialog(step, true, out grid, out gridForm);

                    if (grid != null || gridForm != null)
                    {
                        // Starts at OK and is turned into Cancel below for any dialog result other
                        // than OK, including a dialog closed by the window's close box.
                        step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
                        var dlgResult = DialogResult.Cancel;

                        if (grid != null)
                        {
                            using (var frm = new PropertyGridForm(grid))
                            {
                                frm.Initialize(step.ModalGridStyle);
                                // Set to hidden before ShowDialogEx so the form is first shown by
                                // the modal call itself.
                                frm.Visible = false;

                                dlgResult = frm.ShowDialogEx(this);
                            }
                        }
                        else
                        {
                            // Figure out if this modal form should get designer treatment
                            MainFrm.SetViewedAsDesignedDialog(step.ModalGridStyle.Properties, true);
                            dlgResult = gridForm.ShowDialog(this);
                            MainFrm.SetViewedAsDesignedDialog(step.ModalGridStyle.Properties, false);
                        }
                        if (dlgResult != DialogResult.OK)
                        {
                            step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.Cancel;
                        }
                        // The designed form comes from PrepareDialog and is disposed here after
                        // the modal run; the grid form is already disposed by its using block.
                        if (gridForm != null && !gridForm.IsDisposed)
                        {
                            gridForm.Dispose();
                        }
                    }
                }
            }
            else if (step.ModelessGridStyle != null)
            {
                var propertyGridDesignedFormStyleYN = false;

                // Default grid style; it is replaced or filled in below depending on the exact
                // runtime type of the step's style, and styles of any other type leave it empty.
                var propGrid = new PropertyGridSingleListStyle("Properties", new PropertyGridListContainer(), "");

                if (step.ModelessGridStyle != null)
                {
                    var styleType = step.ModelessGridStyle.GetType();
                    if (styleType != null)
                    {
                        var forceUpdatePropGrid = false;
                        // Toggle the trigger on and off 
                        // if we are in the midle of the design mode phase
                        MainFrm.PropertiesPaneGrid.EnableFavoriteButton(Settings.ViewProperties.IsFavoriteButtonActive || SecurityChecker.IsSystemTrace);
                        // The favourite button state is read into the pane and then reset, so it
                        // carries over to only one grid update.
                        Settings.ViewProperties.IsFavoriteButtonActive = false;

                        // Exact type comparisons are used, so subclasses of these styles match
                        // none of the branches.
                        if (styleType == typeof(PropertyGridSingleObjectStyle))
                        {
                            forceUpdatePropGrid = true;
                            propGrid.Properties = step.ModelessGridStyle.Properties;
                        }
                        else if (styleType == typeof(PropertyGridSingleListStyle))
                        {
                            propGrid = step.ModelessGridStyle as PropertyGridSingleListStyle;
                        }
                        else if (styleType == typeof(PropertyGridDesignedFormStyle))
                        {
                            propGrid.Properties = step.ModelessGridStyle.Properties;
                            forceUpdatePropGrid = true;
                            if (MainFrm.GetShowDialogFlag(step.ModelessGridStyle.Properties))
                            {
                                // The designed dialog opens only when both the new and the current
                                // pane styles have properties, and either a reset was asked for or
                                // the shown object type differs. Example: the pane shows no
                                // objects (Count 0) and the new style is a single object, so
                                // boolValue3 is true and the dialog opens.
                                var boolValue1 = (step.ModelessGridStyle.Properties != null &&
                                                  MainFrm.PropertiesPaneGrid.GridStyle != null &&
                                                  MainFrm.PropertiesPaneGrid.GridStyle.Properties != null);

                                var boolValue2 = MainFrm.PropertiesPaneGrid.ResetDisplayDesignedDialog;
                                var boolValue3 = false;
                                var boolValue4 = false;

                                if (!boolValue2)
                                {
                                    // forceUpdatePropGrid is always true in this branch, so only
                                    // boolValue3 can be true; boolValue4 needs it to be false.
                                    boolValue3 =
                                        // inner object is a single list style, and the grid is not
                                        forceUpdatePropGrid && (MainFrm.PropertiesPaneGrid.GridStyle.Properties.Count == 0 || step.ModelessGridStyle.Properties.GetType() != MainFrm.PropertiesPaneGrid.GridStyle.Properties[0].GetType());
                                    boolValue4 =
                                        // inner object is not single list style, and the grid is
                                        !forceUpdatePropGrid && (step.ModelessGridStyle.Properties.Count > 0 && (MainFrm.PropertiesPaneGrid.GridStyle.Properties.Count == 0 || step.ModelessGridStyle.Properties[0].GetType() != MainFrm.PropertiesPaneGrid.GridStyle.Properties[0].GetType()));
                                }

                                if (boolValue1 && (boolValue2 || boolValue3 || boolValue4))
                                {
                                    propertyGridDesignedFormStyleYN = true;
                                }
                            }
                            // The reset request is consumed after every designed-form step,
                            // whether or not the dialog was shown.
                            MainFrm.PropertiesPaneGrid.ResetDisplayDesignedDialog = false;
                        }
                    }
                }

                ((PropertyGridControl)MainFrm.PropertiesPaneGrid).SetGridStyle(propGrid);

                if (propertyGridDesignedFormStyleYN)
                {
                    MainFrm.PropertiesPaneGrid.DisplayDesignedDialog();
                }
                // Setting the flag makes the next step without a modeless style clear the pane
                // instead of leaving it as it is.
                step.ModelessGridWasSet = true;
            }
            else if (step.ModelessPopupStyle != null)
            {
                var stepSetModalDialog = false;
                if (MainFrm.ModelessPopupGrid != null)
                {
                    // The same properties object means a refresh only; the same type means the
                    // object is swapped into the open grid; any other object closes the popup so a
                    // new one is built below.
                    var oldProperties = MainFrm.ModelessPopupGrid.GridControl.GetSelectedGridObject() as DisplayPropertiesBase;

                    if (oldProperties != null && oldProperties == step.ModelessPopupStyle.Properties)
                    {
                        // our job is done...refresh and continue...
                        MainFrm.ModelessPopupGrid.Refresh();
                        stepSetModalDialog = true;
                    }
                    else if (oldProperties != null && oldProperties.GetType() == step.ModelessPopupStyle.Properties.GetType())
                    {
                        MainFrm.ModelessPopupGrid.GridControl.SetSelectedGridObject(step.ModelessPopupStyle.Properties);
                        stepSetModalDialog = true;
                    }
                    else
                    {
                        // diff properties object with anothr modelless dialog... kill it...
                        AbortModelessDialog(); // nukes the grid...
                    }
                }
                else if (MainFrm.ModelessPopupDialog != null)
                {
                    var oldProperties = MainFrm.ModelessPopupDialog.AttachedDisplayProperties;

                    if (oldProperties != null && oldProperties == step.ModelessPopupStyle.Properties)
                    {
                        // our job is done...refresh and continue...
                        MainFrm.ModelessPopupDialog.RefreshAllControls();
                        stepSetModalDialog = true;
                    }
                    else if (oldProperties != null && oldProperties.GetType() == step.ModelessPopupStyle.Properties.GetType())
                    {
                        // diff properties object with the same type... make the straight swap utilizing old position...
                        step.ModelessPopupStyle.Properties.PropertyValueChanged -= ModelessPropertyValueChangedHandler;
                        // The handler is removed before it is added so a properties object reused
                        // across several steps stays subscribed only once; otherwise each step
                        // would add another call per change.
                        step.ModelessPopupStyle.Properties.PropertyValueChanged += ModelessPropertyValueChangedHandler;
                        // A failure while swapping the attached properties is swallowed and the
                        // step is still counted as handled, so the old dialog stays up instead of
                        // a new one being built.
                        try
                        {
                            MainFrm.ModelessPopupDialog.AttachedDisplayProperties = step.ModelessPopupStyle.Properties;
                        }
                        catch (Exception)
                        {
                        }
                        stepSetModalDialog = true;
                    }
                    else
                    {
                        // diff properties object... there is no existing popup modelless grid...
                        AbortModelessDialog();
                    }
                }

                // Stored for every popup step, including one that only refreshed the open dialog,
                // because both the change handler and the close handler read the popup style from
                // here.
                modelessDialogStyle = step;

                // A new popup is built only when the open one could not be reused by refreshing it
                // or by swapping in properties of the same type.
                if (!stepSetModalDialog)
                {
                    PropertyGridControl modelessGrid;
                    Form gridForm;
                    MainFrm.PrepareDialog(step, false, out modelessGrid, out gridForm);
                    // The frame's form slot is overwritten even when PrepareDialog returns no
                    // form; the checks below then decide between the grid path and the form path.
                    MainFrm.ModelessPopupForm = gridForm;

                    if (MainFrm.ModelessPopupDialog != null || modelessGrid != null)
                    {
                        if (modelessGrid != null)
                        {
                            MainFrm.ModelessPopupGrid = new PropertyGridForm(modelessGrid);

                            step.ModelessPopupStyle.Properties.PropertyValueChanged -= ModelessPropertyValueChangedHandler;
                            step.ModelessPopupStyle.Properties.PropertyValueChanged += ModelessPropertyValueChangedHandler;

                            MainFrm.ModelessPopupGrid.Closed += dialog_Closed;
                            MainFrm.ModelessPopupGrid.Initialize(step.ModelessPopupStyle);
                            // Kept hidden during setup and shown only after the properties pane
                            // has been cleared below, so the pane and the popup never show the
                            // same object at once.
                            MainFrm.ModelessPopupGrid.Visible = false;
                            MainFrm.ModelessPopupGrid.Owner = MainFrm;
                        }
                        else
                        {
                            step.ModelessPopupStyle.Properties.PropertyValueChanged -= ModelessPropertyValueChangedHandler;
                            step.ModelessPopupStyle.Properties.PropertyValueChanged += ModelessPropertyValueChangedHandler;

                            MainFrm.ModelessPopupForm.Closed += dialog_Closed;

                            MainFrm.ModelessPopupForm.Owner = MainFrm;
                        }

                        ((PropertyGridControl)MainFrm.PropertiesPaneGrid).SetSelectedGridObject(null);

                        if (MainFrm.ModelessPopupGrid != null)
                        {
                            MainFrm.ModelessPopupGrid.Show();
                        }
                        else
                        {
                            MainFrm.SetViewedAsDesignedDialog(step.ModelessPopupStyle.Properties, true);
                            MainFrm.ModelessPopupForm.Show();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Handles a PropertyNotifier PropertyValueChanged event.
        /// </summary>
        /// <param name="container">The properties notifier of the container.</param>
        public void ModelessPropertyValueChangedHandler(
            IDisplayProperties container)
        {
            // Builds a fresh step that carries only the popup style of the open dialog with its
            // properties swapped for the changed container, so the command sees the live edit.
            var step = new CommandStep();

            // Once AbortModelessDialog or dialog_Closed has cleared modelessDialogStyle, later
            // change events from old properties objects are ignored.
            if (modelessDialogStyle != null)
            {
                step.ModelessPopupStyle = modelessDialogStyle.ModelessPopupStyle;
                step.ModelessPopupStyle.Properties = (DisplayPropertiesBase)container;

                AppPortal.ProcessPropertyValueChange(step, ViewRouter);
            }
        }



        public void DoIdleUpdates()
        {
            // HandleIdle will redirect idle updates calls amongst all the various registered
            // views /tool windows / signed view members.
            MainFrm.DoIdleUpdates();
        }



        /// <summary>
        /// Runs when a modeless popup grid or designed form closes; turns its DialogResult into OK
        /// or Cancel and hands the edited properties back to the command through
        /// ProcessPropertyValueChange. Skipped while this view is closing so a closing view never
        /// feeds results into a command.
        /// </summary>
        private void dialog_Closed(object sender, EventArgs e)
        {
            if (!IsClosing)
            {
                var dialog = sender as Form;
                if (dialog != null)
                {
                    var step = new CommandStep();
                    step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;

                    if (dialog.DialogResult != DialogResult.OK)
                    {
                        step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.Cancel;
                    }
                    // Reads modelessDialogStyle before it is cleared below; the handler is only
                    // attached after HandleGridsCommandStep has stored the step, so the value is
                    // expected to be set here.
                    step.ModelessPopupStyle = modelessDialogStyle.ModelessPopupStyle;

                    // The sender decides which popup is torn down: the designed form is disposed
                    // outright, while the grid goes through DisposeModelessPopupGrid, which may
                    // keep the grid form alive.
                    if (sender == MainFrm.ModelessPopupDialog)
                    {
                        var properties = MainFrm.ModelessPopupDialog.AttachedDisplayProperties;

                        MainFrm.SetViewedAsDesignedDialog(properties, false);

                        step.ModelessPopupStyle.Properties = properties;
                        if (!MainFrm.ModelessPopupForm.IsDisposed)
                        {
                            MainFrm.ModelessPopupForm.Dispose();
                        }
                        MainFrm.ModelessPopupForm = null;
                    }
                    else if (sender == MainFrm.ModelessPopupGrid)
                    {
                        step.ModelessPopupStyle.Properties = (DisplayPropertiesBase)MainFrm.ModelessPopupGrid.GridControl.GetSelectedGridObject();
                        DisposeModelessPopupGrid();
                    }
                    // Cleared before ProcessPropertyValueChange so that a property change raised
                    // during that call sees no open modeless dialog and does nothing in
                    // ModelessPropertyValueChangedHandler.
                    modelessDialogStyle = null;
                    AppPortal.ProcessPropertyValueChange(step, ViewRouter);
                }
            }
        }



        /// <summary>
        /// Dynamic list grids are disposed and dropped; any other grid stays open with its
        /// selection cleared.
        /// </summary>
        private void DisposeModelessPopupGrid()
        {
            // Make sure properties pane behaves after the Modeless dialogs are closed
            if (MainFrm != null)
            {
                if (MainFrm.ModelessPopupGrid != null)
                {
                    if (MainFrm.ModelessPopupGrid.GridControl is PropertyGridDynamicList)
                    {
                        if (!MainFrm.ModelessPopupGrid.IsDisposed)
                        {
                            MainFrm.ModelessPopupGrid.Dispose();
                        }
                        MainFrm.ModelessPopupGrid = null;
                    }
                    else
                    {
                        MainFrm.ModelessPopupGrid.GridControl.SetSelectedGridObject(null);
                    }
                }
            }
        }



        internal virtual void UpdateVisualShortcuts(IEnumerable<VisualShortcutDetail> shortcutDetails)
        {
            // Default implementation does nothing
        }



        internal CommandArray GetViewCommands(bool forContextUse)
        {
            var cmds = MainFrm.UICommands(this, forContextUse);

            return cmds.AllCommands;
        }

        #endregion

        #region [ ZoomStack

        public virtual ForwardBackCollection ZoomStack 
        {
            get { return zoomStack; }
        }
        #endregion [ ZoomStack

        #region - Extend Dialog Box functionality-

        /// <summary>
        /// Disposing the view also closes any modeless designed form and grid it opened.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Close the modeless dialog.
                if (MainFrm != null)
                {
                    if (MainFrm.ModelessPopupDialog != null)
                    {
                        if (!MainFrm.ModelessPopupForm.IsDisposed)
                        {
                            MainFrm.ModelessPopupForm.Dispose();
                        }
                        MainFrm.ModelessPopupForm = null;
                    }
                }
                DisposeModelessPopupGrid();
            }
            base.Dispose(disposing);
        }

        internal bool IsClosing
        {
            // Also true during and after disposal, so handlers reached late skip work on a view
            // that is going away.
            get { return isClosing || this.IsDisposed || this.Disposing; }
        }

        /// <summary>
        /// Aborts the running command when the application is not in standard input mode.
        /// </summary>
        /// <returns>true if the application was not in standard input mode.</returns>
        protected bool TerminateInputMode()
        {
            // Any mode other than standard counts as a command in progress; returns true even when
            // the command cannot be aborted.
            if (!ApplicationModeSettings.CurrentInputMode.ContainsModeBits(InputMode.Standard))
            {
                if (ViewRouter != null && ViewRouter.CommandCanBeAborted())
                {
                    AppPortal.AbortCommand(ViewRouter);
                    var currentCommand = ((IUserInput)ViewRouter).GetCurrentCommand();
                    if (currentCommand != null)
                    {
                        // The command is routed again after the abort, once the aborted command
                        // has been reported as current.
                        RouteCommand(currentCommand);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancels the close event and resets the closing state of the main frame.
        /// </summary>
        /// <param name="e">The close event arguments.</param>
        protected void CancelCloseEvent(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            mainFrame.IsClosing = false;
        }
        #endregion

        #region -- IView members the view answers from its router --

        /// <summary>
        /// The entity the view shows (its router's), or null.
        /// </summary>
        public virtual object ViewedEntity
        {
            get { return ViewRouter != null ? ViewRouter.ViewedEntity : null; }
        }

        /// <summary>
        /// The ID of the entity the view shows; empty when none.
        /// </summary>
        public virtual Guid ViewedEntityID
        {
            get
            {
                IEntity entity = ViewedEntity as IEntity;
                return entity != null ? entity.ID : Guid.Empty;
            }
        }

        /// <summary>
        /// The name of the entity the view shows, or the view's caption when it shows none.
        /// </summary>
        public virtual string EntityName
        {
            get
            {
                IEntity entity = ViewedEntity as IEntity;
                return entity != null ? entity.EntityName : Text;
            }
        }

        /// <summary>
        /// The entity that holds what the view shows (the viewed level or elevation entity).
        /// </summary>
        public virtual IEntityParent CurrentContainer
        {
            get { return ViewedEntity as IEntityParent; }
        }

        /// <summary>
        /// The lines the view shows (its router's mask).
        /// </summary>
        public virtual Mask VisibiltyMask
        {
            get { return ViewRouter != null ? ViewRouter.VisibiltyMask : Mask.Zero; }
        }

        /// <summary>
        /// The view's drawing surface: the view itself when it draws the model, else null.
        /// </summary>
        public IGraphicalView View
        {
            get { return this as IGraphicalView; }
        }

        /// <summary>
        /// Starts the command in this view (the kind of view it was chosen for is this one's).
        /// </summary>
        public bool RouteCommand(Command command, ViewType viewType)
        {
            return RouteCommand(command);
        }

        /// <summary>
        /// The router's copy of the switches of the kind of view, with the states the view shows.
        /// </summary>
        public RuntimeDrawingData[] GetLookupData(VisibilitySwitchesCollection switches, ViewType viewType)
        {
            return ViewRouter != null ? ViewRouter.GetLookupData(switches, viewType) : null;
        }

        #endregion
    }
}
