using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class GoToWindow : BaseWindow
  {
    #region Constructors...

    /// <summary>
    /// Initializes a new instance of the GoToWindow class.
    /// </summary>
    public GoToWindow()
    {
      InitializeComponent();
      // Kept after InitializeComponent so the helper acts on the window once its XAML content
      // exists.
      WindowHelper.MakeDialogWindow(this);
    }

    #endregion //Constructors...
  }
}
