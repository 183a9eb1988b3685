/*
 * Hosts a ribbon window around a navigation frame. The constructor hooks the frame so no back
 * history is kept and refreshes are cancelled. The first activation restores Quick Access Toolbar
 * items from ReportViewerSettings and loads the schemes and reports recent-document managers.
 * Closing saves those lists and the toolbar state back to the settings, but only if that first
 * activation finished. Opening the application menu hides the status bar and notifies the
 * backstage, and closing the menu reverses both.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Navigation;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ViewerMainWindow.xaml
    /// </summary>
    public partial class ViewerMainWindow : RibbonWindow
    {
		/// <summary>
		/// gets the Ribbon for this window
		/// </summary>
        public ActiproSoftware.Windows.Controls.Ribbon.Ribbon Ribbon
        {
            get { return this._ribbon; }
        }

        /// <summary>
        /// Current host name
        /// </summary>
        public string HostName
        {
            get { return _hostName; }
        }

        /// <summary>
        /// Whether the window has been closed
        /// </summary>
        public bool HasClosed
        {
            get { return _hasClosed; }
        }

        private readonly string _hostName = string.Empty;
        /// <summary>
        /// This is set once the first activation pass completes. It stops that pass from running
        /// again and also gates saving on close, so a window that was never activated does not
        /// overwrite stored settings.
        /// </summary>
        private bool _qatInitialized;
        private bool _hasClosed;
        /// <summary>
        /// This flag is static, so it is shared by every viewer window. It is raised while the
        /// toolbar error message box is showing, so any OnActivated calls in that time skip
        /// initialization instead of re-entering it.
        /// </summary>
        private static bool _blockActivationProcessing;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="hostName"></param>
		/// <param name="settingsPrefix"></param>
        public ViewerMainWindow(string hostName, string settingsPrefix)
        {
            this._hostName = hostName;
            // The prefix is set before InitializeComponent, so it is already in place while the
            // markup loads.
            UISettings.SetNamePrefix(this, settingsPrefix);

            InitializeComponent();

            // A Left and Top of -1 together are taken to mean no stored position, so the window
            // starts centred on the screen.
            if (this.Left == -1 && this.Top == -1)
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            this.mainFrame.LoadCompleted += this.OnLoadCompleted;
            this.mainFrame.Navigating += this.OnFrameNavigating;

            ActiproThemeFixup.SetRibbonBackstageTheme(this._ribbon);

        }

		/// <summary>
		/// Update the Contextual ribbon tabs displayed in the Viewer
		/// </summary>
		/// <param name="tabs">Collection of ribbon Tabbs to be available in Viewer</param>
        public void UpdateImageActivePreviewRibbons(IEnumerable tabs)
        {
            var contextTabGroup = this._imageActivePreviewContextTabGroup;

            // A null argument clears the group and hides it.
            if (tabs == null)
            {
                contextTabGroup.Items.Clear();
                contextTabGroup.IsActive = false;
                return;
            }

            bool hasItems = false;
            contextTabGroup.Items.Clear();
            // The foreach casts each element to Tab, so a non-Tab element throws
            // InvalidCastException. An empty sequence leaves hasItems false, so the group is
            // cleared and deactivated just as with null.
            foreach (Tab tab in tabs)
            {
                contextTabGroup.Items.Add(tab);
                hasItems = true;
            }

            contextTabGroup.IsActive = hasItems;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            
            if (!this._qatInitialized && !_blockActivationProcessing)
            {
                var qatCustomizations = ReportViewerSettings.Instance.QatCustomization;
                if (qatCustomizations != null)
                {
                    qatCustomizations = SIReportingHelper.FixupXmlNamespaceDeclarations(qatCustomizations);
                    // The loop allows up to three attempts. If the first fails, the error is shown
                    // and the reset value is tried next; if the second succeeds, retryCount jumps
                    // to 3. If all three attempts fail, the loop ends silently with no items
                    // restored.
                    int retryCount = 0;
                    while (retryCount <= 2)
                    {
                        try
                        {
                            retryCount++;
                            this._ribbon.DeserializeQuickAccessToolBarItems(qatCustomizations);
                            // Pushing the counter past the limit ends the loop after a successful
                            // load.
                            retryCount = 3;
                        }
                        catch (XamlParseException ex)
                        {
                            // Only the first failure is reported and resets the stored
                            // customization; later failures are ignored.
                            if (retryCount == 1)
                            {
                                _blockActivationProcessing = true;
                                ExceptionHelper.Instance.ProcessException(ex);
                                MessageBox.Show(ReportingResourceHelper.GetResourceString("QAT_Loading_Error"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                                qatCustomizations = ReportViewerSettings.Instance.ResetQatCustomization();
                            }
                        }
                    }
                }
                // The flag is cleared on every path once loading is over.
                _blockActivationProcessing = false;

                ReportingRecentDocumentManager.ViewerSchemesInstance.InitializeDocumentManager(
                    ReportViewerSettings.Instance.MostRecentlyUsedList);
                ReportingRecentDocumentManager.ViewerReportsInstance.InitializeDocumentManager(
                    ReportViewerSettings.Instance.MostRecentlyUsedReportsList);

                // This call comes after both managers are initialized. It hands the
                // ReportDefinition-typed entries held by the schemes manager over to the reports
                // manager.
                ReportingRecentDocumentManager.ViewerSchemesInstance.MoveTypeToNewManager(ReportingRecentDocumentManager.ViewerReportsInstance, typeof(ReportDefinition));

                this._qatInitialized = true;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (mainFrame != null)
            {
                // Unloaded is raised by hand on the page content, so its handlers run before the
                // settings are saved and the window closes.
                var content = mainFrame.Content as FrameworkElement;
                if (content != null)
                {
                    var args = new RoutedEventArgs(UnloadedEvent);
                    content.RaiseEvent(args);
                }
                // Saving only happens when the frame exists.
                SaveRibbonWindowNonDependencyPropertyState();
            }
            
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // The flag is set after base.OnClosed, so HasClosed turns true only after the Closed
            // handlers have run.
            _hasClosed = true;
        }

        private void OnLoadCompleted(object sender, NavigationEventArgs e)
        {
            // The previous entry is dropped after each completed navigation, so the back stack
            // stays empty and back navigation is never available.
            if (mainFrame.CanGoBack)
            {
                mainFrame.RemoveBackEntry();
            }
        }

        private void OnFrameNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Refresh navigations are cancelled, so the current page is kept as it is.
            if (e.NavigationMode == NavigationMode.Refresh)
            {
                e.Cancel = true;
            }
        }

        private void SaveRibbonWindowNonDependencyPropertyState()
        {
            // Nothing is written unless the first activation loaded these values, which keeps
            // defaults from replacing stored settings.
            if (this._qatInitialized)
            {
                // save SCHEMES
                var viewerSchemesInstance = ReportingRecentDocumentManager.ViewerSchemesInstance;
                // Each list is cleaned before it is serialized into its settings property.
                viewerSchemesInstance.CleanUpDocumentsList();
                ReportViewerSettings.Instance.MostRecentlyUsedList = viewerSchemesInstance.Manager.Serialize();

                // save REPORTS
                var viewerReportsInstance = ReportingRecentDocumentManager.ViewerReportsInstance;
                viewerReportsInstance.CleanUpDocumentsList();
                ReportViewerSettings.Instance.MostRecentlyUsedReportsList = viewerReportsInstance.Manager.Serialize();

                ReportViewerSettings.Instance.QatCustomization = this._ribbon.SerializeQuickAccessToolBarItems();
                ReportViewerSettings.Instance.QatLocation = this._ribbon.QuickAccessToolBarLocation;
                // Save runs only after all five values have been assigned.
                ReportViewerSettings.Instance.Save();
            }
        }

        private void OnIsApplicationMenuOpenChanged(object sender, BooleanPropertyChangedRoutedEventArgs e)
        {
            var viewerBackstageInstance = this._viewerBackstage as IReportingBackstage;
            if (e.NewValue)
            {
                if (viewerBackstageInstance != null)
                {
                    // hasOpenFile is true when DocumentName is neither null nor empty.
                    bool hasOpenFile = !string.IsNullOrEmpty(DocumentName);
                    viewerBackstageInstance.BackstageOpening(hasOpenFile, this);
                }

                // The status bar is hidden whenever the menu opens, even when the backstage does
                // not implement IReportingBackstage.
                this._statusBar.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (viewerBackstageInstance != null)
                {
                    viewerBackstageInstance.BackstageClosing();
                }

                this._statusBar.Visibility = Visibility.Visible;
            }
        }

        private void OnSliderZoomRateChanged(object sender, DataTransferEventArgs e)
        {
            // The zoom rate command is held in the slider's Tag.
            ICommand zoomRateCommand = this.scaleSlider.Tag as ICommand;
            // 0f is passed both to CanExecute and Execute. Nothing happens if the Tag holds no
            // command or the command refuses.
            if (zoomRateCommand != null && zoomRateCommand.CanExecute(0f))
            {
                zoomRateCommand.Execute(0f);
            }
        }
    }
}
