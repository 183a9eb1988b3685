/*
 * Window for choosing a material category, bound to the SelectMaterialCategoryViewModel passed in.
 */
using System.Windows;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Materials.View.UserDefined
{
  public partial class SelectMaterialCategory : Window
  {
    public SelectMaterialCategory()
    {
      InitializeComponent();
    }

    public SelectMaterialCategory(SelectMaterialCategoryViewModel viewModel)
    {
      // Set before InitializeComponent, so bindings start out with the view model.
      DataContext = viewModel;
      InitializeComponent();
    }

    public SelectMaterialCategoryViewModel ViewModel => (SelectMaterialCategoryViewModel) DataContext;
  }
}
