/*
 * Builds the bundle filter dialog and fills its title, prompt, instructions and match-mode choices
 * from localized report strings.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.View;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Reporting.Panel.OfsDataProvide.View
{
    /// <summary>
    /// Interaction logic for ConfigureBundleView.xaml
    /// </summary>
    public partial class ConfigureBundleView : BaseWindow
    {
        public ConfigureBundleView()
        {
            this.InitializeComponent();
            this.BaseWindow.Title = ReportStrings.Text(ReportStrings.ID.Reports_BundleFilter_Caption);
            this.lblBundleName.Text = ReportStrings.Text(ReportStrings.ID.Reports_BundleFilter_Prompt);
            this.lblCommaDelimit.Text = ReportStrings.Text(ReportStrings.ID.Reports_BundleFilter_Instructions);
            // The three modes are added in the order starts-with, contains, equals. The contains
            // text is the same string ConfigureBundleViewModel uses as its default mode.
            this.cmboStartsContainsEquals.Items.Add(ReportStrings.Text(ReportStrings.ID.Reports_BundleFilter_Command_StartsWith));
            this.cmboStartsContainsEquals.Items.Add(ReportStrings.Text(ReportStrings.ID.Reports_BundleFilter_Command_Contains));
            this.cmboStartsContainsEquals.Items.Add(ReportStrings.Text(ReportStrings.ID.Reports_BundleFilter_Command_Equals));
        }
    }
}
