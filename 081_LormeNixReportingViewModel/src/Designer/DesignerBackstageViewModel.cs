/*
 * Backs the report designer's backstage menu. It shows document details read from the main
 * designer view model's current DesignReport, and hands out command objects for file, translation,
 * compare, publish and import actions. Most file-menu commands wrap command classes nested in
 * DesignerMainViewModel and are created on first use, while the compare, publish, import and
 * configure commands are DelegateCommands built in the constructor around the private methods
 * below. Publishing a report first selects it in a modal picker, then builds a publish context,
 * validates it, produces report and schema XML and writes the package to a file or to Azure. The
 * file and Azure target configurations are loaded from ReportDesignerSettings at construction and
 * written back whenever a configure dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Output;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.AzureConnector;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.Services.DeliveryService;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Common;
using LormeNix.Foundation.Utilities;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ViewModel.Designer.ReportController;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DatabaseManagerEntities.Tables;
using LormeNix.Reporting.BusinessEntities.EnumerationValue;
using LormeNix.Reporting.BusinessEntities.Query;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions.Parameters;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions.Query;
using LormeNix.Reporting.ComposerModel.Parameters;
using LormeNix.Reporting.ComposerModel.Query;
using LormeNix.Reporting.Cuppa.Common.ReportFile;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout.Fields;
using LormeNix.Reporting.Helper.UIHelper;
using LormeNix.Reporting.Resources;
using System.Windows.Controls.Ribbon;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.FrameImageHelper;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using LormeNix.Foundation.Core;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Coupling.Output.PageProcessing;
using LormeNix.Reporting.ReportEngine.Interchange;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.ReportEngine.ReportFactory;
using LormeNix.Reporting.Coupling.Preview;
using LormeNix.Infrastructure.Core;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions.Images;
using LormeNix.Reporting.ReportEngine.Infrastructure;
using LormeNix.Reporting.FrameImageHelper.Enumeration;
using LormeNix.Infrastructure.LogonComponent.Service;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.BusinessEntities.ReportDataSources.Query;
using LormeNix.Reporting.BusinessLogic.Preview;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Helper;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Layout.Shapes;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.Resources.Parameters;
using LormeNix.Reporting.View.SecurityUsersGroups;
using LormeNix.Reporting.View.Translation;
using LormeNix.Reporting.ViewModel.Designer.Translation;
using LormeNix.Reporting.ReportEngine.Composer;
using LormeNix.Reporting.TextOutputDataProvider;
using LormeNix.Reporting.Utilities.IIF.Velocity;
using LormeNix.Reporting.BusinessManagers.Decking;
using FontFamily = System.Windows.Media.FontFamily;
using Settings = LormeNix.Reporting.Helper.Settings;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Suppresses the class-coupling maintainability warning for this view model, which references
    /// many designer, engine and service types.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Designer ViewModel, planned for refactoring when v2.0 is done.")]
    public class DesignerBackstageViewModel : BaseBackstageViewModel
    {
        /// <summary>
        /// Main designer view model passed to the constructor; every info property reads the open
        /// report through it and every lazily built file-menu command is bound to it.
        /// </summary>
        private DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// Backing field for ReportingRecentDocument; its setter raises a change notification only
        /// when a different reference is assigned.
        /// </summary>
        private ReportingRecentDocument _reportingRecentDocument;

        /// <summary>
        /// Current publish-to-file target; loaded from settings in the constructor, replaced by
        /// ConfigureFileTarget and handed to PackageWriter and to the file import helper.
        /// </summary>
        private FileTargetConfiguration _fileTargetConfiguration;
        /// <summary>
        /// Current Azure target; its IsValid flag, together with AzurePublishingAvailable, decides
        /// whether the Azure publish and import commands can run.
        /// </summary>
        private AzureTargetConfiguration _azureTargetConfiguration;
        /// <summary>
        /// Result of the Azure helper availability check made once in the constructor; nothing
        /// shown here sets it again afterwards.
        /// </summary>
        private bool _azurePublishingAvailable;

        /// <summary>
        /// Backing fields for commands built on first read of their property and then reused, so
        /// every binding to a command gets the same instance.
        /// </summary>
        private ICommand _reportDesignerOptionsCommand;
        private ICommand _exitApplicationCommand;
        private ICommand _newReportCommand;
        private ICommand _openCommand;
        private ICommand _saveReportCommand;
        private ICommand _saveAsReportCommand;
        private ICommand _importTranslationsCommand;
        private ICommand _exportTranslationsCommand;
        private ICommand _importReportCommand;
        private ICommand _exportReportCommand;
        private ICommand _closeDocumentCommand;
        private ICommand _openRecentDocumentCommand;
        private ICommand _newBlockCommand;
        private ICommand _exportBlockCommand;
        private ICommand _importBlockCommand;
        private ICommand _editTranslationsCommand;

        #region Properties

        /// <summary>
        /// Read-only access to the main view model given to the constructor.
        /// </summary>
        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return _designerMainViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the reporting recent document.
        /// </summary>
        /// <value>The reporting recent document.</value>
        public ReportingRecentDocument ReportingRecentDocument
        {
            get { return _reportingRecentDocument; }
            set
            {
                // Reference comparison: assigning the object that is already held raises no
                // notification.
                if (_reportingRecentDocument != value)
                {
                    _reportingRecentDocument = value;
                    OnNonEntityPropertyChanged("ReportingRecentDocument");
                }
            }
        }
        #endregion "Properties"

        #region DocumentInfo
        /// <summary>
        /// Formats the resource title with the open report's name, or with an empty string when no
        /// DesignReport is loaded.
        /// </summary>
        public override string InfoDocumentTitle
        {
            get
            {
                string docName = this.DesignerMainViewModel.DesignReport != null ? this.DesignerMainViewModel.DesignReport.Name : string.Empty;
                // Each read of the title raises notifications for CanUserEditItem and
                // IsLocalizable; neither has a setter, so bindings to them are re-evaluated only
                // when something such as this getter announces a change.
                OnNonEntityPropertyChanged("CanUserEditItem");
                OnNonEntityPropertyChanged("IsLocalizable");
                return string.Format(CultureInfo.CurrentUICulture, ReportingResourceHelper.GetResourceString("BackstageInfoTabTitleFormat"), docName);
            }
        }

        /// <summary>
        /// Returns the open report's description, or an empty string while no report is loaded.
        /// </summary>
        public override string InfoDocumentDescription
        {
            get
            {
                if (this.DesignerMainViewModel.DesignReport != null)
                {
                    return this.DesignerMainViewModel.DesignReport.Description;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Picks the block label or the report label from IsCurrentItemReportBlock alone; it does
        /// not look at DesignReport.
        /// </summary>
        public override string InfoItemType
        {
            get
            {
                if (this.DesignerMainViewModel.IsCurrentItemReportBlock)
                {
                    return ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Block");
                }
                else
                {
                    return ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Report");
                }
            }
        }

        /// <summary>
        /// True when the current item is user-defined or the user is a LormeNix user. If the
        /// relevant report block or definition is null, isUserDefined stays true and editing is
        /// allowed.
        /// </summary>
        public bool CanUserEditItem
        {
            get
            {
                // Example: a report definition with IsUserDefined false gives false for an
                // ordinary user and true for a user with the security-context flag; a block or
                // definition that is null leaves the default true.
                bool isUserDefined = true;
                if (this.DesignerMainViewModel.IsCurrentItemReportBlock)
                {
                    if (this.DesignerMainViewModel.CurrentReportBlock != null)
                        isUserDefined = this.DesignerMainViewModel.CurrentReportBlock.IsUserDefined;
                }
                else
                {
                    if (this.DesignerMainViewModel.CurrentReportDefinition != null)
                        isUserDefined = this.DesignerMainViewModel.CurrentReportDefinition.IsUserDefined;
                }

                return isUserDefined || SecurityContext.Instance.IsLormeNixUser;
            }
        }

        public bool IsLocalizable
        {
            get
            {
                // False while no report is loaded; otherwise mirrors the report's HasLocalization
                // flag.
                return this.DesignerMainViewModel.DesignReport != null ? this.DesignerMainViewModel.DesignReport.HasLocalization : false;
            }
        }

        public string InfoUnitsAware
        {
            get
            {
                // With no report the result is an empty string rather than the "No" text, so an
                // empty document shows nothing for this field.
                if (this.DesignerMainViewModel.DesignReport != null)
                {
                    if (this.DesignerMainViewModel.DesignReport.HasUnits)
                    {
                        return ReportingResourceHelper.GetResourceString("Backstage_UnitsAware_Yes");
                    }
                    else
                    {
                        return ReportingResourceHelper.GetResourceString("Backstage_UnitsAware_No");
                    }
                }
                return string.Empty;
            }
        }

        public string InfoCategories
        {
            get
            {
                // Joins the names of either the block categories or the report categories, chosen
                // by the current item type, one name per line.
                System.Text.StringBuilder cats = new System.Text.StringBuilder();
                
                if (this.DesignerMainViewModel.DesignReport != null)
                {
                    if (this.DesignerMainViewModel.IsCurrentItemReportBlock)
                    {
                        foreach (LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportBlockCategory category in this.DesignerMainViewModel.DesignReport.BlockCategories)
                        {
                            // A line break is added only before the second and later names, so
                            // there is no trailing newline; for example "Sales" and "Stock" give
                            // "Sales", a newline, then "Stock".
                            if (cats.Length > 0)
                            {
                                cats.AppendLine();
                            }
                            cats.Append(category.Name);
                        }
                    }
                    else
                    {
                        foreach (LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinitionCategory category in this.DesignerMainViewModel.DesignReport.ReportCategories)
                        {
                            if (cats.Length > 0)
                            {
                                    cats.AppendLine();
                                }
                            cats.Append(category.Name);
                        }
                    }

                    // A report whose chosen category list is empty shows the no-categories text;
                    // with no report at all the builder stays empty and an empty string is
                    // returned.
                    if (cats.Length <= 0)
                    {
                        cats.Append(ReportingResourceHelper.GetResourceString("Backstage_No_Categories"));
                    }
                }
                return cats.ToString();
            }
        }

        /// <summary>
        /// Returns the open report's author, or an empty string while no report is loaded.
        /// </summary>
        public string InfoAuthor
        {
            get
            {
                if (this.DesignerMainViewModel.DesignReport != null)
                {
                    return this.DesignerMainViewModel.DesignReport.Author;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Always returns the not-available resource text; nothing is read from the report.
        /// </summary>
        public string InfoLastModifiedBy
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("Backstage_Not_Available");
            }
        }

        /// <summary>
        /// The setter goes through UpdateProperty so bindings see replacements; ConfigureFileTarget
        /// assigns here before persisting the new XML.
        /// </summary>
        public FileTargetConfiguration FileTargetConfiguration
        {
            get { return _fileTargetConfiguration; }
            set { UpdateProperty("FileTargetConfiguration", ref _fileTargetConfiguration, value); }
        }

        /// <summary>
        /// Azure counterpart of FileTargetConfiguration, assigned in the constructor and by
        /// ConfigureAzureTarget.
        /// </summary>
        public AzureTargetConfiguration AzureTargetConfiguration
        {
            get { return _azureTargetConfiguration; }
            set { UpdateProperty("AzureTargetConfiguration", ref _azureTargetConfiguration, value); }
        }

        /// <summary>
        /// Set once in the constructor from the availability check; bindings are notified through
        /// UpdateProperty.
        /// </summary>
        public bool AzurePublishingAvailable
        {
            get { return _azurePublishingAvailable; }
            set { UpdateProperty("AzurePublishingAvailable", ref _azurePublishingAvailable, value); }
        }

        #endregion "DocumentInfo"

        #region File Menu
        /// <summary>
        /// Built on first read as a nested DesignerMainViewModel command bound to the main view
        /// model; the other file-menu commands below follow the same pattern, each with its own
        /// command class.
        /// </summary>
        public ICommand ReportDesignerOptionsCommand
        {
            get
            {
                if (_reportDesignerOptionsCommand == null)
                {
                    _reportDesignerOptionsCommand = new DesignerMainViewModel.ReportDesignerOptionsCmd(this.DesignerMainViewModel);
                }

                return _reportDesignerOptionsCommand;
            }
        }
        public ICommand ExitApplicationCommand
        {
            get
            {
                if (_exitApplicationCommand == null)
                {
                    _exitApplicationCommand = new DesignerMainViewModel.ExitApplicationCmd(this.DesignerMainViewModel);
                }

                return _exitApplicationCommand;
            }
        }

        public ICommand NewReportCommand
        {
            get
            {
                if (_newReportCommand == null)
                {
                    _newReportCommand = new DesignerMainViewModel.NewReportCmd(this.DesignerMainViewModel);
                }

                return _newReportCommand;
            }
        }

        public ICommand OpenCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    _openCommand = new DesignerMainViewModel.OpenReportItemCmd(this.DesignerMainViewModel);
                }

                return _openCommand;
            }
        }

        public ICommand SaveReportCommand
        {
            get
            {
                if (_saveReportCommand == null)
                {
                    _saveReportCommand = new DesignerMainViewModel.SaveReportCmd(this.DesignerMainViewModel);
                }

                return _saveReportCommand;
            }
        }

        public ICommand SaveAsReportCommand
        {
            get
            {
                if (_saveAsReportCommand == null)
                {
                    _saveAsReportCommand = new DesignerMainViewModel.SaveAsReportCmd(this.DesignerMainViewModel);
                }

                return _saveAsReportCommand;
            }
        }

        public ICommand ImportTranslationsCommand
        {
            get
            {
                if (_importTranslationsCommand == null)
                {
                    _importTranslationsCommand = new DesignerMainViewModel.ImportTranslationCmd(this.DesignerMainViewModel);
                }

                return _importTranslationsCommand;
            }
        }

        public ICommand ExportTranslationsCommand
        {
            get
            {
                if (_exportTranslationsCommand == null)
                {
                    _exportTranslationsCommand = new DesignerMainViewModel.ExportTranslationCmd(this.DesignerMainViewModel);
                }

                return _exportTranslationsCommand;
            }
        }

        public ICommand ImportReportCommand
        {
            get
            {
                if (_importReportCommand == null)
                {
                    _importReportCommand = new DesignerMainViewModel.ImportReportCmd(this.DesignerMainViewModel);
                }

                return _importReportCommand;
            }
        }

        public ICommand ExportReportCommand
        {
            get
            {
                if (_exportReportCommand == null)
                {
                    _exportReportCommand = new DesignerMainViewModel.ExportReportCmd(this.DesignerMainViewModel);
                }

                return _exportReportCommand;
            }
        }

        public ICommand CloseDocumentCommand
        {
            get
            {
                if (_closeDocumentCommand == null)
                {
                    _closeDocumentCommand = new DesignerMainViewModel.CloseDocumentCmd(this.DesignerMainViewModel);
                }

                return _closeDocumentCommand;
            }
        }

        public ICommand OpenRecentDocumentCommand
        {
            get
            {
                if (_openRecentDocumentCommand == null)
                {
                    _openRecentDocumentCommand = new DesignerMainViewModel.OpenRecentDocumentCmd(this.DesignerMainViewModel);
                }

                return _openRecentDocumentCommand;
            }
        }

        public ICommand NewBlockCommand
        {
            get
            {
                if (_newBlockCommand == null)
                {
                    _newBlockCommand = new DesignerMainViewModel.NewBlockCmd(this.DesignerMainViewModel);
                }

                return _newBlockCommand;
            }
        }

        public ICommand ImportBlockCommand
        {
            get
            {
                if (_importBlockCommand == null)
                {
                    _importBlockCommand = new DesignerMainViewModel.ImportBlockCmd(this.DesignerMainViewModel);
                }

                return _importBlockCommand;
            }
        }

        public ICommand ExportBlockCommand
        {
            get
            {
                if (_exportBlockCommand == null)
                {
                    _exportBlockCommand = new DesignerMainViewModel.ExportBlockCmd(this.DesignerMainViewModel);
                }

                return _exportBlockCommand;
            }
        }

        /// <summary>
        /// Assigned in the constructor; runs OnExportDatabase and ignores its parameter.
        /// </summary>
        public ICommand ExportDatabaseCommand { get; private set; }
        #endregion File Menu

        #region Translation Menu
        /// <summary>
        /// Lazily created editor command bound to the main view model, in the same way as the
        /// file-menu commands.
        /// </summary>
        public ICommand EditTranslationsCommand
        {
            get
            {
                if (_editTranslationsCommand == null)
                {
                    _editTranslationsCommand = new DesignerMainViewModel.ReportTranslationEditorCmd(this.DesignerMainViewModel);
                }

                return _editTranslationsCommand;
            }
        }
        #endregion

        #region Tools Menu
        /// <summary>
        /// Both compare commands use CanCompareReports, so they are disabled while no DesignReport
        /// is open.
        /// </summary>
        public ICommand CompareCommand { get; private set; }
        public ICommand CompareToSelfCommand { get; private set; }
        #endregion

        /// <summary>
        /// Assigned in the constructor as DelegateCommands, each publish and import command paired
        /// with the Can method of matching name; the two configure commands are created without a
        /// can-execute method.
        /// </summary>
        public ICommand PublishReportToAzureCommand { get; private set; }
        public ICommand PublishSchemeToAzureCommand { get; private set; }
        public ICommand PublishReportToFileCommand { get; private set; }
        public ICommand PublishSchemeToFileCommand { get; private set; }
        public ICommand ImportReportFromAzureCommand { get; private set; }
        public ICommand ImportSchemeFromAzureCommand { get; private set; }
        public ICommand ImportReportFromFileCommand { get; private set; }
        public ICommand ImportSchemeFromFileCommand { get; private set; }
        public ICommand ConfigureFileTargetCommand { get; private set; }
        public ICommand ConfigureAzureTargetCommand { get; private set; }

        /// <summary>
        /// Passes the main ribbon, the in-process flag from WindowManager, the window name, the
        /// about-page heading resource key and the logo image resource to the base backstage view
        /// model.
        /// </summary>
        public DesignerBackstageViewModel(DesignerMainViewModel designerMainViewModel)
            : base(
            designerMainViewModel.MainRibbon,
            WindowManager.Instance.IsRunningInProcess,
            "DesignerMainWindow",
            "OptionsWindow_Designer_AboutPageHeading",
            @"pack://application:,,,/LormeNix.Reporting.View;component/Images/logo_AboutReportsDesigner_545x87.png")
        {
            // Stored first, because the command objects and info properties created afterwards all
            // read the open report through this field.
            _designerMainViewModel = designerMainViewModel;

            // The availability check runs before the commands exist, so their Can methods see the
            // final value from the start.
            AzurePublishingAvailable = AzureConnectorApi.CheckAzureHelperAvailability();

            if (AzurePublishingAvailable)
            {
                // The connector's resolve handler is added only when the helper is available; each
                // constructed instance adds its own subscription to the application domain's
                // AssemblyResolve event.
                AppDomain.CurrentDomain.AssemblyResolve += AzureConnectorApi.ResolveAssemblyEventHandler;
            }

            ExportDatabaseCommand = new DelegateCommand(OnExportDatabase);
            CompareCommand = new DelegateCommand(CompareReports, CanCompareReports);
            CompareToSelfCommand = new DelegateCommand(CompareToSelf, CanCompareReports);
            
            PublishReportToFileCommand = new DelegateCommand(PublishReportToFile, CanPublishReportToFile);
            PublishReportToAzureCommand = new DelegateCommand(PublishReportToAzure, CanPublishReportToAzure);
            
            PublishSchemeToFileCommand = new DelegateCommand(PublishSchemeToFile, CanPublishSchemeToFile);
            PublishSchemeToAzureCommand = new DelegateCommand(PublishSchemeToAzure, CanPublishSchemeToAzure);

            ImportReportFromFileCommand = new DelegateCommand(ImportReportFromFile, CanImportReportFromFile);
            ImportReportFromAzureCommand = new DelegateCommand(ImportReportFromAzure, CanImportReportFromAzure);
            
            ImportSchemeFromFileCommand = new DelegateCommand(ImportSchemeFromFile, CanImportSchemeFromFile);
            ImportSchemeFromAzureCommand = new DelegateCommand(ImportSchemeFromAzure, CanImportSchemeFromAzure);
            
            ConfigureFileTargetCommand = new DelegateCommand(ConfigureFileTarget);
            ConfigureAzureTargetCommand = new DelegateCommand(ConfigureAzureTarget);

            // Both targets are rebuilt from XML strings in ReportDesignerSettings, the same
            // strings the configure methods write back, so a confirmed target carries over to the
            // next construction.
            FileTargetConfiguration = FileTargetConfiguration.CreateFromXml(ReportDesignerSettings.Instance.PublishToFileTargetConfiguration);
            AzureTargetConfiguration = AzureTargetConfiguration.CreateFromXml(ReportDesignerSettings.Instance.PublishToAzureTargetConfiguration);
        }

        /// <summary>
        /// Records an opened block or definition in the matching recent-document list; a null
        /// entity or any other entity type builds an entry but adds it to neither list.
        /// </summary>
        public static void AddReportingRecentDocuments(BaseEntity report)
        {
            ReportBlock reportBlock = report as ReportBlock;
            ReportDefinition reportDefinition = report as ReportDefinition;
            ReportingRecentDocument reportRecentDocument = new ReportingRecentDocument();
            if (report != null)
            {
                // The entry keeps the entity's Id and its runtime type, so opening a ReportBlock
                // stores typeof(ReportBlock); IsPreview is false because this is a designer entry.
                reportRecentDocument.OpenedItemId = report.Id;
                reportRecentDocument.IsPreview = false;
                reportRecentDocument.ItemType = report.GetType();
            }
            if (reportBlock != null)
            {
                reportRecentDocument.OpenedItemName = reportBlock.Name;
                ReportingRecentDocumentManager.DesignerBlocksInstance.AddDocument(reportRecentDocument);
                // Returning here keeps a block from reaching the definition check below.
                return;
            }
            if (reportDefinition != null)
            {
                reportRecentDocument.OpenedItemName = reportDefinition.Name;
                // Definitions go to the reports list, while blocks went to the separate blocks
                // list above.
                ReportingRecentDocumentManager.DesignerReportsInstance.AddDocument(reportRecentDocument);
            }
        }

        protected override void OnHelpGettingStarted(object parameter)
        {
            // Opens the designer's getting-started help topic instead of a shared one.
            HelpProvider.ShowTopic(ReportingResourceHelper.DesignerGettingStartedHelpTopic);
        }

        private void OnExportDatabase(object parameter)
        {
            // Delegates entirely to the static export entry point; the command parameter is not
            // used.
            DatabaseExportViewModel.ShowReportingExport();
        }

        private bool CanCompareReports(object parameter)
        {
            // Guards both compare actions, which read DesignerMainViewModel.DesignReport without
            // checking it for null.
            return DesignerMainViewModel.DesignReport != null;
        }

        private void CompareReports(object parameter)
        {
            DesignReport designReport;

            // The picker is limited to the same kind as the open item, block or definition,
            // through IsReportBlock; cancelling leaves nothing opened.
            if (ReportComparisonViewModel.TryOpenReport(DesignerMainViewModel.DesignReport.IsReportBlock, out designReport))
            {
                ReportComparisonWindow viewPlotter = new ReportComparisonWindow();
                ReportComparisonViewModel viewModelPlotter = new ReportComparisonViewModel(viewPlotter, DesignerMainViewModel, designReport);
                // The DataContext is set before Show so the window binds to its view model when
                // first displayed.
                viewPlotter.DataContext = viewModelPlotter;
                // The comparison view model is kept in the main view model's
                // ReportComparisonViewModels collection.
                DesignerMainViewModel.ReportComparisonViewModels.Add(viewModelPlotter);
                // Show rather than ShowDialog, so the designer stays usable while the comparison
                // window is open.
                viewPlotter.Show();
            }
        }

        private void CompareToSelf(object parameter)
        {
            DesignReport designReport;

            // Unlike CompareReports, the second report comes from TryLoadReport on the currently
            // open DesignReport, not from a user choice; the window setup that follows is the
            // same.
            if (ReportComparisonViewModel.TryLoadReport(DesignerMainViewModel.DesignReport, out designReport))
            {
                ReportComparisonWindow viewPlotter = new ReportComparisonWindow();
                ReportComparisonViewModel viewModelPlotter = new ReportComparisonViewModel(viewPlotter, DesignerMainViewModel, designReport);
                viewPlotter.DataContext = viewModelPlotter;
                DesignerMainViewModel.ReportComparisonViewModels.Add(viewModelPlotter);
                viewPlotter.Show();
            }
        }

        private bool CanPublishReportToAzure(object parameter)
        {
            // Both must hold: the Azure helper was found at construction and the configured target
            // reports itself valid.
            return AzurePublishingAvailable && AzureTargetConfiguration.IsValid;
        }

        

        private void PublishReportToAzure(object parameter)
        {
            ReportDefinition report;

            // Cancelling the picker ends the action silently; publish failures are reported inside
            // TryPublishAzurePackage, so the confirmation with the report name appears only after
            // a successful upload.
            if (TrySelectReportToPublish(out report))
            {
                if (TryPublishAzurePackage(report))
                {
                    ConfirmationViewModel.Show(ConfirmationUsage.ConfirmAzureReportPackagePublish, report.Name);
                }
            }
        }

        private bool CanPublishSchemeToAzure(object parameter)
        {
            return false;
        }

        private void PublishSchemeToAzure(object parameter)
        {
            OutputScheme outputScheme;

            if (TrySelectSchemeToPublish(out outputScheme))
            {
                MessageBox.Show("Create Azure package for scheme " + outputScheme.Name);
            }
        }

        private bool CanPublishReportToFile(object parameter)
        {
            // Always true, so publishing to a file is always offered.
            return true;
        }

        private void PublishReportToFile(object parameter)
        {
            ReportDefinition report;

            // Same flow as the Azure publish, but the package is written by TryPublishFilePackage
            // to the configured file target.
            if (TrySelectReportToPublish(out report))
            {
                if (TryPublishFilePackage(report))
                {
                    ConfirmationViewModel.Show(ConfirmationUsage.ConfirmFileReportPackagePublish, report.Name);
                }
            }
        }

        private bool CanPublishSchemeToFile(object parameter)
        {
            return false;
        }

        private void PublishSchemeToFile(object parameter)
        {
            OutputScheme outputScheme;

            if (TrySelectSchemeToPublish(out outputScheme))
            {
                MessageBox.Show("Create File package for scheme " + outputScheme.Name);
            }
        }

        private bool CanImportReportFromAzure(object parameter)
        {
            // Uses the same test as CanPublishReportToAzure.
            return AzurePublishingAvailable && AzureTargetConfiguration.IsValid;
        }

        private void ImportReportFromAzure(object parameter)
        {
            string id;

            // ImportHelper runs the interactive import against the current Azure target and
            // reports the imported id, which the confirmation then shows.
            if (ImportHelper.InteractiveAzureReportPackageImport(_azureTargetConfiguration, out id))
            {
                ConfirmationViewModel.Show(ConfirmationUsage.ConfirmAzureReportPackageImport, id);
            }
        }

        private bool CanImportSchemeFromAzure(object parameter)
        {
            return false;
        }

        private void ImportSchemeFromAzure(object parameter)
        {
        }

        private bool CanImportReportFromFile(object parameter)
        {
            return true;
        }

        private void ImportReportFromFile(object parameter)
        {
            string id;

            // File counterpart of the Azure import, using the current file target.
            if (ImportHelper.InteractiveFileReportPackageImport(_fileTargetConfiguration, out id))
            {
                ConfirmationViewModel.Show(ConfirmationUsage.ConfirmFileReportPackageImport, id);
            }
        }

        private bool CanImportSchemeFromFile(object parameter)
        {
            return false;
        }

        private void ImportSchemeFromFile(object parameter) {
        }

        private void ConfigureFileTarget(object parameter)
        {
            // The dialog's view model starts from the current file target and builds its
            // replacement separately.
            ConfigurePublishToFileWindow dialog = new ConfigurePublishToFileWindow();
            ConfigurePublishToFileViewModel viewModel = new ConfigurePublishToFileViewModel(FileTargetConfiguration);
            dialog.DataContext = viewModel;

            bool? result = dialog.ShowDialog();

            // GetValueOrDefault(false) treats a null result, a window closed without a choice, the
            // same as Cancel, so only an explicit true takes the new target.
            if (result.GetValueOrDefault(false))
            {
                FileTargetConfiguration = viewModel.NewFileTargetConfiguration;
                // Saved after the property is assigned, so the XML written is the one of the newly
                // chosen target.
                ReportDesignerSettings.Instance.PublishToFileTargetConfiguration = FileTargetConfiguration.XmlDefinition;
            }
        }

        private void ConfigureAzureTarget(object parameter)
        {
            ConfigurePublishToAzureWindow dialog = new ConfigurePublishToAzureWindow();
            // Azure counterpart of ConfigureFileTarget: same modal dialog pattern and the same
            // rule of taking and persisting the result only when the dialog returns true.
            ConfigurePublishToAzureViewModel viewModel = new ConfigurePublishToAzureViewModel(AzureTargetConfiguration);
            dialog.DataContext = viewModel;

            bool? result = dialog.ShowDialog();

            if (result.GetValueOrDefault(false))
            {
                AzureTargetConfiguration = viewModel.NewAzureTargetConfiguration;
                // Persists the new Azure target's XML so the constructor can restore it next time.
                ReportDesignerSettings.Instance.PublishToAzureTargetConfiguration = AzureTargetConfiguration.XmlDefinition;
            }
        }

        private bool TrySelectReportToPublish(out ReportDefinition report)
        {
            // The window and its view model are both created for PersistFor.PublishReport, and the
            // view model's first argument is true.
            OpenDesignReportingItemWindow dialog = new OpenDesignReportingItemWindow(PersistFor.PublishReport);
            OpenDesignReportingItemViewModel viewModel = new OpenDesignReportingItemViewModel(true, PersistFor.PublishReport);
            dialog.DataContext = viewModel;
            bool? result = dialog.ShowDialog();

            if (result.GetValueOrDefault(false))
            {
                // On confirmation the report of the selected item is returned; on cancel or a null
                // dialog result the out value is null and the method returns false.
                report = viewModel.SelectedReportingItem.Report;
                return true;
            }

            report = null;
            return false;
        }

        private bool TrySelectSchemeToPublish(out OutputScheme outputScheme)
        {
            PublishOutputSchemeWindow dialog = new PublishOutputSchemeWindow();
            ConfigureOutputSchemesViewModel viewModel = new ConfigureOutputSchemesViewModel(true);
            dialog.DataContext = viewModel;
            // Publish mode is switched on after the DataContext is set and before the dialog
            // opens, so the dialog starts in that mode.
            viewModel.SetPublishMode();
            bool? result = dialog.ShowDialog();
            
            if (result.GetValueOrDefault(false))
            {
                // Returns the selected scheme on confirmation; otherwise the out value is null and
                // the result false.
                outputScheme = viewModel.SelectedScheme;
                return true;
            }

            outputScheme = null;
            return false;
        }

        private bool TryPublishFilePackage(ReportDefinition report)
        {
            // Order matters: the publish context is built and checked before the engine definition
            // is loaded, so a failed check costs no load and goes straight to the error message.
            ArchiveContext context = ReportDefinitionManagerBC.CreatePublishContext(report);
            string errorMessage;

            // The false argument marks the file path; TryPublishAzurePackage makes the same call
            // with true.
            if (ReportDefinitionManagerBC.CheckContextForPublishing( context, false, out errorMessage))
            {
                // The engine definition supplies RequiredParameters, and the settings built from
                // it supply WritePackageXml, both passed into the XML build below.
                ReportDefn reportDefinition = ReportEngineHelper.LoadReportDefinition(report);
                ReportDefinitionSettings settings = new ReportDefinitionSettings(reportDefinition, null, null);

                string xmlReport;
                string xmlSchema;

                // On success this yields two strings, the report XML and the schema XML, which
                // together form the package content; the false flag again marks the file path.
                if (ReportDefinitionManagerBC.TryCreatePublishXmlStrings(report, context, reportDefinition.RequiredParameters, settings.WritePackageXml, false, out xmlReport, out xmlSchema))
                {
                    // Only the write to the file target sits inside the try block, so exceptions
                    // from the earlier steps reach the caller.
                    try
                    {
                        PackageWriter.SaveReportPackageToFile(FileTargetConfiguration, report.Id, report.Name, xmlReport, xmlSchema);
                    }
                    catch (Exception exception)
                    {
                        // The message shows the full exception text, stack trace included,
                        // formatted with the report name.
                        MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportCannotBePublishedFormat"), report.Name, exception.ToString()), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }

                    // True is returned only after the package was saved without an exception;
                    // every other path shows an error box and returns false.
                    return true;
                }
                else
                {
                    MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportCannotBePublishedFormat"), report.Name, errorMessage), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportCannotBePublishedFormat"), report.Name, errorMessage), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Azure counterpart of TryPublishFilePackage, with the same checks and XML build but the
        /// true flag in both calls.
        /// </summary>
        private bool TryPublishAzurePackage(ReportDefinition report)
        {
            ArchiveContext context = ReportDefinitionManagerBC.CreatePublishContext(report);
            string errorMessage;

            if (ReportDefinitionManagerBC.CheckContextForPublishing(context, true, out errorMessage))
            {
                ReportDefn reportDefinition = ReportEngineHelper.LoadReportDefinition(report);
                ReportDefinitionSettings settings = new ReportDefinitionSettings(reportDefinition, null, null);

                string xmlReport;
                string xmlSchema;

                if (ReportDefinitionManagerBC.TryCreatePublishXmlStrings(report, context, reportDefinition.RequiredParameters, settings.WritePackageXml, true, out xmlReport, out xmlSchema))
                {
                    OperationResult result;

                    // The connector reports failure through its return value and an
                    // OperationResult instead of throwing; this method has no try block, so any
                    // exception it does throw reaches the caller.
                    if (!AzureConnectorApi.TrySaveReportPackageToAzure(AzureTargetConfiguration, report.Id, report.Name, xmlReport, xmlSchema, out result))
                    {
                        // The result's messages are joined one per line with Environment.NewLine,
                        // so two messages produce two lines in the error box.
                        MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportCannotBePublishedFormat"), report.Name, String.Join(Environment.NewLine, result.Messages)), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }

                    // True only when the connector reported success; the caller then shows the
                    // Azure publish confirmation.
                    return true;
                }
                else
                {
                    MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportCannotBePublishedFormat"), report.Name, errorMessage), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportCannotBePublishedFormat"), report.Name, errorMessage), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }
    }
}
