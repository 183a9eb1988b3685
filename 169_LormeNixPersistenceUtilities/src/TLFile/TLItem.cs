namespace LormeNix.Persistence.Utilities.TLFile
{
    /// <summary>Item Type: one of <see cref="TLItemType"/>.</summary>
    public partial class TLItem
    {
        private TLItemType itemType;
        private string name;
        private int quantity;
        /// <summary>
        /// Package is set only for items read from the Trusses section.
        /// </summary>
        private string package; // Extra meaningful item in TrussList items section

        /// <summary>Gets the type of item.  <see cref="TLItemType"/>.</summary>
        public TLItemType ItemType { get { return itemType; } internal set { itemType = value; } }

        /// <summary>Gets the name of the item.</summary>
        public string Name { get { return name; } internal set { name = value; } }

        /// <summary>Gets the quantity of the item.</summary>
        public int Quantity { get { return quantity; } internal set { quantity = value; } }

        /// <summary>Gets the name of the related package for this item, if any.</summary>
        public string Package { get { return package; } internal set { package = value; } }

        /// <summary>Instantiates a new object of <see cref="TLItem"/>.</summary>
        /// <param name="tlItemType">The item type, <see cref="TLItemType"/>.</param>
        /// <param name="itemName">The name of the item.</param>
        /// <param name="itemQuantity">The item quantity.</param>
        public TLItem(TLItemType tlItemType, string itemName, int itemQuantity)
        {
            itemType = tlItemType;
            name = itemName;
            quantity = itemQuantity;
        }

        /// <summary>Overrides the ToString method.</summary>
        public override string ToString()
        {
            // Package is not included in this text.
            return string.Format("Item: \"{0}\" - Type: {1} - ({2})", name, itemType, quantity);
        }
    }
}
