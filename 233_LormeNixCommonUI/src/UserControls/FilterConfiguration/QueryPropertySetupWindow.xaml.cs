/*
 * Window whose view model Unity injects through the ViewModel property. The view model is stored
 * in and read back from DataContext, and the getter casts, so a DataContext of any other non-null
 * type throws.
 */
using LormeNix.Common.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
  /// <summary>
  /// Interaction logic for QueryPropertySetupWindow.xaml
  /// </summary>
  public partial class QueryPropertySetupWindow : Window
  {
    public QueryPropertySetupWindow()
    {
      InitializeComponent();

    }

    [global::Unity.Dependency]
    public QueryPropertySetupViewModel ViewModel
    {
      get
      {
        return (QueryPropertySetupViewModel)this.DataContext;
      }
      set
      {
        this.DataContext = value;
      }
    }
  }
}
