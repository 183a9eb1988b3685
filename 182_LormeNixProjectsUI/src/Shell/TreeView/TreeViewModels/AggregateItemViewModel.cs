/*
 * Tree node for an aggregate item that reuses composite item behaviour: its label comes straight
 * from CompositeItemViewModel, which joins name, suffix and description.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Common.UI.ViewModel;
using System;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class AggregateItemViewModel : CompositeItemViewModel
    {
        private readonly AggregateItem _aggregateItem;

        public AggregateItemViewModel(AggregateItem item, TreeViewModel parent, Guid shellId)
            : base(item, parent, shellId)
        {
            _aggregateItem = item;
        }

        public override string Label
        {
            get { return base.Label; }
        }
    }
}
