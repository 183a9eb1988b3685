/*
 * Find panel code-behind whose constructor wires three handlers. The search box takes focus
 * whenever it becomes visible, Enter pushes its text into the binding at once, and a newly
 * selected result is scrolled into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Reporting.View.Viewer
{
  /// <summary>
  /// Interaction logic for ViewerFindUC.xaml
  /// </summary>
  public partial class ViewerFindUC
  {
    public ViewerFindUC()
    {
      InitializeComponent();

      _findTextBox.IsVisibleChanged += FindTextBox_VisibleChanged;
      _findTextBox.PreviewKeyDown += FindTextBox_PreviewKeyDown;
      _resultsListBox.SelectionChanged += ResultsListBox_SelectionChanged;
    }
    /*----------------------------------------------------------------------------*/
    private void FindTextBox_VisibleChanged ( object sender, DependencyPropertyChangedEventArgs e )
    {
      if ( this._findTextBox.Visibility == Visibility.Visible )
      {
        // Setting the logical focus in the enclosing focus scope as well as keyboard focus keeps
        // the box as that scope's focused element when focus leaves and returns.
        FocusManager.SetFocusedElement( FocusManager.GetFocusScope ( this ), this._findTextBox );
        Keyboard.Focus ( this._findTextBox );
      }
    }
    /*----------------------------------------------------------------------------*/
    private void FindTextBox_PreviewKeyDown ( object sender, KeyEventArgs e )
    {
      if ( e.Key == Key.Return )
      {
        // make sure our binding gets updated on the enter key
        var binding = _findTextBox.GetBindingExpression( TextBox.TextProperty );
        binding?.UpdateSource();
        // Marking the key handled stops the Enter press from being processed further by the text
        // box or its ancestors.
        e.Handled = true;
      }
    }
    /*----------------------------------------------------------------------------*/
    private void ResultsListBox_SelectionChanged ( object sender, SelectionChangedEventArgs e )
    {
      // Only the first newly added item is scrolled to. A change that only removes items does
      // nothing.
      if ( e.AddedItems != null && e.AddedItems.Count > 0 )
      {
        _resultsListBox.ScrollIntoView( e.AddedItems [ 0 ] );
      }
    }
    /*----------------------------------------------------------------------------*/
  }
}
