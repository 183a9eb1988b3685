using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class InputParameterWindow : BaseWindow
  {
    #region Constructors...

    /// <summary>
    /// Initializes a new instance of the InputParameterWindow class.
    /// </summary>
    public InputParameterWindow()
    {
      InitializeComponent();
      // Kept after InitializeComponent so the helper acts on the window once the parameter grid
      // exists.
      WindowHelper.MakeDialogWindow(this);
    }
    #endregion //Constructors...
  }
}
