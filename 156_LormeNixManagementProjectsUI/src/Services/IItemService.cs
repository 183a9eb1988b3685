/*
 * Project service exposing the observable collection of item models, on top of the base view
 * registration contract.
 */
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

namespace LormeNix.Management.Projects.UI.Services
{
    public interface IItemService : IBaseProjectService
    {
        EnhancedObservableCollection<ItemModel> Items { get; }
    }
}
