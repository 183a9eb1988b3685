/*
 * Dialog window for filter configuration that implements ISelectFilterConfiguration by forwarding
 * each explicit interface member to the matching Window member. This lets
 * SelectFilterConfiguartionViewModel set the result and close the window through the interface
 * alone. The constructor loads the XAML and applies WindowHelper.MakeDialogWindow.
 */
using LormeNix.Foundation.UI.Interfaces;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI
{
  /// <summary>
  /// Interaction logic for SelectFilterConfiguration.xaml
  /// </summary>
  public partial class SelectFilterConfiguration : Window, ISelectFilterConfiguration
  {
    public SelectFilterConfiguration()
    {
      InitializeComponent();
      WindowHelper.MakeDialogWindow(this);
    }

    public SelectFilterConfiguartionViewModel ViewModel
    {
      // The explicit cast throws if DataContext holds some other type, and returns null when
      // DataContext is null.
      get { return (SelectFilterConfiguartionViewModel)DataContext; }
      set
      {
        if (value != DataContext)
        {
          DataContext = value;
        }
      }
    }

    #region ISelectFilterConfiguration Members

    bool? IDialog.ShowDialog()
    {
      return ShowDialog();
    }

    bool? IDialog.DialogResult
    {
      get { return DialogResult; }
      set { DialogResult = value; }
    }

    Window IDialog.Owner
    {
      get { return Owner; }
      set { Owner = value; }
    }

    void IClosableWindow.Close()
    {
      Close();
    }

    #endregion
  }
}
