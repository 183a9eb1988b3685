using System.Windows.Controls;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// The printers that an output scheme's reports prompt for: one row per report printer prompt
    /// of its view model.
    /// </summary>
    public partial class DynamicPrintersUC : UserControl
    {
        public DynamicPrintersUC()
        {
            InitializeComponent();
        }
    }
}
