using System.Windows;

using LormeNix.Foundation.UI.Controls;

using Unity;

namespace LormeNix.Admin.UI.Dialogs {
  /// <summary>
  /// Interaction logic for NewOrganizationWindow.xaml
  /// </summary>
  public partial class NewOrganizationWindow : Window {
    /// <summary>
    /// Constructor
    /// </summary>
    public NewOrganizationWindow() {
      InitializeComponent();
    }

    /// <summary>
    /// ViewModel dependency object.
    /// </summary>
    [Dependency]
    public NewOrganizationViewModel ViewModel {
      get {
        return (NewOrganizationViewModel)DataContext;
      }
      set {
        // Unity sets this after the constructor, so the named XAML elements already exist when
        // bindings pick up this view model.
        if (value != DataContext) {
          DataContext = value;
        }
      }
    }
  }
}
