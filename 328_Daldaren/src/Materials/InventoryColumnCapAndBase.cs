using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory column cap or base read from the materials model (ColumnCapAndBaseHandle).
    /// </summary>
    [Serializable]
    class InventoryColumnCapAndBase : InventoryMaterial
    {
        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.ColumnCapBase; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.ColumnCapAndBase; }
        }

        private InventoryColumnCapAndBase(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryColumnCapAndBase(InventoryColumnCapAndBase material)
            : base(material)
        {
        }

        public InventoryColumnCapAndBase(ColumnCapAndBaseHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = unitConverter.DistanceFromSuite(mat.Height);

            MaterialType = MaterialType.ColumnCapAndBase;
            MaterialCategory = MaterialCategory.ColumnCapBase;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryColumnCapAndBase(this);
        }
    }
}
