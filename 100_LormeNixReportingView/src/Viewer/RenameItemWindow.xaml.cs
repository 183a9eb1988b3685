/*
 * Code-behind for a rename window that loads its markup and then passes itself to
 * WindowHelper.MakeDialogWindow; it has no other logic.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Viewer
{
  /// <summary>
  /// Interaction logic for RenameItemWindow.xaml
  /// </summary>
  public partial class RenameItemWindow
  {
    public RenameItemWindow()
    {
      InitializeComponent();
      WindowHelper.MakeDialogWindow( this );
    }
  }

}
