using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// An item's volumes and weight as the projects screens (part 182) and the costing API (153)
    /// refresh them after a piece's length or a component's parts changed: the item's values are
    /// those of one item, built from its own pieces (each piece's values counted once per piece in
    /// the item) and, for a component item, from its child component items (each counted once per
    /// child in the parent).
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// Sets <see cref="Item.ActualVolume"/>, <see cref="Item.NominalVolume"/>
        /// and <see cref="Item.Weight"/> of the item from its pieces and child component items.
        /// The pieces' own values must be current (callers refresh a changed piece first); child
        /// component items are refreshed here before they are added in. The shipping volume is
        /// left as it is.
        /// </summary>
        public static void CalculateVolumesAndWeight(Item item)
        {
            if (item == null)
            {
                return;
            }

            double actualVolume = 0d;
            double nominalVolume = 0d;
            double weight = 0d;

            if (item.Pieces != null)
            {
                foreach (Piece piece in item.Pieces.Where(p => p != null))
                {
                    actualVolume += piece.ActualVolume * piece.Quantity;
                    nominalVolume += piece.NominalVolume * piece.Quantity;
                    weight += piece.Weight * piece.Quantity;
                }
            }

            ComponentItem componentItem = item as ComponentItem;
            if (componentItem != null && componentItem.ComponentItemsCollection != null)
            {
                foreach (ComponentItem child in componentItem.ComponentItemsCollection.Where(c => c != null && !ReferenceEquals(c, item)))
                {
                    CalculateVolumesAndWeight(child);
                    actualVolume += child.ActualVolume * child.TotalQuantity;
                    nominalVolume += child.NominalVolume * child.TotalQuantity;
                    weight += child.Weight * child.TotalQuantity;
                }
            }

            item.ActualVolume = actualVolume;
            item.NominalVolume = nominalVolume;
            item.Weight = weight;
        }
    }
}
