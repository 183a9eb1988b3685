using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory concrete and masonry connector read from the materials model (ConcreteAndMasonryHandle).
    /// </summary>
    [Serializable]
    class InventoryConcreteAndMasonry : InventoryMaterial
    {
        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.ConcreteAndMasonry; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.ConcreteAndMasonry; }
        }

        private InventoryConcreteAndMasonry(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryConcreteAndMasonry(InventoryConcreteAndMasonry material)
            : base(material)
        {
        }

        public InventoryConcreteAndMasonry(ConcreteAndMasonryHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = unitConverter.DistanceFromSuite(mat.Depth);

            MaterialType = MaterialType.ConcreteAndMasonry;
            MaterialCategory = MaterialCategory.ConcreteAndMasonry;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryConcreteAndMasonry(this);
        }
    }
}
