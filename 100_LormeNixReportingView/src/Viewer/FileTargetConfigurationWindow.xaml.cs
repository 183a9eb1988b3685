using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class FileTargetConfigurationWindow : BaseWindow
  {
    /// <summary>
    /// Initializes a new instance of the FileTargetConfigurationWindow class.
    /// </summary>
    public FileTargetConfigurationWindow()
    {
      InitializeComponent();
      // Kept after InitializeComponent so the helper acts on the window once its XAML content
      // exists.
      WindowHelper.MakeDialogWindow(this);
    }
  }
}
