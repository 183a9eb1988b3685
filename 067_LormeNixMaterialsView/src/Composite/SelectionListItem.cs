/*
 * Pairs one selection list category with its items, which are loaded from the item manager when
 * the object is created, and tracks the selected item, starting with the first one.
 */
using System.Collections.Generic;
using System.Linq;

using static LormeNix.MaterialManagement.BusinessModel.CommonModelAccess;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Composite
{
    public class SelectionListItem : HandleBase
    {
        private readonly ApplicationSelectionListCategory _category;
        private readonly List<ApplicationSelectionListItem> _items;
        private  ApplicationSelectionListItem _selectedItem;

        public ApplicationSelectionListCategory Category { get { return this._category; } }

        public List<ApplicationSelectionListItem> Items { get { return this._items; } }

        public ApplicationSelectionListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Assigning the same item again raises no notification.
                if (value == _selectedItem) return;
                _selectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }

        public SelectionListItem( ApplicationSelectionListCategory category )
        {
            this._category = category;
            // Items are fetched once here by category id and sorted by ItemOrder, so orders 2, 1
            // become 1, 2.
            this._items = ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(category.Id).OrderBy(i => i.ItemOrder).ToList();
            // A category with no items leaves SelectedItem null.
            this._selectedItem = _items.FirstOrDefault();
        }

    }
}
