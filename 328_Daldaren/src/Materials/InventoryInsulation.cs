/*
 * Models an insulation inventory material that adds length, thickness and a manufacturer ID to the
 * shared InventoryMaterial fields. It is built from a suite InsulationHandle, copied, or restored
 * from binary serialization, and its Update, IsSame and Copy extend the base versions with the
 * three extra fields.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Manufacturing;
using Daldaren.Serialization;
using Daldaren.Shared;
using MA = LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
	[Serializable]
	class InventoryInsulation : InventoryMaterial, IInventoryInsulation
    {
        public InventoryInsulation(InventoryInsulation material)
            : base(material)
        {
            // The base constructor already copied the shared fields; Update copies them again
            // along with length, thickness and manufacturer ID, and leaves the instance marked
            // modified.
            Update(material);
        }

        /// <summary>
        /// Distances are converted from suite units. The handle gives no depth, so ActualDepth is
        /// 0, and the manufacturer ID stays empty.
        /// </summary>
        public InventoryInsulation(MA.InsulationHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            _length = unitConverter.DistanceFromSuite(mat.Length);
            _thickness = unitConverter.DistanceFromSuite(mat.Thickness);
            _manufacturerID = Guid.Empty;
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = 0f;
            MaterialType = MaterialType.Insulation;
            MaterialCategory = MaterialCategory.Insulation;
            // Looking up Guid.Empty falls back to the non-proprietary manufacturer when no entry
            // matches it.
            Manufacturer = FindMatchingManufacturer(manufacturers, Guid.Empty);
        }

        private float _length;
        private float _thickness;
        private Guid _manufacturerID;

        private InventoryInsulation(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override MaterialCategory MaterialCategory {
            get { return MaterialCategory.Insulation; }
        }

        public override MaterialType MaterialType {
            get { return MaterialType.Insulation; }
        }

        public float Length {
            get { return _length; }
        }

        public float Thickness {
            get { return _thickness; }
        }

        public Guid ManufacturerID
        {
            get { return _manufacturerID; }
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);

            // A source that isn't insulation updates only the shared fields.
            InventoryInsulation material = src as InventoryInsulation;
            if (null != material)
            {
                _length = material._length;
                _thickness = material._thickness;
                _manufacturerID = material._manufacturerID;
            }
        }

        internal override bool IsSame(InventoryMaterial src)
        {
            // A material that isn't insulation is never the same. Length and thickness are
            // compared within Units.ToleranceDistance rather than exactly.
            InventoryInsulation inventoryMaterial = src as InventoryInsulation;
            if (null == inventoryMaterial)
                return false;

            if (!base.IsSame(inventoryMaterial))
                return false;

            return _manufacturerID == inventoryMaterial._manufacturerID && _length.IsEqual(inventoryMaterial._length, Units.ToleranceDistance) &&
                   _thickness.IsEqual(inventoryMaterial._thickness, Units.ToleranceDistance);
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryInsulation(this);
        }
	}
}
