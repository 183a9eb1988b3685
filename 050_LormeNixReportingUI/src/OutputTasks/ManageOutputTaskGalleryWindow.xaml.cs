/*
 * Dialog window for managing output task galleries; Unity property injection supplies its view
 * model, which becomes the DataContext used by the XAML bindings.
 */
using System.Windows;
using Unity;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.UI.OutputTasks
{
  public partial class ManageOutputTaskGalleryWindow : Window
  {
    #region Constructors

    public ManageOutputTaskGalleryWindow()
    {
      InitializeComponent();

      this.MakeDialogWindow();
    }

    #endregion

    #region Properties

    [Dependency]
    public ManageOutputTaskGalleryViewModel ViewModel
    {
      // Returns null when the DataContext holds any other type.
      get { return DataContext as ManageOutputTaskGalleryViewModel; }
      set { DataContext = value; }
    }

    #endregion
  }
}
