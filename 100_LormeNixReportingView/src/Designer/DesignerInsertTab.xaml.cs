namespace LormeNix.Reporting.View.Designer
{
  /// <summary>
  ///   Interaction logic for DesignerInsertTab.xaml
  /// </summary>
  public partial class DesignerInsertTab
  {
    /// <summary>
    /// InitializeComponent must run first, creating the insert buttons and their checkable command
    /// parameters before any use.
    /// </summary>
    public DesignerInsertTab()
    {
      this.InitializeComponent();
    }
  }
}
