/*
 * Tree node that groups aggregates under a fixed localized caption; it keeps no model of its own,
 * so it reports itself as its model and shows the resource text.
 */
using LormeNix.Fusion.Resources;
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class AggregateGroupingViewModel : TreeViewModel
    {
        public string Name
        {
            get { return Resource.ProjectTreeGroup_Aggregates; }
        }

        public AggregateGroupingViewModel(object model, TreeViewModel parent)
            : base(parent)
        {
        }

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
