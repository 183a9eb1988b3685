using LormeNix.Foundation.UI.Events;
using Unity;
using System.Windows;
using System.Windows.Markup;

namespace LormeNix.TransferCenter.Logic.UI {
  /// <summary>
  /// Interaction logic for GridFilterDialog.xaml
  /// </summary>
  public partial class GridFilterDialog : Window {
    #region constructors and destructor
    /// <summary>
    /// Initializes a new instance of the GridFilterDialog class.
    /// </summary>
    public GridFilterDialog() {
      InitializeComponent();
    }
    #endregion
    #region client and public
    ///<summary>
    ///Gets or sets the view model of the GridFilterDialog.
    ///</summary>
    [Dependency]
    internal GridFilterDialogViewModel ViewModel {
      get { return DataContext as GridFilterDialogViewModel; }
      // Moves the RequestClose handler from the old view model to the new one, so a replaced view
      // model cannot close this dialog.
      set {
        var current = ViewModel;
        if(current != null) {
          current.RequestClose -= OnRequestClose;
        }
        DataContext = value;
        if(value != null) {
          value.RequestClose += OnRequestClose;
        }
      }
    }
    #endregion
    #region Others
    /// <summary>
    /// Setting DialogResult requires the window to have been opened with ShowDialog. It is set
    /// before Close so ShowDialog returns the view model's result.
    /// </summary>
    private void OnRequestClose(object sender, RequestCloseEventArgs args) {
      DialogResult = args.DialogResult;
      Close();
    }
    #endregion
  }
}
