namespace LormeNix.Reporting.View.Designer
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using LormeNix.Reporting.Helper;

  /// <summary>
  /// Views a local report's setting parameters.
  /// </summary>
  public partial class ReportSettingsWindow : BaseWindow
  {
    /// <summary>
    /// Initializes a new instance of the ReportSettingsWindow class.
    /// </summary>
    public ReportSettingsWindow()
    {
      this.InitializeComponent();

      // Style this dialog...
      WindowHelper.MakeDialogWindow(this);

      // We need to update the toolbar when the window gets loaded...
      this.Loaded += new RoutedEventHandler(this.ReportSettingsWindow_Loaded);
    }

    /// <summary>
    /// Called when the window is loaded.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event args.</param>
    private void ReportSettingsWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // Deferred to Loaded because the toolbar panels have not been measured during construction.
      this.AdjustToolbar();
    }

    /// <summary>
    /// Called when the divider grid splitter is resized.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event args.</param>
    private void DividerGridSplitter_DragDelta(object sender, DragDeltaEventArgs e)
    {
      // Realigned on each drag step so the toolbar tracks the list column width.
      this.AdjustToolbar();
    }

    /// <summary>
    /// Adjusts the toolbar to look right.
    /// </summary>
    private void AdjustToolbar()
    {
      // Width.Value is pixels only while the list column keeps an absolute width; its MinWidth of
      // 120 bounds what a drag can pass.
      ToolbarHelper.AdjustTwoPartToolbar(this._toolbarBorder, this._leftToolbarStackPanel, this._rightToolbarStackPanel, this._listColumnDefinition.Width.Value);
    }
  }
}
