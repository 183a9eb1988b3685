/*
 * Hosts an embedded browser for the cloud portal inside a WinForms user control, acting as both
 * its event handler and its web-browser host. The constructor sets the user's Downloads folder as
 * the download target and registers the three message commands, which all share one MessageHelper
 * bound to this control. It then docks the browser to fill the control. The first navigation waits
 * until the control becomes visible while the browser is still uninitialized. The server address
 * and credentials come from the program settings through a new OpticsSettings on each Settings
 * read. The active job portal is found through the parent view's router.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.UI.Messages;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.UI.Handlers.Download;
using BelvoDex.Gateways.Designer.Client.UI.Messages;
using BelvoDex.Gateways.Designer.Client.UI.WebBrowser;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Integration.Nimbus.UI.WebBrowser
{
    public class NimbusCloudControl : UserControl, IBelvoDexWebEventHandler, IWebBrowser
    {
        private readonly UrlStateHolder _urlHolder;
        private readonly BelvoDexBrowserControl _opticsBrowserControl;
        private readonly INimbusBrowserView _parentView;

        public NimbusCloudControl(INimbusBrowserView parentView, IServices services, string uniqueAppID)
        {
            _parentView = parentView;
            DownloadFilePaths = new List<DownloadFilePath>
            {
                DownloadFilePath.Default(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"))
            };
            // One helper is shared by all the commands, so each of them acts through this control.
            var messageHelper = new MessageHelper(this);
            Commands = new List<IMessageCommand>
            {
                new CreateOrOpenJobCommand(messageHelper),
                new AttachModelToWorkItemCommand(messageHelper),
                new ImportAttachmentCommand(messageHelper),
            };

            _opticsBrowserControl = EmbeddedBrowserFactory.Create(new ChromiumSettings(), this, null, "No browser installed");
            _opticsBrowserControl.InitializeComponent();
            _opticsBrowserControl.Dock = DockStyle.Fill;
            Controls.Add(_opticsBrowserControl);
            _urlHolder = new UrlStateHolder();

            // The first navigation is deferred until the control is shown; see VisibilityChanged.
            VisibleChanged += VisibilityChanged;
            _opticsBrowserControl.Visible = true;
        }

        #region IBelvoDexWebEventHandler implementation

        public bool CanGoBack => _opticsBrowserControl.CanGoBack;

        public void GoBack() => _opticsBrowserControl.GoBack();

        public bool CanGoForward => _opticsBrowserControl.CanGoForward;

        public void GoForward() => _opticsBrowserControl.GoForward();

        public void RefreshPage() => _opticsBrowserControl.Refresh();

        public void GoHome() => _opticsBrowserControl.GoHome();

        public IBelvoDexUrlUIStateHolder UrlStateHolder => _urlHolder;

        /// <summary>
        /// A new OpticsSettings is built on every access. Later changes to the program settings
        /// show up on the next read, and the server URL is parsed again each time.
        /// </summary>
        public IBelvoDexSettings Settings => new OpticsSettings();

        public bool IsProjectOpen => false;

        public void DomContentLoaded(Uri uri)
        {
            // Do Nothing
        }

        public DesignerAppImage GetDesignerDisplayImage() => DesignerAppImage.FromApplicationIcon();

        public bool IsBrowserVisible => _opticsBrowserControl.Visible;

        #endregion

        /// <summary>
        /// The cast yields null when the parent view or its router is missing, or when the router
        /// is not an IViewRouterEx. ActiveJobPortal is then null as well.
        /// </summary>
        internal IViewRouterEx ActiveViewRouter => _parentView?.ViewRouter as IViewRouterEx;
        internal IJobPortalEx ActiveJobPortal => ActiveViewRouter?.JobPortal;

        #region Implementation of IWebBrowser

        public IEnumerable<DownloadFilePath> DownloadFilePaths { get; }

        public DesignerApp DesignerApp => DesignerApp.InABrowser;

        public IEnumerable<IMessageCommand> Commands { get; }

        #endregion

        #region Internal methods

        internal void ShowUserMessage(CommandStep step) => _parentView.ShowUserMessage(step);

        internal void NavigateToDefault()
        {
            // Uses the same URL builder as NavigateToProjectDetails, but with no sales item id.
            var url = _opticsBrowserControl.GetProjectDetailsUrl(Settings, null);
            _opticsBrowserControl.Navigate(url);
        }

        public void NavigateToProjectDetails(long salesItemId)
        {
            var url = _opticsBrowserControl.GetProjectDetailsUrl(Settings, salesItemId);
            _opticsBrowserControl.Navigate(url);
        }

        /// <summary>
        /// The portal's page of a work item, in the form of its project page (Projects/Details?id=):
        /// WorkItems/Details?id=, under the portal address of the settings (as a return address
        /// after signing in where the address has a path).
        /// </summary>
        public const string WorkItemDetailsUrlExtension = "WorkItems/Details?id=";
        /// <summary>
        /// Holds the same path as WorkItemDetailsUrlExtension, percent-encoded as a ReturnUrl query
        /// value. The id is appended after the encoded equals sign.
        /// </summary>
        public const string WorkItemDetailsReturnUrlExtension = "?ReturnUrl=%2FWorkItems%2FDetails%3Fid%3D";

        public void NavigateToWorkItemDetails(long workItemId)
        {
            var baseUrl = Settings.Url.AbsoluteUri;
            if (!baseUrl.EndsWith("/"))
            {
                baseUrl = $"{baseUrl}/";
            }

            var workItemDetailsUrlExtension = baseUrl.Trim().Split('/').Where(s => !string.IsNullOrEmpty(s)).Count() <= 2
                ? WorkItemDetailsUrlExtension
                : WorkItemDetailsReturnUrlExtension;

            _opticsBrowserControl.Navigate(new Uri($"{baseUrl}{workItemDetailsUrlExtension}{workItemId}"));
        }
        #endregion

        #region Private methods

        private void VisibilityChanged(object sender, EventArgs e)
        {
            // Navigates only while the control is visible and the browser reports itself
            // uninitialized. Visibility changes after that leave the current page alone.
            if (!_opticsBrowserControl.IsInitialized && Visible)
            {
                NavigateToDefault();
            }
        }

        #endregion

        /// <summary>
        /// The language code is the current UI culture name and debugging is off. LogFile is never
        /// assigned, so it stays null.
        /// </summary>
        private class ChromiumSettings : IBrowserConfiguration
        {
            public string LogFile { get; }
            string IBrowserConfiguration.LanguageCode => System.Globalization.CultureInfo.CurrentUICulture.Name;
            bool IBrowserConfiguration.EnableDebugSupport => false;
        }

        private class OpticsSettings : IBelvoDexSettings
        {
            public OpticsSettings()
            {
                var settings = NimbusIntegrationProperties.ProgramSettings;
                Password = settings.Password;
                UserName = settings.Username;
                // new Uri throws if ServerUrl is null or not an absolute URI. Because Settings
                // builds this object on every read, such a failure occurs at each read.
                Url = new Uri(settings.ServerUrl);
            }

            public Uri Url { get; }

            public string UserName { get; }

            public string Password { get; }
        }
    }
}
