/*
 * Prism event that hands subscribers the material-list item being edited.
 */
using Prism.Events;
namespace LormeNix.Projects.UI.Events
{
    public class EditingItemInMaterialListEvent : PubSubEvent<EditingItemInMaterialListEventArgs>
    {

    }
}
