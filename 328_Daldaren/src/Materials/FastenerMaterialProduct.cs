/*
 * Wraps an inventory material as a fastener product that also carries a count and a fastener Guid,
 * both fixed at construction. The material goes to the base class, and the type is marked
 * serializable with a private deserialization constructor.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials;

namespace Daldaren.Materials
{
    [Serializable]
    public class FastenerMaterialProduct : MaterialProductBase, IFastenerMaterialProduct
    {
        /// <summary>
        /// Held as a byte, so a quantity can only be 0 to 255.
        /// </summary>
        private readonly byte _quantity;
        private readonly Guid _fastenerID;

        public FastenerMaterialProduct(IInventoryMaterial material, byte quantity, Guid fastenerId)
            : base(material)
        {
            _quantity = quantity;
            _fastenerID = fastenerId;
        }

        #region IFastenerMaterialProduct Members

        public byte Quantity
        {
            get { return _quantity; }
        }

        public Guid FastenerId
        {
            get { return _fastenerID; }
        }

        public bool IsFastener
        {
            // Constant true, so code holding only the interface can tell fastener products apart.
            get { return true; }
        }

        #endregion


        #region Serialization

        private FastenerMaterialProduct(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string ToString()
        {
            // Display text is the wrapped material's name alone; quantity and ID are left out.
            return Material.Name;
        }
        #endregion
    }
}
