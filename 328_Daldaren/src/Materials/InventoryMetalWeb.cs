using LormeNix.Materials.ModelAccess;
using Daldaren.Serialization;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// Inventory entry for a metal web; it keeps no fields beyond the base material.
    /// </summary>
    [Serializable]
    class InventoryMetalWeb : InventoryMaterial, IInventoryMetalWeb
    {
        #region Globals
        public override MaterialCategory MaterialCategory { get { return MaterialCategory.MetalWeb; } }
        public override MaterialType MaterialType { get { return MaterialType.MetalWeb; } }

        #endregion
        #region Serialization

        /// <summary>
        /// Main serialization type for inventary metal web data. Use "_version" to determine the version of persistence
        /// and deserialize accordingly. Version 0 of this serialize only contains the values specifically defined here.
        /// </summary>
        private const byte _version = 0; // Change this when the serialization format is changed.

        #region Constructors
        // This constructor is used to deserialize values.
        private InventoryMetalWeb(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// notDisplayed and applicationCategories are accepted but not passed to the base
        /// constructor or stored.
        /// </summary>
        public InventoryMetalWeb(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, ProductTags productTags, bool isPerm)
           : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        { }



        /// <summary>
        /// standardChordDepth, teethClusterLength and points are accepted but not stored by this
        /// class.
        /// </summary>
        public InventoryMetalWeb(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, ProductTags productTags, bool isPerm, float standardChordDepth, float teethClusterLength, PointF[] points)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {}

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
        }

        public InventoryMetalWeb(InventoryMetalWeb mat) : base(mat)
        {
        }

        
        #endregion

        /// <summary>
        /// Loads a web from a database handle; the web length becomes ActualWidth and its depth
        /// becomes ActualDepth, both converted from database units.
        /// </summary>
        public InventoryMetalWeb(MetalWebHandle mat, Manufacturers manufacturers) : base(mat)
        {
            this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.Length);
            this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.Depth);
            this.MaterialType = MaterialType.MetalWeb;
            this.MaterialCategory = MaterialCategory.MetalWeb;
            // The manufacturer comes from a lookup by ID in the supplied collection.
            this.Manufacturer = this.FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }
        #region Miscellaneous Utilities

        /// <summary>
        /// Determines if all the inventory metal web fields are the same.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            // With no own fields, the result depends only on the base comparison.
            if (!base.IsSame(material)) return false;
            return true;
        }

        /// <summary>
        /// Create a new copy of an inventory metal web.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryMetalWeb(this);
        }
        #endregion
        #endregion
    }
}
