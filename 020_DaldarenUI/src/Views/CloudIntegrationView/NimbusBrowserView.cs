using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using LormeNix.Integration.Nimbus;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.UI;
using LormeNix.Integration.Nimbus.UI.WebBrowser;

namespace Daldaren.UI.Views.CloudIntegrationView
{
    /// <summary>
    /// Class that provides a container for the Nimbus Cloud control
    /// </summary>
    public class NimbusBrowserView : BaseView, INimbusBrowserView
    {
        readonly NimbusCloudControl _browserControl;
        JobComparisonData _currentJobData; 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">The instance of MainFrame that should own this view</param>
        public NimbusBrowserView(MainFrame parent)
            : base(parent, ViewType.CloudIntegration, -1, true)
        {
            // The control fills the view and shares the application's services and unique app ID.
            _browserControl = new NimbusCloudControl(this, Program.Services, mainFrame.UniqueAppID)
                                                  {
                                                      Dock = DockStyle.Fill,
                                                      Visible = true
                                                  };
            Controls.Add(_browserControl);
            DisplayTitlebar();
        }

        protected override void DisplayTitlebar()
        {
            Text = Strings.Text(Strings.ID.NimbusBrowserView_ViewName);
        }

        /// <summary>
        /// This method updates the IlocalDatabase object of the view, to reflect changes to the ActiveJob, and sets
        /// up an IViewController to manage changes to SearchView data.
        /// </summary>
        /// <param name="factory">Factory for ViewController object</param>
        /// <param name="newJobData">New active job, or null if the active job has been closed</param>
        /// <returns>True if the view data has changed.</returns>
        public override bool SetJob(IViewRouterFactory factory, JobComparisonData newJobData)
        {
            // Stays false when factory is null or the job is unchanged, so callers refresh only on
            // a real change.
            bool bSetJobResult = false;

            // First, ending the session that also unsubscribes from any data packages should be done before
            // the current viewcontroller. This will save time on the resulting OnViewChanged calls made by vc.Unsubscribe.
            if (null == factory)
            {
                // A null factory just detaches from the current router.
                OnClear();
            }
            else if (newJobData != _currentJobData)
            {
                // The old router must be unsubscribed before the new one is created and
                // subscribed, so this view is never subscribed to two routers.
                OnClear();
                viewRouter = factory.NewViewRouter();
                SubscribeToViewRouter(viewRouter);
                _currentJobData = newJobData;
                bSetJobResult = true;
            }

            return bSetJobResult;
        }

        /// <summary> Sets the job to null and cleans up data specific to the job. </summary> 
        public override void OnClear()
        {
            if (null != viewRouter)
            {
                // Reset only while a router is attached, so after a clear the next SetJob with a
                // new job always differs.
                _currentJobData = JobComparisonData.Empty;

                viewRouter.Unsubscribe(this);
                viewRouter = null;
            }
        }

        /// <summary>
        /// If SearchView data has changed, this method retrieves a reference to the current
        /// data and stores it.
        /// </summary>
        public override void OnAppIdleBufferUpdate()
        {
            (viewRouter as IViewRouterEx)?.PullEntityChanges(true);
        }
        #region INimbusBrowserView Implementation

        /// <summary>
        /// Uses the java script control to force navigation to a particular project based on id
        /// </summary>
        /// <param name="salesItemId"></param>
        public void NavigateToProjectDetails(long salesItemId)
        {
            _browserControl.NavigateToProjectDetails(salesItemId);
        }

        /// <summary>
        /// Uses the java script control to force navigation to a particular work item based on id
        /// </summary>
        /// <param name="workItemId"></param>
        public void NavigateToWorkItemDetails(long workItemId)
        {
            _browserControl.NavigateToWorkItemDetails(workItemId);
        }

        /// <summary>
        /// Returns true if the browser can navigate back
        /// </summary>
        public bool CanGoBack
        {
            get { return _browserControl.CanGoBack; }
        }

        /// <summary>
        /// Returns true if the browser can navigate forward
        /// </summary>
        public bool CanGoForward
        {
            get { return _browserControl.CanGoForward; }
        }

        /// <summary>
        /// Move browser view back one page
        /// </summary>
        public void GoBack()
        {
            _browserControl.GoBack();
        }

        /// <summary>
        /// Move browser forward one page
        /// </summary>
        public void GoForward()
        {
            _browserControl.GoForward();
        }

        /// <summary>
        /// reload the current page
        /// </summary>
        public void RefreshPage()
        {
            _browserControl.RefreshPage();
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Overriding some of the message handling to assist in navigating the browser view with the keyboard
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keys)
        {
            // With no active view the shortcut is looked up as ViewType.None.
            var viewType = MainFrm.ActiveView?.ViewType ?? ViewType.None;
            var command = RuntimeDrawingDataManager.CommandsAndShortcuts.Find(keys, viewType);
            // Only shortcuts whose command invariant name contains the Nimbus command handler
            // identifier are sent on; any missing link in that chain counts as false.
            var isNimbusCommandHandlerCommand = command?.ShortcutCommand?.InvariantName?.Contains(KnownIdentifiers.NimbusCommandHandler) ?? false;
            if (isNimbusCommandHandlerCommand)
            {
                // WParam is read as the key code and turned into a character for the application's
                // key input.
                var charCode = (int) msg.WParam;
                var asciiCharacter = Win32Helper.GetAsciiCharacter(charCode);
                var userInput = new UserKeyInput((Keys) charCode, keys, asciiCharacter, viewType);
                Program.AppPortal.ProcessKeyInput(ref userInput, MainFrm.ActiveViewRouter);
                // Returning true marks the key handled, so the browser control never sees it.
                return true;
            }
            // All other keys follow normal handling, which lets the browser handle its own keys.
            return base.ProcessCmdKey(ref msg, keys);
        }

        #endregion
    }
}
