/*
 * A user control whose view model is injected by the Unity container through the ViewModel
 * property, which stores it as the DataContext that the bindings read.
 */
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Structures
{
  /// <summary>
  /// Interaction logic for StructuresDesignTab.xaml
  /// </summary>
  public partial class StructuresDesignTab : UserControl
  {
    public StructuresDesignTab()
    {
      this.InitializeComponent();
    }

    [Dependency]
    public StructuresDesignTabViewModel ViewModel
    {
      // A DataContext of any other type makes this cast throw.
      get { return (StructuresDesignTabViewModel) DataContext; }
      set
      {
        if (value != DataContext)
        {
          DataContext = value;
        }
      }
    }

  }
}
