/*
 * Code-behind for the PDF include file view: it loads its XAML content and then has
 * WindowHelper.MakeDialogWindow set it up as a dialog.
 */
namespace LormeNix.Reporting.View.TextDataProvider
{
    using LormeNix.Reporting.Helper;

    /// <summary>
    /// Interaction logic for ConfigurePdfIncludeFileView.xaml
    /// </summary>
    public partial class ConfigurePdfIncludeFileView
    {
        #region [ Constructor ]
        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurePdfIncludeFileView()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
        #endregion
    }
}
