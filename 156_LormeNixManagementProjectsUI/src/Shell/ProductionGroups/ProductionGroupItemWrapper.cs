/*
 * Pairs a catalogue item with a quantity, and optionally with a stored production group item,
 * exposing both through the base class's Set. The quantity is kept in the wrapper's own field, so
 * changing it does not write back to the linked model.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

namespace LormeNix.Management.Projects.UI.Shell.ProductionGroups
{
    /// <summary>
    /// A wrapper for <see cref="ProductionGroupItemModel"/> which decorates the item
    /// with additional logic.
    /// </summary>
    public sealed class ProductionGroupItemWrapper : ObservableObject
    {
        private ProductionGroupItemModel _groupItem;
        private float _quantity;

        /// <summary>
        /// Leaves GroupItem null; it can be assigned later through the setter.
        /// </summary>
        public ProductionGroupItemWrapper(ItemModel item, float quantity)
        {
            Item = item ?? throw new ArgumentNullException(nameof(item));
            _quantity = quantity;
        }

        public ProductionGroupItemWrapper(ProductionGroupItemModel groupItem)
            : this(groupItem.Item, groupItem.Quantity)
        {
            _groupItem = groupItem ?? throw new ArgumentNullException(nameof(groupItem));
            _quantity = _groupItem.Quantity;
        }

        /// <summary>
        /// Read through Item on each access rather than cached.
        /// </summary>
        public ComponentModel Component => Item.Component;

        public ProductionGroupItemModel GroupItem
        {
            get => _groupItem;
            set => Set(ref _groupItem, value);
        }

        public ItemModel Item { get; }

        public float Quantity
        {
            get => _quantity;
            set => Set(ref _quantity, value);
        }
    }
}
