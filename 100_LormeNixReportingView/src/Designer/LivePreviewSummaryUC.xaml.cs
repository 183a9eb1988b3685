using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Summary info for the LivePreview.
    /// </summary>
    public partial class LivePreviewSummaryUC : UserControl
    {
        public LivePreviewSummaryUC()
        {
            // Loads the named command tree view declared in the XAML; the field is null until this
            // runs.
            InitializeComponent();
        }
    }
}
