namespace LormeNix.Reporting.View.Designer
{
  #region References

  // 3rd party

  // WPF
  using System.Windows.Controls;

  // LormeNix
  using LormeNix.Reporting.Helper;

  #endregion

  /// <summary>
  /// Interaction logic for ConfigurePublishToFileWindow.xaml
  /// </summary>
  public partial class ConfigurePublishToFileWindow : BaseWindow
  {
    #region Constructors
    #region ConfigurePublishToFileWindow()
    /// <summary>
    /// Constructor.
    /// </summary>
    public ConfigurePublishToFileWindow()
    {
      // Dialog styling is applied after InitializeComponent, so it works on the fully loaded
      // window.
      InitializeComponent();
      WindowHelper.MakeDialogWindow(this);
    }
    #endregion
    #endregion
  }
}
