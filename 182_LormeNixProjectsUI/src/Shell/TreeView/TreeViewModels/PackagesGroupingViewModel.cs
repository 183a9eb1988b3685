/*
 * Tree node that shows a packages group under a localized heading and acts as its own model.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
  public class PackagesGroupingViewModel : TreeViewModel
  {
    public string Name
    {
      get
      {
        return Resource.ProjectTreeGroup_Packages;
      }
    }

    public PackagesGroupingViewModel(object model, TreeViewModel parent) : base(parent)
    {
    }

    /// <summary>
    /// Returns the node itself, since no business entity is passed to the base.
    /// </summary>
    public override object GetModel()
    {
      return this;
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
