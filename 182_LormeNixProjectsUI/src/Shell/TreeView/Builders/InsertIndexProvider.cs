/*
 * Delegate returning the child position at which a model goes under a parent tree node.
 */
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    internal delegate int InsertIndexProvider(TreeViewModel parent, object model);
}
