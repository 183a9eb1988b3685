/*
 * Wraps an inventory material as a fixing product with a count and an inventory material Guid,
 * both set once in the constructor. The material is handed to the base class, and a private
 * serialization constructor forwards info and context to the base.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials;

namespace Daldaren.Materials
{
    [Serializable]
    public class FixingMaterialProduct : MaterialProductBase, IFixingMaterialProduct
    {
        /// <summary>
        /// A byte, so quantity can only be 0 to 255.
        /// </summary>
        private readonly byte _quantity;
        private readonly Guid _inventoryMaterialID;

        public FixingMaterialProduct(IInventoryMaterial material, byte quantity, Guid inventoryMaterialID)
            : base(material)
        {
            _quantity = quantity;
            _inventoryMaterialID = inventoryMaterialID;
        }

        #region IFixingMaterialProduct Members

        public byte Quantity
        {
            get { return _quantity; }
        }

        public Guid InventoryMaterialID
        {
            get { return _inventoryMaterialID; }
        }

        public bool IsFixing
        {
            // Always true, which marks the object as a fixing product to callers using the
            // interface.
            get { return true; }
        }

        #endregion


        #region Serialization

        private FixingMaterialProduct(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string ToString()
        {
            // Shows only the material's name, not the quantity or ID.
            return Material.Name;
        }
        #endregion
    }
}
