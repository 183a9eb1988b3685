using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// Inventory entry for a nail plate; the only field it adds over the base material is the plate
    /// type string.
    /// </summary>
    [Serializable]
    class InventoryNailPlate : InventoryMaterial, IInventoryNailPlate
    {
        private string _plateType;

        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.NailPlate; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.NailPlate; }
        }

        public string PlateType
        {
            get { return _plateType; }
            // Modified() runs before the assignment, even when the value does not change.
            set { Modified(); _plateType = value; }
        }

        #region Serialization

        /// <summary>
        /// Main serialization type for nail plate data. Use "_version" to determine the version of persistence
        /// and deserialize accordingly. Version 0 of this serialize only contains the values specifically defined here, excluding
        /// material fields: _plateType.
        /// </summary>
        private const byte _version = 0; // Change this when the serialization format is changed.

        #region Constructors

        // This constructor is used to deserialize values.
        private InventoryNailPlate(SerializationInfo info, StreamingContext context)
        {
            // Field values, including _plateType, are restored by the shared helper.
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryNailPlate(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            // Without a plate type given, the field is set to the text "unknown" rather than left
            // null.
            _plateType = "unknown";
        }

        public InventoryNailPlate(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated,
            ProductTags productTags, bool isPerm, string plateType
            )
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            _plateType = plateType;
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            // The cast throws if src is not a nail plate.
            var mat = (InventoryNailPlate)src;
            // Assigns the field directly, so no Modified() call is made here.
            _plateType = mat._plateType;
        }

        public InventoryNailPlate(InventoryNailPlate mat)
            : base(mat)
        {
            _plateType = mat._plateType;
        }

        /// <summary>
        /// Loads a nail plate from a database handle; widths are converted from database units and
        /// the manufacturer is found by ID.
        /// </summary>
        public InventoryNailPlate(NailPlateHandle mat, Manufacturers manufacturers) : base(mat)
        {
            // The plate type is taken from the text form of the handle's base MaterialType, not
            // from a plate type field on the handle.
            _plateType = ((MaterialHandle)mat).MaterialType.ToString();
            this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.Width);
            // The plate's length from the database is stored as ActualDepth.
            this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.Length);
            this.MaterialType = MaterialType.NailPlate;
            this.MaterialCategory = MaterialCategory.NailPlate;
            this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }
        #endregion

        #region Miscellaneous Utilities

        /// <summary>
        /// Determines if all the nail plate specific fields are the same.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material)) return false;
            // A material of another kind throws here instead of returning false.
            var mat = (InventoryNailPlate)material;
            if (_plateType != mat._plateType) return false;
            return true;
        }

        /// <summary>
        /// Create a new copy of a nail plate.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryNailPlate(this);
        }
        #endregion
        #endregion
    }
}
