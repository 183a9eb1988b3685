using System;
using Daldaren.Materials;
using Lormenix.Design;
using LormeNix.Foundation.Units;

namespace Daldaren.Engineering
{
    /// <summary>
    /// A product as the design engines take it: an inventory material with its plies and on-centre
    /// spacing (part 066 prices floor products through it). Lengths are held in internal units.
    /// </summary>
    public class Product : IProduct
    {
        private readonly float _onCenterSpacing;

        private Product(IInventoryMaterial inventoryMaterial, int plies, float onCenterSpacing)
        {
            MaterialDetails = new MaterialInfo(inventoryMaterial);
            Plies = plies;
            IsRotated = false;
            _onCenterSpacing = onCenterSpacing;
        }

        public static IProduct NewInstance(IInventoryMaterial inventoryMaterial, int plies, float onCenterSpacing)
        {
            return new Product(inventoryMaterial, plies, onCenterSpacing);
        }

        public IMaterialInfo MaterialDetails { get; }

        public int Plies { get; }

        public bool IsRotated { get; }

        public float OnCenterSpacing(LengthMeasurementUnit lengthUnit)
        {
            return FromInternal(_onCenterSpacing, lengthUnit);
        }

        private static float FromInternal(float value, LengthMeasurementUnit lengthUnit)
        {
            return value / UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f, lengthUnit);
        }

        /// <summary>
        /// The material of a product, taken from its inventory material; its cost is set by whoever
        /// prices it.
        /// </summary>
        public class MaterialInfo : IMaterialInfo
        {
            private readonly IInventoryMaterial _inventoryMaterial;

            public MaterialInfo(IInventoryMaterial inventoryMaterial)
            {
                _inventoryMaterial = inventoryMaterial;
            }

            public Guid ID => _inventoryMaterial.ID;

            public string MaterialID => _inventoryMaterial.AlternateID;

            public string Name => _inventoryMaterial.Name;

            public float Cost { get; set; }

            public Guid ManufacturersID => _inventoryMaterial.Manufacturer == null ? Guid.Empty : _inventoryMaterial.Manufacturer.ID;

            public float MaterialWidth(LengthMeasurementUnit lengthUnit)
            {
                return FromInternal(_inventoryMaterial.ActualWidth, lengthUnit);
            }

            public float MaterialDepth(LengthMeasurementUnit lengthUnit)
            {
                return FromInternal(_inventoryMaterial.ActualDepth, lengthUnit);
            }
        }
    }
}
