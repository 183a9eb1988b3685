using System;
using System.Runtime.Serialization;
using LormeNix.Materials.ModelAccess;
using Daldaren.Serialization;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
    /// <summary>
    /// Inventory entry for a metal plate; the only field it adds over the base material is the
    /// plate type string.
    /// </summary>
    [Serializable]
    class InventoryMetalPlate : InventoryMaterial, IInventoryMetalPlate
    {
        private string _plateType;

        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.MetalPlate; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.MetalPlate; }
        }

        public string PlateType
        {
            get { return _plateType; }
            // Modified() runs before the assignment, so the change mark is raised even when the
            // new value equals the old one.
            set { Modified(); _plateType = value; }
        }

        #region Serialization

        /// <summary>
        /// Main serialization type for inventory metal plate data. Use "_version" to determine the version of persistence
        /// and deserialize accordingly. Version 0 of this serialize only contains the values specifically defined here, excluding
        /// material fields: _plateType.
        /// </summary>
        private const byte _version = 0; // Change this when the serialization format is changed.

        #region Constructors

        // This constructor is used to deserialize values.
        private InventoryMetalPlate(SerializationInfo info, StreamingContext context)
        {
            // Field values, including _plateType, are restored by the shared helper rather than
            // read by name here.
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryMetalPlate(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            // Without a plate type given, the field is set to the text "unknown" rather than left
            // null, so comparisons in IsSame see a string.
            _plateType = "unknown";
        }

        public InventoryMetalPlate(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm, string plateType
            )
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            _plateType = plateType;
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            // The cast throws InvalidCastException if src is another material kind; callers must
            // pass a metal plate.
            var mat = (InventoryMetalPlate)src;
            // Assigns the field directly, so unlike the property setter this does not call
            // Modified().
            _plateType = mat._plateType;
        }

        public InventoryMetalPlate(InventoryMetalPlate mat)
            : base(mat)
        {
            _plateType = mat._plateType;
        }

        /// <summary>
        /// Loads a plate from a database handle; width and length are converted from database units
        /// before being stored.
        /// </summary>
        public InventoryMetalPlate(PlateHandle mat, Manufacturers manufacturers) : base(mat)
        {
                _plateType = mat.Type;
                this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.Width);
                // The plate's length from the database is stored as ActualDepth.
                this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.Length);
                this.MaterialType = MaterialType.MetalPlate;
                this.MaterialCategory = MaterialCategory.MetalPlate;
                // The manufacturer is looked up by ID in the supplied collection instead of being
                // built from the handle.
                this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
            
        }

        #endregion
           
        #region Miscellaneous Utilities

        /// <summary>
        /// Determines if all the metal plate specific fields are the same.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material)) return false;
            // Same cast rule as Update: a material of another kind throws instead of returning
            // false.
            var mat = (InventoryMetalPlate)material;
            if (_plateType != mat._plateType) return false;
            return true;
        }

        /// <summary>
        /// Create a new copy of a metal plate.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryMetalPlate(this);
        }
        #endregion
        #endregion
    }
}
