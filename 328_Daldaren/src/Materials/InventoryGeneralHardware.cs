using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory general hardware item read from the materials model (GeneralHardwareHandle),
    /// which has no sizes.
    /// </summary>
    [Serializable]
    class InventoryGeneralHardware : InventoryMaterial
    {
        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.GeneralHardware; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.GeneralHardware; }
        }

        private InventoryGeneralHardware(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryGeneralHardware(InventoryGeneralHardware material)
            : base(material)
        {
        }

        public InventoryGeneralHardware(GeneralHardwareHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            MaterialType = MaterialType.GeneralHardware;
            MaterialCategory = MaterialCategory.GeneralHardware;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryGeneralHardware(this);
        }
    }
}
