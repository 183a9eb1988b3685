using System;
using System.Windows.Input;
using LormeNix.Reporting.ViewModel.Composer;
using DelegateCommand = LormeNix.Reporting.Controls.DelegateCommand;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The view model to support configuration during designer design.
    /// </summary>
    public class ConfigureDesignPageUCViewModel : BaseViewModel
    {
        private readonly bool _isMetricDefaultUnit;
        private readonly bool _canManageSchemes;
        private readonly DesignerMainViewModel _designerMainViewModel;
        private readonly ComposerMainViewModel _composerMainViewModel;

        /// <summary>
        /// Occurs when users are editing export settings.
        /// </summary>
        public event EventHandler ExportSettingsChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigureDesignPageUCViewModel"/>class with designer overload.
        /// </summary>
        /// <param name="designerMainViewModel">The parent view model to host localisation menu command.</param>
        public ConfigureDesignPageUCViewModel(DesignerMainViewModel designerMainViewModel)
            : this()
        {
            this._designerMainViewModel = designerMainViewModel;
            // Metric is chosen only when the ruler unit is exactly "Centimeters"; any other value,
            // including a differently cased one, counts as non-metric.
            this._isMetricDefaultUnit = Helper.ReportDesignerSettings.Instance.MeasurementUnitOfRuler == "Centimeters";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigureDesignPageUCViewModel"/>class with composer overload.
        /// </summary>
        /// <param name="composerMainViewModel">The parent view model to host localisation menu command.</param>
        public ConfigureDesignPageUCViewModel(ComposerMainViewModel composerMainViewModel)
            : this()
        {
            this._composerMainViewModel = composerMainViewModel;
            // The composer reads its own settings, so designer and composer can differ in default
            // unit.
            this._isMetricDefaultUnit = Helper.ReportComposerSettings.Instance.MeasurementUnitOfRuler == "Centimeters";
        }

        /// <summary>
        /// Shared by both public constructors so the permission check and command setup happen once
        /// whichever host is used.
        /// </summary>
        private ConfigureDesignPageUCViewModel()
        {
            // Read once here; later permission changes are not seen by this instance.
            this._canManageSchemes = BusinessManagers.SecurityLogic.ReportingSecurityManager.CanCurrentUserExecute(BusinessEntities.SecurityLogic.ReportingPermission.CustomOutput);
            this.ConfigureCommand = new DelegateCommand(this.ProcessConfigurationOption);
        }

        /// <summary>
        /// Gets the parent view model to host localisation menu command.
        /// </summary>
        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return this._designerMainViewModel;
            }
        }

        /// <summary>
        /// Gets the parent view model to host localisation menu command.
        /// </summary>
        public ComposerMainViewModel ComposerMainViewModel
        {
            get
            {
                return this._composerMainViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating if we are in Composer Mode or Designer mode
        /// </summary>
        public Boolean InComposerMode
        {
            get
            {
                // Only one of the two parent view models is set, so a non-null composer means
                // composer mode.
                return !(this._composerMainViewModel == null);
            }
        }

        /// <summary>
        /// Gets a value indicating whether current measurement settings is Metric default.
        /// </summary>
        public Boolean IsMetricDefaultUnit
        {
            get
            {
                return this._isMetricDefaultUnit;
            }
        }

        /// <summary>
        /// Gets a value indicating whether scheme management is allowed for current user.
        /// </summary>
        public Boolean CanManageSchemes
        {
            get
            {
                return this._canManageSchemes;
            }
        }

        /// <summary>
        /// Gets the command that displays the specified configuration window.
        /// </summary>
        public ICommand ConfigureCommand { get; private set; }

        /// <summary>
        /// Invokes only if there is a chance of changes for export settings.
        /// </summary>
        private void PossibleExportSettingsChange()
        {
            // The handler is copied to a local so a subscriber removed on another thread cannot
            // leave a null between the check and the call.
            EventHandler handler = this.ExportSettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Processes configuration based on the specified type.
        /// </summary>
        private void ProcessConfigurationOption(Object parameter)
        {
            String optionType = parameter as String;
            // A non-string parameter is ignored and an unmatched string falls through the switch
            // silently.
            if (optionType != null)
            {
                switch (optionType)
                {
                    case "SharedParameters":
                        // These three cases pass the designer parent, which is null in composer
                        // mode.
                        DesignerOptionsHelper.ConfigureSharedParameters(this.DesignerMainViewModel);
                        break;
                    case "SharedSettings":
                        DesignerOptionsHelper.ConfigureSharedSettings(this.DesignerMainViewModel);
                        break;
                    case "SharedStyles":
                        DesignerOptionsHelper.ConfigureSharedStyles(this.DesignerMainViewModel);
                        break;
                    case "ReportBlockCategories":
                        DesignerOptionsHelper.ConfigureReportBlockCategories();
                        break;
                    case "ReportCategories":
                        DesignerOptionsHelper.ConfigureReportCategories();
                        break;
                    case "SharedImages":
                        DesignerOptionsHelper.ManageSharedImages();
                        break;
                    case "ManageItemVisibility":
                        DesignerOptionsHelper.ConfigureItemVisibility();
                        break;
                    case "ManageItemTranslations":
                        DesignerOptionsHelper.ConfigureItemTranslations();
                        break;
                    case "LogicalPrinters":
                        DesignerOptionsHelper.ManageLogicalPrinters();
                        break;
                    case "MapPrinters":
                        DesignerOptionsHelper.MapLogicalPrinters();
                        break;
                    case "LogicalPrograms":
                        DesignerOptionsHelper.ManageLogicalPrograms();
                        break;
                    case "MapPrograms":
                        DesignerOptionsHelper.MapLogicalPrograms();
                        break;
                    case "ServerSetup":
                        DesignerOptionsHelper.ConfigureSystemSettings();
                        break;
                    case "SchemeCategories":
                        DesignerOptionsHelper.ConfigureSchemeCategories();
                        break;
                    case "ManageSchemes":
                        // The flag tells the helper whether the call comes from the composer.
                        DesignerOptionsHelper.ConfigureSchemes(this.ComposerMainViewModel != null);
                        // Raised whenever the scheme dialog was opened, not only when something
                        // changed, so listeners must tolerate spurious notifications.
                        this.PossibleExportSettingsChange();
                        break;
                    case "TaskGalleries":
                        DesignerOptionsHelper.ConfigureTaskGalleries();
                        break;
                    case "Tasks":
                        DesignerOptionsHelper.ConfigureTasks();
                        break;
                    case "StandardPageSizes":
                        // After the page size dialog the host that owns this view model refreshes
                        // its page size; exactly one of the two parents is non-null.
                        DesignerOptionsHelper.ConfigurePageSizes(this.IsMetricDefaultUnit);
                        if (this.InComposerMode)
                        {
                            this.ComposerMainViewModel.UpdatePageSize();
                        }
                        else
                        {
                            this.DesignerMainViewModel.UpdatePageSize();
                        }
                        break;
                }
            }
        }
    }
}
