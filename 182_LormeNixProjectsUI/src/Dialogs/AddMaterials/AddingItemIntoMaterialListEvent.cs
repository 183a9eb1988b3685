using System;

using LormeNix.Foundation.Units;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

using Prism.Events;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    /// <summary>
    /// The event that will be published when the grouped item from Assign Products or the form item is being
    /// added to the material list dialog.
    /// </summary>
    public class AddingItemIntoMaterialListEvent : PubSubEvent<AddingItemIntoMaterialListEventArgs>
    {
    }


    /// <summary>
    /// Event arguments for AddingItemIntoMaterialListEvent
    /// </summary>
    public class AddingItemIntoMaterialListEventArgs : EventArgs
    {
        /// <summary>
        /// Both items are fixed at construction; the event arguments expose them read-only.
        /// </summary>
        private Item _prototype;
        private Item _newItem;

        /// <summary>
        /// The prototype that the quantities are evaluated from.
        /// </summary>
        public Item Prototype
        {
            get
            {
                return _prototype;
            }
        }


        /// <summary>
        /// The new item, that is being added to the material list table.
        /// </summary>
        public Item NewItem
        {
            get
            {
                return _newItem;
            }
        }

        /// <summary>
        /// Constructor takes the prototype and the new item being constructed and passes them as arguments
        /// to the event.
        /// </summary>
        public AddingItemIntoMaterialListEventArgs(Item prototype, Item newItem)
        {
            // Prototype is the item quantities are evaluated from, and NewItem is the one added to
            // the material list. Handlers read the quantities from Prototype and apply them to
            // NewItem, so the two must not be swapped.
            _prototype = prototype;
            _newItem = newItem;
        }
    }
}
