/*
 * Code-behind for the failed-design dialog: it only loads the XAML layout, and the caller assigns
 * the view model as DataContext before showing it.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
  using System.Windows;
  using LormeNix.Foundation.UI.Controls;
  using LormeNix.Foundation.Utilities;

  /// <summary>
  /// Interaction logic for CheckForFailedDesignsWindow.xaml
  /// </summary>
  public partial class CheckForFailedDesignsWindow : Window
  {
    public CheckForFailedDesignsWindow()
    {
      InitializeComponent();
    }
  }
}
