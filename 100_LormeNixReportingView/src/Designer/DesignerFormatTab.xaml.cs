namespace LormeNix.Reporting.View.Designer
{
  /// <summary>
  ///   Interaction logic for DesignerFormatTab.xaml
  /// </summary>
  public partial class DesignerFormatTab
  {
    /// <summary>
    /// Builds the ribbon groups declared in the markup; the named buttons exist only after
    /// InitializeComponent returns.
    /// </summary>
    public DesignerFormatTab()
    {
      this.InitializeComponent();
    }
  }
}
