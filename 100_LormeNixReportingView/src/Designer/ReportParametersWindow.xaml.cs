namespace LormeNix.Reporting.View.Designer
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using LormeNix.Reporting.Helper;

  /// <summary>
  /// Views a local report's selection and prompting parameters.
  /// </summary>
  public partial class ReportParametersWindow : BaseWindow
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public ReportParametersWindow()
    {
      this.InitializeComponent();

      // Style this dialog...
      WindowHelper.MakeDialogWindow(this);
      // Only the default value box gets this treatment; the other text boxes are left as declared.
      WindowHelper.FixupIndividualTextBox(this._parameterDefaultValueTextBox);

      // We need to update the toolbar when the window gets loaded...
      this.Loaded += new RoutedEventHandler(this.ReportParametersWindow_Loaded);
    }

    /// <summary>
    /// Called when the window is loaded.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event args.</param>
    private void ReportParametersWindow_Loaded(object sender, RoutedEventArgs e)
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
      // The splitter resizes the list column, so the toolbar is realigned on every drag step to
      // follow the new width.
      this.AdjustToolbar();
    }

    /// <summary>
    /// Adjusts the toolbar to look right.
    /// </summary>
    private void AdjustToolbar()
    {
      // The column is declared with a fixed pixel width of 220, so Width.Value is in pixels; a
      // star or Auto width would pass a value that is not a pixel width.
      ToolbarHelper.AdjustTwoPartToolbar(this._toolbarBorder, this._leftToolbarStackPanel, this._rightToolbarStackPanel, this._listColumnDefinition.Width.Value);
    }
  }
}
