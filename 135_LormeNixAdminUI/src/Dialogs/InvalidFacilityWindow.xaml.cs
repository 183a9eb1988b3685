using System.Windows;

using Unity;

namespace LormeNix.Admin.UI.Dialogs {
  /// <summary>
  /// Interaction logic for InvalidFacilityWindow.xaml
  /// </summary>
  public partial class InvalidFacilityWindow : Window {
    /// <summary>
    /// Constructor
    /// </summary>
    public InvalidFacilityWindow() {
      InitializeComponent();
    }

    /// <summary>
    /// ViewModel dependency object.
    /// </summary>
    [Dependency]
    public InvalidFacilityViewModel ViewModel {
      get {
        // Throws if DataContext holds another type, and is null until a view model is set, as
        // Unity does through the Dependency attribute.
        return (InvalidFacilityViewModel)DataContext;
      }
      set {
        if (value != DataContext) {
          DataContext = value;
        }
      }
    }
  }
}
