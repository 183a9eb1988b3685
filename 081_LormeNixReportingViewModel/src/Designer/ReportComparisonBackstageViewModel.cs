/*
 * Supplies the backstage info panel and options command for a report comparison screen, reading
 * most displayed values from the CurrentReport of the wrapped ReportComparisonViewModel. The Info
 * properties are recomputed on every get, return an empty string when no report is loaded, and
 * take localized text from ReportingResourceHelper. The constructor hands the comparison view
 * model's MainRibbon and fixed resource keys to the base class and wires
 * ReportComparisonOptionsCommand, which opens a modal options window bound to a fresh
 * ReportComparisonOptionsViewModel.
 */
using System.Globalization;
using System.Text;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Common;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class ReportComparisonBackstageViewModel : BaseBackstageViewModel
    {
        /// <summary>
        /// Assigned once in the constructor and never checked for null afterwards; a null argument
        /// already fails in the constructor's base call when MainRibbon is read.
        /// </summary>
        private ReportComparisonViewModel _reportComparisonViewModel;

        public ReportComparisonViewModel ReportComparisonViewModel
        {
            get { return _reportComparisonViewModel; }
        }

        #region Info Tab properties

        public override string InfoDocumentTitle
        {
            get
            {
                // The resource string is the format and the report name fills its placeholder;
                // with no report loaded the format is still applied, using an empty name.
                return string.Format(CultureInfo.CurrentUICulture, ReportingResourceHelper.GetResourceString("BackstageInfoTabTitleFormat"),
                                     ReportComparisonViewModel.CurrentReport != null ? ReportComparisonViewModel.CurrentReport.Name : string.Empty);
            }
        }

        public override string InfoDocumentDescription
        {
            get 
            {
                return (ReportComparisonViewModel.CurrentReport != null) ? ReportComparisonViewModel.CurrentReport.Description : string.Empty;
            }
        }

        public override string InfoItemType
        {
            get
            {
                if (ReportComparisonViewModel.CurrentReport == null)
                {
                    return string.Empty;
                }

                // Report blocks and ordinary reports get different localized type labels.
                if (ReportComparisonViewModel.CurrentReport.IsReportBlock)
                {
                    return ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Block");
                }
                else
                {
                    return ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Report");
                }
            }
        }

        public string InfoUnitsAware
        {
            get
            {
                // Yields the localized yes or no text from HasUnits, or an empty string when
                // nothing is loaded.
                return ReportComparisonViewModel.CurrentReport != null
                           ? (ReportComparisonViewModel.CurrentReport.HasUnits
                                  ? ReportingResourceHelper.GetResourceString("Backstage_UnitsAware_Yes")
                                  : ReportingResourceHelper.GetResourceString("Backstage_UnitsAware_No"))
                           : string.Empty;
            }
        }

        public string InfoCategories
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                if (ReportComparisonViewModel.CurrentReport != null)
                {
                    // Only one collection is read: BlockCategories for blocks, ReportCategories
                    // otherwise.
                    if (ReportComparisonViewModel.CurrentReport.IsReportBlock)
                    {
                        foreach (ReportBlockCategory category in ReportComparisonViewModel.CurrentReport.BlockCategories)
                        {
                            // The separator depends on text already written, so newlines fall only
                            // between names; categories A and B give "A", a newline, then "B". An
                            // empty first name means no newline before the second.
                            if (sb.Length > 0)
                            {
                                sb.AppendLine();
                            }

                            sb.Append(category.Name);
                        }
                    }
                    else
                    {
                        foreach (ReportDefinitionCategory category in ReportComparisonViewModel.CurrentReport.ReportCategories)
                        {
                            if (sb.Length > 0)
                            {
                                sb.AppendLine();
                            }

                            sb.Append(category.Name);
                        }
                    }

                    // The placeholder applies only when a report is loaded but yields no category
                    // text; with no report the result stays empty.
                    if (sb.Length == 0)
                    {
                        sb.Append(ReportingResourceHelper.GetResourceString("Backstage_No_Categories"));
                    }
                }

                return sb.ToString();
            }
        }

        public string InfoAuthor
        {
            get
            {                
                return ReportComparisonViewModel.CurrentReport != null
                           ? ReportComparisonViewModel.CurrentReport.Author
                           : string.Empty;
            }
        }

        public string InfoLastModifiedBy
        {
            get
            {
                // Always the same not-available text, whatever report is loaded.
                return ReportingResourceHelper.GetResourceString("Backstage_Not_Available");
            }
        }

        #endregion

        /// <summary>
        /// Assigned once in the constructor; the private setter keeps bindings from replacing it.
        /// </summary>
        public System.Windows.Input.ICommand ReportComparisonOptionsCommand { get; private set; }

        /// <summary>
        /// Besides the ribbon, the base receives the in-process flag from WindowManager plus fixed
        /// window, heading-resource and logo-image keys.
        /// </summary>
        public ReportComparisonBackstageViewModel(ReportComparisonViewModel reportComparisonViewModel)
            : base(reportComparisonViewModel.MainRibbon,
                   WindowManager.Instance.IsRunningInProcess,
                   "DesignerMainWindow",
                   "OptionsWindow_Designer_AboutPageHeading",
                   "pack://application:,,,/LormeNix.Reporting.View;component/Images/logo_AboutReportsDesigner_545x87.png")
        {
            _reportComparisonViewModel = reportComparisonViewModel;

            ReportComparisonOptionsCommand = new DelegateCommand(OpenReportComparisonOptionsWindow);            
        }

        protected override void OnHelpGettingStarted(object parameter)
        {
            // Replaces the base help action with the designer's getting-started topic.
            HelpProvider.ShowTopic(ReportingResourceHelper.DesignerGettingStartedHelpTopic);
        }

      
        void OpenReportComparisonOptionsWindow(object parameter)
        {
            ReportComparisonOptionsViewModel.InitialPage initialPage;

            // The command parameter may come from a binding; any other value, null included, opens
            // the window on the first page.
            if (parameter is ReportComparisonOptionsViewModel.InitialPage)
            {
                initialPage = (ReportComparisonOptionsViewModel.InitialPage)parameter;
            }
            else
            {
                initialPage = ReportComparisonOptionsViewModel.InitialPage.First;
            }

            LormeNix.Reporting.View.Designer.ReportComparisonOptionsWindow window = new LormeNix.Reporting.View.Designer.ReportComparisonOptionsWindow();
            // A new options view model is built on each opening, sharing this screen's comparison
            // view model so changes reach it.
            window.DataContext = new ReportComparisonOptionsViewModel(_reportComparisonViewModel, initialPage);
            
            // ShowDialog blocks until the user closes the options window.
            window.ShowDialog();
        }
    }
}
