using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class ManageImageLibraryWindow : BaseWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ManageImageLibraryWindow"/> class.
    /// </summary>
    public ManageImageLibraryWindow()
    {
      InitializeComponent();
      // Kept after InitializeComponent so the helper acts on the window once its XAML content
      // exists.
      WindowHelper.MakeDialogWindow(this);
    }
  }
}
