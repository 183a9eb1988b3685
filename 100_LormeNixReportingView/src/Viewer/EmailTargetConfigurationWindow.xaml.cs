using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class EmailTargetConfigurationWindow : BaseWindow
  {
    /// <summary>
    /// Initializes a new instance of the EmailTargetConfigurationWindow class.
    /// </summary>
    public EmailTargetConfigurationWindow()
    {
      InitializeComponent();
      // Kept after InitializeComponent so the helper acts on the window once its XAML content
      // exists.
      WindowHelper.MakeDialogWindow(this);
    }
  }
}
