/*
 * A WPF window whose view model Unity supplies by property injection; the view model is kept as
 * the window's DataContext, so the XAML bindings resolve against it.
 */
namespace LormeNix.Admin.UI.Dialogs.Costing
{
  using System.Windows;
  using Unity;

  using LormeNix.Foundation.UI;
  #region Documentation
  /// <summary>
  /// Interaction logic for AddRemoveLaborCostCategoryWindow.xaml
  /// </summary>
  #endregion
  public partial class AddRemoveLaborCostCategoryWindow : Window
  {

    #region Constructors
    public AddRemoveLaborCostCategoryWindow()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// Unity fills this after construction, once InitializeComponent has already run.
    /// </summary>
    [Dependency]
    public AddRemoveLaborCostCategoryViewModel ViewModel
    {
      // Null while no DataContext is set; the cast throws if DataContext holds another type.
      get { return (AddRemoveLaborCostCategoryViewModel)this.DataContext; }
      set
      {
        if (value != this.DataContext)
        {
          this.DataContext = value;
        }
      }
    }
    #endregion
  }
}
