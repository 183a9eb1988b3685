/*
 * Prism event that hands subscribers a material-list item to remove.
 */
using Prism.Events;
namespace LormeNix.Projects.UI.Events
{
    public class RemoveItemInMaterialListEvent :  PubSubEvent<RemoveItemInMaterialListEventArgs>
    {
    }
}
