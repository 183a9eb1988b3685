using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class LogicalPrinterConfigurationWindow : BaseWindow
  {
    /// <summary>
    /// Initializes a new instance of the LogicalPrinterConfigurationWindow class.
    /// </summary>
    public LogicalPrinterConfigurationWindow()
    {
      InitializeComponent();
      // Kept after InitializeComponent so the helper acts on the window once its XAML content
      // exists.
      WindowHelper.MakeDialogWindow(this);
    }
  }
}
