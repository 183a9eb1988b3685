using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// Defines client interaction for all standard dimensions.
    /// </summary>
    public partial class ConfigureHangerDimensionPositionsWindow : BaseWindow
    {
        public ConfigureHangerDimensionPositionsWindow()
        {
            InitializeComponent();
            // Called after InitializeComponent so the dialog setup applies to the loaded window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
