using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Common;
using System.Globalization;
using System.Text;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ViewModel.Designer;
namespace LormeNix.Reporting.ViewModel.Composer
{
    /// <summary>
    /// Backstage ViewModel used for Composer applications.
	/// </summary>
	public class ComposerBackstageViewModel : BaseBackstageViewModel
    {
	    #region Private members
	    private ICommand _newReportCommand;
	    private ICommand _openReportCommand;
	    private ICommand _saveReportCommand;
	    private ICommand _saveAsReportCommand;
	    private ICommand _closeReportCommand;
	    private ICommand _openRecentReportCommand;
	    private ICommand _reportComposerOptionsCommand;
	    private ICommand _exitApplicationCommand;
	    private ComposerMainViewModel _composerMainViewModel;
	    #endregion // Private members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComposerBackstageViewModel"/> class.
        /// </summary>
        /// <param name="composerMainViewModel">The composer main view model.</param>
        public ComposerBackstageViewModel(ComposerMainViewModel composerMainViewModel)
            : base(composerMainViewModel.MainRibbon, LormeNix.Reporting.ViewModel.Designer.WindowManager.Instance.IsRunningInProcess, "ComposerMainWindow", "OptionsWindow_Composer_AboutPageHeading", "pack://application:,,,/LormeNix.Reporting.View;component/Images/logo_AboutReportsComposer_545x87.png")
        {
			_composerMainViewModel = composerMainViewModel;
        }
	    #endregion // Constructors

        #region Properties - Public
	    /// <summary>
	    /// The main view model is set in the constructor and never replaced, so the properties and
	    /// commands below all act on the same one.
	    /// </summary>
	    public ComposerMainViewModel ComposerMainViewModel 
	    { 
	    	get
	    	{
				return _composerMainViewModel;
	    	}
	    }

        /// <summary>
        /// Gets the Info document title - ie the name of the current report.
        /// </summary>
        /// <value>The Info document title.</value>
        public override string InfoDocumentTitle
        {
            get
            {
                string name;

                if (this.ComposerMainViewModel.ComposedReport != null)
                {
                    name = this.ComposerMainViewModel.ComposedReport.Name;
                }
                else
                {
                    name = string.Empty;
                }

                // Reading the title also raises a change for CanUserEditItem, so edit permission
                // refreshes each time the backstage title is bound.
                OnNonEntityPropertyChanged("CanUserEditItem");
                // With no report open the name is empty and the title shows the format text with a
                // blank name.
                return string.Format(CultureInfo.CurrentUICulture, ReportingResourceHelper.GetResourceString("BackstageInfoTabTitleFormat"), name);
            }
        }

        /// <summary>
        /// Gets the info document description - ie the current report description
        /// </summary>
        /// <value>The info document description.</value>
        public override string InfoDocumentDescription
        {
            get
            {
                if (this.ComposerMainViewModel.ComposedReport != null)
                {
                    return this.ComposerMainViewModel.ComposedReport.Description;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the type of the info item.
        /// </summary>
        /// <value>The type of the info item - the report item type.</value>
        public override string InfoItemType
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Report");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user can edit the current item.
        /// </summary>
        /// <value><c>true</c> if can user edit item; otherwise, <c>false</c>.</value>
        public bool CanUserEditItem
        {
            get
            {
                // With no current report definition editing is allowed; otherwise only
                // user-defined reports are editable.
                bool canEdit = true;
                if (this.ComposerMainViewModel.CurrentReportDefinition != null)
                {
                    canEdit = this.ComposerMainViewModel.CurrentReportDefinition.IsUserDefined;
                }

                // A LormeNix user may edit any report, including ones that are not user defined.
                return canEdit || SecurityContext.Instance.IsLormeNixUser;
            }
        }

        /// <summary>
        /// Gets the info used units text.
        /// </summary>
        /// <value>The used units.</value>
        public string InfoUsesUnits
        {
            get
            {
                // No open report gives an empty string, not a No answer.
                if (this.ComposerMainViewModel.ComposedReport != null)
                {
                    if (this.ComposerMainViewModel.ComposedReport.UsesUnits)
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

        /// <summary>
        /// Gets the info used localization text
        /// </summary>
        /// <value>The used localization.</value>
        public string InfoUsesLocalization
        {
            get
            {
                // No open report gives an empty string, not a No answer.
                if (this.ComposerMainViewModel.ComposedReport != null)
                {
                    if (this.ComposerMainViewModel.ComposedReport.UsesLocalization)
                    {
                        return ReportingResourceHelper.GetResourceString("Backstage_LanguageAware_Yes");
                    }
                    else
                    {
                        return ReportingResourceHelper.GetResourceString("Backstage_LanguageAware_No");
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the info category names text.
        /// </summary>
        /// <value>The category names list.</value>
        public string InfoCategories
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Categories are listed one per line; an open report with none shows the
                // no-categories text, and no report gives an empty string.
                if (this.ComposerMainViewModel.ComposedReport != null)
                {
                    foreach (ReportDefinitionCategory category in this.ComposerMainViewModel.ComposedReport.Categories)
                    {
                        if (sb.Length > 0)
                        {
                            sb.AppendLine();
                        }

                        sb.Append(category.Name);
                    }

                    if (sb.Length <= 0)
                    {
                        sb.Append(ReportingResourceHelper.GetResourceString("Backstage_No_Categories"));
                    }
                }

                return sb.ToString();
            }
        }

    	#endregion // Properties - Public

        #region Properties - Backstage View Commands

        /// <summary>
        /// Gets the new report command.
        /// </summary>
        /// <value>The new report command.</value>
        public ICommand NewReportCommand
        {
            get
            {
                // Each command is created on first use and then reused, so every binding gets the
                // same instance.
                if (_newReportCommand == null)
                {
					_newReportCommand = new ComposerMainViewModel.NewReportCmd(this.ComposerMainViewModel);
                }

                return _newReportCommand;
            }
        }

        /// <summary>
        /// Gets the open report command.
        /// </summary>
        /// <value>The open report command.</value>
        public ICommand OpenReportCommand
        {
            get
            {
                if (_openReportCommand == null)
                {
					_openReportCommand = new ComposerMainViewModel.OpenReportCmd(this.ComposerMainViewModel);
                }

                return _openReportCommand;
            }
        }

        /// <summary>
        /// Gets the open recent report command.
        /// </summary>
        /// <value>The open recent report command.</value>
        public ICommand OpenRecentReportCommand
        {
            get
            {
                if (_openRecentReportCommand == null)
                {
					_openRecentReportCommand = new ComposerMainViewModel.OpenRecentReportCmd(this.ComposerMainViewModel);
                }

                return _openRecentReportCommand;
            }
        }

        /// <summary>
        /// Gets the save report command.
        /// </summary>
        /// <value>The save report command.</value>
        public ICommand SaveReportCommand
        {
            get
            {
                if (_saveReportCommand == null)
                {
					_saveReportCommand = new ComposerMainViewModel.SaveReportCmd(this.ComposerMainViewModel);
                }

                return _saveReportCommand;
            }
        }

        /// <summary>
        /// Gets the save as report command.
        /// </summary>
        /// <value>The save as report command.</value>
        public ICommand SaveAsReportCommand
        {
            get
            {
                if (_saveAsReportCommand == null)
                {
					_saveAsReportCommand = new ComposerMainViewModel.SaveAsReportCmd(this.ComposerMainViewModel);
                }

                return _saveAsReportCommand;
            }
        }

        /// <summary>
        /// Gets the close report command.
        /// </summary>
        /// <value>The close report command.</value>
        public ICommand CloseReportCommand
        {
            get
            {
                if (_closeReportCommand == null)
                {
					_closeReportCommand = new ComposerMainViewModel.CloseReportCmd(this.ComposerMainViewModel);
                }

                return _closeReportCommand;
            }
        }

        /// <summary>
        /// Gets the report composer options command.
        /// </summary>
        /// <value>The report composer options command.</value>
        public ICommand ReportComposerOptionsCommand
        {
            get
            {
                if (_reportComposerOptionsCommand == null)
                {
					_reportComposerOptionsCommand = new ComposerMainViewModel.ReportComposerOptionsCmd(this.ComposerMainViewModel);
                }

                return _reportComposerOptionsCommand;
            }
        }

        /// <summary>
        /// Gets the exit application command.
        /// </summary>
        /// <value>The exit application command.</value>
        public ICommand ExitApplicationCommand
        {
            get
            {
                if (_exitApplicationCommand == null)
                {
					_exitApplicationCommand = new ComposerMainViewModel.ExitApplicationCmd(this.ComposerMainViewModel);
                }

                return _exitApplicationCommand;
            }
        }

    	#endregion // Properties - Backstage View Commands

		#region Methods - Public
        /// <summary>
        /// A recent-document entry is added even when the definition is null; it then has no id,
        /// name or type set.
        /// </summary>
        public static void AddReportingRecentDocuments(ReportDefinition reportDef)
        {
            // create the new item - and add  it to the list
            ReportingRecentDocument recentDoc = new ReportingRecentDocument();

            if (reportDef != null)
            {
                recentDoc.OpenedItemId = reportDef.Id;
                recentDoc.OpenedItemName = reportDef.Name;
                recentDoc.IsPreview = false;
                recentDoc.ItemType = typeof(ReportDefinition);
            }

            ReportingRecentDocumentManager.ComposerInstance.AddDocument(recentDoc);

        }
	    #endregion // Methods - Public

		#region Methods - Overrides
      
        protected override void OnHelpGettingStarted(object parameter)
        {
            HelpProvider.ShowTopic(ReportingResourceHelper.ComposerGettingStartedHelpTopic);
        }
  #endregion // Methods - Overrides
    }
}
