using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory truss and rafter tie-down read from the materials model (TrussAndRafterTiedownHandle).
    /// </summary>
    [Serializable]
    class InventoryTiedown : InventoryMaterial
    {
        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.Tiedown; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.Tiedown; }
        }

        private InventoryTiedown(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryTiedown(InventoryTiedown material)
            : base(material)
        {
        }

        public InventoryTiedown(TrussAndRafterTiedownHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = unitConverter.DistanceFromSuite(mat.Depth);

            MaterialType = MaterialType.Tiedown;
            MaterialCategory = MaterialCategory.Tiedown;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryTiedown(this);
        }
    }
}
