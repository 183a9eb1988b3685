/*
 * Hosts the report group configuration view: the view model is the DataContext, and the name box
 * gets keyboard focus once the control loads.
 */
using System.Windows.Controls;
using LormeNix.Common.UI.ViewModel;
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// Interaction logic for ReportGroupConfigurationUC.xaml
    /// </summary>
    public partial class ReportGroupConfigurationUC : UserControl, IReportGroupConfigurationUC
    {
        public ReportGroupConfigurationUC()
        {
            InitializeComponent();

            Loaded += ReportGroupConfigurationUC_Loaded;
        }

        public ReportGroupConfigurationUCViewModel ViewModel 
        {
            get { return (ReportGroupConfigurationUCViewModel)DataContext; }
            // DataContext is only assigned when the value differs, so setting the same view model
            // again leaves its binding untouched.
            set 
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            } 
        }
        
        private void ReportGroupConfigurationUC_Loaded(object sender, RoutedEventArgs e)
        {
            _nameTextBox.Focus();
        }

    }
}
