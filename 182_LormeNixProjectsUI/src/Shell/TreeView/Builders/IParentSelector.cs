/*
 * Finds the tree node a model belongs under; the event manager defaults to null and the insert
 * flag to false.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    interface IParentSelector
    {
        TreeViewModel GetParent(object model, ObservableEventManager eventmanager = null, bool forInsert = false);
    }
}
