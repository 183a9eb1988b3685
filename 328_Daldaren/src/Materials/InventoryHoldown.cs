using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory holdown read from the materials model (HoldownHandle), with the group and
    /// height that a placed holdown reports.
    /// </summary>
    [Serializable]
    class InventoryHoldown : InventoryMaterial, IHoldown
    {
        private HoldownGroup _connectorGroup;
        private float _height;

        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.Holdown; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.Holdown; }
        }

        public HoldownGroup ConnectorGroup { get { return _connectorGroup; } }

        public float Height { get { return _height; } }

        private InventoryHoldown(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryHoldown(InventoryHoldown material)
            : base(material)
        {
            _connectorGroup = material._connectorGroup;
            _height = material._height;
        }

        public InventoryHoldown(HoldownHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            // The model's group values are in the same order as HoldownGroup.
            _connectorGroup = (HoldownGroup)(int)mat.ConnectorGroup;
            _height = unitConverter.DistanceFromSuite(mat.Height);
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = unitConverter.DistanceFromSuite(mat.Depth);

            MaterialType = MaterialType.Holdown;
            MaterialCategory = MaterialCategory.Holdown;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryHoldown mat = src as InventoryHoldown;
            if (mat != null)
            {
                _connectorGroup = mat._connectorGroup;
                _height = mat._height;
            }
        }

        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material)) return false;
            InventoryHoldown mat = material as InventoryHoldown;
            return mat != null && _connectorGroup == mat._connectorGroup && _height == mat._height;
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryHoldown(this);
        }
    }
}
