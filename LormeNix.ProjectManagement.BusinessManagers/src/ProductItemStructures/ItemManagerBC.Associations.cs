using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The item manager's members for the ancillary items a supporting item carries (the
    /// structures' items associations) that the projects screens (part 182) call when an item
    /// is deleted.
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// Whether the item supports ancillary items in the transaction: one of its structures
        /// associates an ancillary item, still among the structure's items, with it.
        /// </summary>
        public static bool HasAncillaryItems(OrderTransaction orderTransaction, Item item)
        {
            if (orderTransaction == null || item == null)
            {
                return false;
            }

            return orderTransaction.Structures.Any(structure => GetAncillaryAssociations(structure, item)
                .Any(association => FindItem(structure, association.AncillaryItemsId) != null));
        }

        /// <summary>
        /// The supporting item is gone: each ancillary item it carried loses the quantity the
        /// association gave it (never below none), and the associations are taken off their
        /// structures.
        /// </summary>
        public static void AdjustAssociatedItemsQuantity(OrderTransaction orderTransaction, Item item)
        {
            if (orderTransaction == null || item == null)
            {
                return;
            }

            foreach (Structure structure in orderTransaction.Structures)
            {
                foreach (ItemsAssociation association in GetAncillaryAssociations(structure, item).ToList())
                {
                    Item ancillaryItem = FindItem(structure, association.AncillaryItemsId);
                    if (ancillaryItem != null)
                    {
                        ancillaryItem.UserQuantity = Math.Max(0f, ancillaryItem.UserQuantity - association.Quantity);
                    }

                    structure.ItemsAssociationCollection.Remove(association);
                }
            }
        }

        private static IEnumerable<ItemsAssociation> GetAncillaryAssociations(Structure structure, Item supportingItem)
        {
            return structure.ItemsAssociations.Where(association => association.SupportingItemsId == supportingItem.Id);
        }

        private static Item FindItem(Structure structure, Guid itemId)
        {
            return Instance.GetItems(structure).FirstOrDefault(candidate => candidate.Id == itemId);
        }
    }
}
