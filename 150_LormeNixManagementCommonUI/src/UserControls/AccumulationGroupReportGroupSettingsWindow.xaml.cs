namespace LormeNix.Management.Common.UI.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;

    /// <summary>
    /// Accumulation group report group settings window.
    /// </summary>
    public partial class AccumulationGroupReportGroupSettingsWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccumulationGroupReportGroupSettingsWindow"/> class.
        /// </summary>
        public AccumulationGroupReportGroupSettingsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the View Model.
        /// </summary>
        public AccumulationGroupReportGroupSettingsViewModel ViewModel
        {
            get
            {
                // The cast throws if DataContext holds another type, and returns null when no view
                // model has been set.
                return (AccumulationGroupReportGroupSettingsViewModel)this.DataContext;
            }

            set
            {
                // DataContext is inherited down the element tree, so the view model becomes the
                // binding source for the headings, grid and buttons.
                this.DataContext = value;
            }
        }
    }
}
