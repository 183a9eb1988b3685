/*
 * Code-behind for a dialog window: it loads its XAML layout and then has WindowHelper apply
 * dialog-window behaviour to itself.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessManagers.Interface;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ViewModel;

namespace LormeNix.Reporting.View.Designer
{
  /// <summary>
  /// Interaction logic for ImportCRIWindow.xaml
  /// </summary>
  public partial class ImportCriWindow : BaseWindow
  {
    public ImportCriWindow()
    {
      this.InitializeComponent();

      WindowHelper.MakeDialogWindow(this);
    }
  }
}
