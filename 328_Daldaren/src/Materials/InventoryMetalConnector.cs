using System;
using System.Runtime.Serialization;

using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory metal connector (a hanger and its kin): a material of a connector series with
    /// a weight.
    /// </summary>
    [Serializable]
    abstract class InventoryMetalConnector : InventoryMaterial, IInventoryMetalConnector
    {
        private string _series = string.Empty;
        private float _weight;

        protected InventoryMetalConnector()
        {
        }

        protected InventoryMetalConnector(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer,
            bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
        }

        protected InventoryMetalConnector(InventoryMetalConnector mat)
            : base(mat)
        {
            _series = mat._series;
            _weight = mat._weight;
        }

        protected InventoryMetalConnector(MaterialHandle mat, string series, float weight)
            : base(mat)
        {
            _series = series ?? string.Empty;
            _weight = weight;
        }

        public string Series { get { return _series; } }

        public float ProductWeight { get { return _weight; } }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryMetalConnector mat = src as InventoryMetalConnector;
            if (mat != null)
            {
                _series = mat._series;
                _weight = mat._weight;
            }
        }

        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material)) return false;
            InventoryMetalConnector mat = material as InventoryMetalConnector;
            return mat != null && _series == mat._series && _weight == mat._weight;
        }
    }
}
