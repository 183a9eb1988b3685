using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
  /// <summary>
  /// Interaction logic for MultiContextProgressWindow.xaml
  /// </summary>
  public partial class MultiContextProgressWindow
  {
    public MultiContextProgressWindow()
    {
      InitializeComponent();

      // isDialog is true since we want the owning window to be disabled while this is up.
      WindowHelper.MakeDialogWindow ( this, true );
    }


    private void SelectionsList_SelectionChanged ( object sender, SelectionChangedEventArgs e )
    {
      // Keeps the selected context visible as the selection moves through the list.
      _selectionsList.ScrollIntoView( _selectionsList.SelectedItem );
    }
  }
}
