/*
 * Delegate that builds a tree view model for a model under a given parent node.
 */
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    internal delegate TreeViewModel TreeViewModelFactory(TreeViewModel parent, object model);
}
