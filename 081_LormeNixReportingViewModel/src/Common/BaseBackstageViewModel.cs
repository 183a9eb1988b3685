using System;
using System.Collections.Generic;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Foundation.UI.Dialogs;
using System.Data.SqlClient;
using ActiproSoftware.Windows.DocumentManagement;
using LormeNix.Configuration;
using System.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Reporting.BusinessEntities.Extensions;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Reporting.BusinessLogic;

namespace LormeNix.Reporting.ViewModel.Common
{
    public abstract class BaseBackstageViewModel: BaseViewModel
    {
        #region Fields
        private bool _isRunningInProcess;
        private string _versionText;
        private string _buildDateText;
        private Ribbon _mainRibbon;
        private string _exitButtonTextKeyRoot;
        private string _bannerResourceUrl;
        private string _aboutDialogTitleKey;
        /// <summary>
        /// Server and database values are filled once in the constructor and never refreshed, so
        /// they describe the connection as it was configured when the view model was created.
        /// </summary>
        private readonly string _serverName;
        private readonly string _databaseName;
        private readonly string _databaseVersion;
        private readonly string _databaseSize;
        private readonly string _sqlVersionInfo;
        private readonly string _sqlVersionProperty;
        private readonly string _sqlServerEdition;

        private static List<string> _fyiCopyright;
        #endregion

        #region Construtors
        /// <summary>
        /// Construction reads configuration and queries system information through
        /// SysInfoManagerBC, so a reachable, configured database is needed; nothing here catches a
        /// failure from those calls, so it escapes the constructor. The commands are assigned last,
        /// after all fields are set.
        /// </summary>
        public BaseBackstageViewModel(Ribbon ribbon, bool isRunningInProcess, string exitButtonTextKeyRoot, string aboutDialogTitleKey, string bannerResourceUrl)
        {
            // GetEntryAssembly returns null when the process was started from unmanaged code, so
            // the calling assembly is used instead; the build date comes from whichever assembly
            // is picked.
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                assembly = Assembly.GetCallingAssembly();
            }

            AssemblyFacade info = new AssemblyFacade(assembly);
            // The "d" format is the current culture's short date pattern, so the text differs
            // between locales.
            _buildDateText = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:d}", info.BuildDateTime);
            _mainRibbon = ribbon;
            // The version text comes from the suite-wide product information, not from the
            // assembly used for the build date.
            _versionText = LormeNixProductInformation.Instance.SuiteVersion.ToString();
            _isRunningInProcess = isRunningInProcess;
            _exitButtonTextKeyRoot = exitButtonTextKeyRoot;
            _aboutDialogTitleKey = aboutDialogTitleKey;
            _bannerResourceUrl = bannerResourceUrl;

            // Two-step INI lookup: the "Current" value in the "Configuration" section names
            // another section, and that section's "DBDefault" entry holds the connection string
            // that is parsed for server and catalog.
            var dbConnString = new SqlConnectionStringBuilder(ConfigLibrary.ReadLormenixINIConfigData(ConfigLibrary.ReadLormenixINIConfigData("Configuration", "Current"), "DBDefault"));
            _serverName     =  dbConnString.DataSource;
            _databaseName   = dbConnString.InitialCatalog;

            SysInfo sysInfo = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext);
            _databaseVersion = sysInfo.DBVersion.ToString();
            _databaseSize = sysInfo.DatabaseSize.ToString();
            // Version and product level are joined with a single space, so an empty product level
            // leaves a trailing space.
            _sqlVersionInfo = sysInfo.SQLVersion + " " + sysInfo.SQLProductLevel;
            _sqlVersionProperty = sysInfo.SQLVersionProp;
            _sqlServerEdition = sysInfo.SQLServerEdition;

            ContactUsCommand = new DelegateCommand(OnContactUs);
            HelpGettingStartedCommand = new DelegateCommand(OnHelpGettingStarted);
            CloseBackstageViewCommand = new DelegateCommand(OnCloseBackstageView);
            ShowAdditionVersionDataCommand = new DelegateCommand(OnShowAdditionVersionData);
            // Clear Recent Documents has a CanExecute check; the other commands are always
            // enabled.
            ClearRecentDocumentsCommand = new DelegateCommand(ClearRecentDocuments, CanClearRecentDocuments);
        }

        /// <summary>
        /// Runs once per type; the list always holds exactly two entries, which
        /// FyiCopyrightTextLine1 and FyiCopyrightTextLine2 read by index 0 and 1.
        /// </summary>
        static BaseBackstageViewModel()
        {
            _fyiCopyright = new List<string>();
            _fyiCopyright.Add(ReportingResourceHelper.GetResourceString("About_FyiCopyrightLine1"));
            _fyiCopyright.Add(ReportingResourceHelper.GetResourceString("About_FyiCopyrightLine2"));
        }
        #endregion
        #region Properties

        public bool IsLormeNixUser
        {
            get { return SecurityContext.Instance.IsLormeNixUser; }
        }

        public bool IsRunningInProcess
        {
            get
            {
                return _isRunningInProcess;
            }
        }

        public string VersionText
        {
            get
            {
                return _versionText;
            }
        }

        public string BuildDateText
        {
            get
            {
                return _buildDateText;
            }
        }

        public string CopyrightText
        {
            get
            {
                return LormeNix.Foundation.UI.Copyright.GetCopyrightStatement(ReportingResourceHelper.YearOfFirstPublication, ReportingResourceHelper.YearOfLastRevision);
            }
        }

        public string FyiCopyrightTextLine1
        {
            get
            {
                return _fyiCopyright[0];
            }
        }

        public string FyiCopyrightTextLine2
        {
            get
            {
                return _fyiCopyright[1];
            }
        }

        public string LegalDisclaimerText
        {
            get
            {
                return Infrastructure.Resources.Resource.LormeNix_SplashScreenLegalClause;
            }
        }

        public abstract string InfoDocumentTitle { get; }

        public abstract string InfoDocumentDescription { get; }

        public abstract string InfoItemType { get; }

        public virtual string InfoLastModified
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("Backstage_Not_Available");
            }
        }

        public virtual string InfoCreated
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("Backstage_Not_Available");
            }
        }

        /// <summary>
        /// The resource key is the key root plus a suffix chosen by IsRunningInProcess; for example
        /// the root "ViewerMainWindow" gives "ViewerMainWindow_CloseCommandLabel" in process and
        /// "ViewerMainWindow_ExitCommandLabel" otherwise.
        /// </summary>
        public string ExitButtonText
        {
            get
            {
                if (IsRunningInProcess)
                {
                    return ReportingResourceHelper.GetResourceString(_exitButtonTextKeyRoot + "_CloseCommandLabel");
                }
                else
                {
                    return ReportingResourceHelper.GetResourceString(_exitButtonTextKeyRoot + "_ExitCommandLabel");
                }
            }
        }

        /// <summary>
        /// Uses the same key root and in-process rule as ExitButtonText, with ScreenTip suffixes
        /// instead of Label suffixes.
        /// </summary>
        public string ExitButtonScreenTip
        {
            get
            {
                if (IsRunningInProcess)
                {
                    return ReportingResourceHelper.GetResourceString(_exitButtonTextKeyRoot + "_CloseCommandScreenTip");
                }
                else
                {
                    return ReportingResourceHelper.GetResourceString(_exitButtonTextKeyRoot + "_ExitCommandScreenTip");
                }
            }
        }
        public string ServerName
        {
            get { return _serverName; }
        }
        public string DatabaseName
        {
            get { return _databaseName; }
        }
        public string DatabaseVersion
        {
            get { return _databaseVersion; }
        }
        public string DatabaseSize
        {
            get { return _databaseSize; }
        }
        public string SQLVersionInfo
        {
            get { return _sqlVersionInfo; }
        }
        public string SQLServerEdition
        {
            get { return _sqlServerEdition; }
        }
        public string SQLVersionProperty
        {
            get { return _sqlVersionProperty; }
        }

        #endregion

        #region Commands
        public ICommand CloseBackstageViewCommand
        {
            get; private set;
        }

        public ICommand ShowAdditionVersionDataCommand
        {
            get; private set;
        }

        public ICommand ContactUsCommand
        {
            get; private set;
        }

        public ICommand HelpGettingStartedCommand
        {
            get; private set;
        }

        public ICommand ClearRecentDocumentsCommand
        {
            get; private set;
        }

        protected abstract void OnHelpGettingStarted(object parameter);

        /// <summary>
        /// Closing the backstage only clears the ribbon's application menu flag; the ribbon passed
        /// to the constructor must be the one hosting this backstage.
        /// </summary>
        private void OnCloseBackstageView(object parameter)
        {
            _mainRibbon.IsApplicationMenuOpen = false;
        }

        private void OnShowAdditionVersionData(object parameter)
        {
            System.Windows.Window parentWindow = WindowHelper.GetActiveWindow();
            AboutDialogViewModel viewModel = new AboutDialogViewModel
                                                {
                                                    AppName=ReportingResourceHelper.GetResourceString(_aboutDialogTitleKey),
                                                    ProductLogo = DrawingImageFromResource(_bannerResourceUrl),
                                                    YearOfFirstPublication = ReportingResourceHelper.YearOfFirstPublication,
                                                    YearOfLastRevision = ReportingResourceHelper.YearOfLastRevision,
                                                    ThirdPartyCopyrights = _fyiCopyright,
                                                    Version=LormeNixProductInformation.Instance.SuiteVersion.ToString()
                                                };
            AboutDialog aboutDialog = new AboutDialog(viewModel)
                                        {
                                            Owner = parentWindow
                                        };

            // The help topic is null when the exit key root matches none of the three known
            // windows.
            HelpProvider.SetHelpTopic(aboutDialog, GetAboutHelpTopic());
            aboutDialog.ShowDialog();
        }

        /// <summary>
        /// Maps the exit key root to an about-window help page; only "ViewerMainWindow",
        /// "DesignerMainWindow" and "ComposerMainWindow" are recognised, and any other root yields
        /// null.
        /// </summary>
        private string GetAboutHelpTopic()
        {
            if (_exitButtonTextKeyRoot == "ViewerMainWindow")
            {
                return "Viewer\\MainWindow\\RibbonTabs\\File\\AboutReportsViewerWindow.htm";
            }
            else if (_exitButtonTextKeyRoot == "DesignerMainWindow")
            {
                return "Designer\\MainWindow\\RibbonTabs\\File\\AboutReportsDesignerWindow.htm";
            }
            else if (_exitButtonTextKeyRoot == "ComposerMainWindow")
            {
                return "Composer\\MainWindow\\RibbonTabs\\File\\AboutReportsComposerWindow.htm";
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Any failure, such as a malformed URI, a missing resource or an unreadable image, is
        /// swallowed and returns null, so the about dialog opens without a logo instead of
        /// throwing.
        /// </summary>
        private static System.Drawing.Image DrawingImageFromResource(string resourceUrl)
        {
            try
            {
                return System.Drawing.Image.FromStream(System.Windows.Application.GetResourceStream(new Uri(resourceUrl)).Stream);
            }
            catch { return null; }
        }

        /// <summary>
        /// Virtual so derived backstages can replace the support dialog; the base version opens it
        /// modally, owned by the active window, with a fixed help topic.
        /// </summary>
        protected virtual void OnContactUs(object parameter)
        {
            TechnicalSupportDialog technicalDialog = new TechnicalSupportDialog(new TechnicalSupportDialogViewModel());
            technicalDialog.Owner = WindowHelper.GetActiveWindow();
            HelpProvider.SetHelpTopic(technicalDialog, "Shared\\Backstage\\TechnicalSupportWindow.htm");
            technicalDialog.ShowDialog();            
        }

        /// <summary>
        /// The command parameter must be the RecentDocumentManager itself; the command is enabled
        /// only when it holds at least one document.
        /// </summary>
        private bool CanClearRecentDocuments(object parameter)
        {
            RecentDocumentManager recentDocManager = parameter as RecentDocumentManager;
            return (recentDocManager != null && recentDocManager.Documents.Count > 0);
        }

        /// <summary>
        /// Removes only unpinned documents; if every document is pinned, the whole list is cleared,
        /// pinned ones included. With three documents and one pinned, two are removed and the
        /// pinned one stays; if all three are pinned, all three go.
        /// </summary>
        private void ClearRecentDocuments(object parameter)
        {
            RecentDocumentManager recentDocManager = parameter as RecentDocumentManager;

            bool allRecentDocumentsPinned = true;

            if (recentDocManager != null)
            {
                // The removals and the possible Clear are bracketed in a single
                // BeginUpdate/EndUpdate pair on the documents list.
                recentDocManager.Documents.BeginUpdate();

                // ToArray takes a snapshot so removing entries does not alter the collection being
                // enumerated.
                foreach (IDocumentReference docRef in recentDocManager.Documents.ToArray())
                {
                    if (docRef.IsPinnedRecentDocument == false)
                    {
                        allRecentDocumentsPinned = false;
                        recentDocManager.Documents.Remove(docRef);
                    }
                }

                if (allRecentDocumentsPinned)
                { recentDocManager.Documents.Clear(); }

                recentDocManager.Documents.EndUpdate();
            }
        }
        #endregion
    }
}
