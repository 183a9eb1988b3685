using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class LogicalPrintersListConfigurationWindow : BaseWindow
  {
    /// <summary>
    /// Initializes a new instance of the LogicalPrintersListConfigurationWindow class.
    /// </summary>
    public LogicalPrintersListConfigurationWindow()
    {
      InitializeComponent();
      // Kept after InitializeComponent so the helper acts on the window once the printer list
      // exists.
      WindowHelper.MakeDialogWindow(this);
    }
  }
}
