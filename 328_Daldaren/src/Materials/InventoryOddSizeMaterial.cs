/*
 * Holds an odd-size inventory material with species, grade, condition, treatment, density and
 * nominal width and depth added to the shared InventoryMaterial data. Items come from explicit
 * values, from a copy, or from an OddSizeHandle together with a parent TimberHandle or
 * RectangularEWPHandle. In that case the parent supplies species, grade, condition, treatment and
 * density, and the handle supplies the undersize dimensions. Update copies all seven fields after
 * base.Update, IsSame compares six of them and leaves density out, and Copy uses the copy
 * constructor. Among this class's own fields, Modified() is called only by the public setters,
 * including the copy constructor's Density assignment.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryOddSizeMaterial : InventoryMaterial, IInventoryOddSizeMaterial
    {
        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.OddSizeMaterial; }
        }

        /// <summary>
        /// Constructors assign MaterialType through the base setter, but this getter always returns
        /// OddSizeMaterial whatever was stored.
        /// </summary>
        public override MaterialType MaterialType
        {
            get { return MaterialType.OddSizeMaterial; }
        }

        /// <summary>
        /// All setters call Modified() before storing, even when the new value equals the old one.
        /// </summary>
        public string Species
        {
            get { return species; }
            set { Modified(); species = value; }
        }
        public string Grade
        {
            get { return grade; }
            set { Modified(); grade = value; }
        }

        public string Condition
        {
            get { return condition; }
            set { Modified(); condition = value; }
        }

        public string Treatment
        {
            get { return treatment; }
            set { Modified(); treatment = value; }
        }

        /// <summary>
        /// Density is stored, copied and set by Update, but is not checked by IsSame.
        /// </summary>
        public float Density
        {
            get { return density; }
            set { Modified(); density = value; }
        }
        public float NominalDepth
        {
            get { return nominalDepth; }
            set { Modified(); nominalDepth = value; }
        }
        public float NominalWidth
        {
            get { return nominalWidth; }
            set { Modified(); nominalWidth = value; }
        }

        #region Serialization

        /// <summary>
        /// Main serialization type for odd size data. Use "_version" to determine the version of persistence
        /// and deserialize accordingly. Version 0 of this serialize only contains the values specifically defined here, excluding
        /// additional material fields: species, grade, condition, treatment, nominalWidth, nominalDepth.
        /// </summary>
        private const byte _version = 0; // Change this when the serialization format is changed.

        #region Constructors
        // This constructor is used to deserialize values.
        private InventoryOddSizeMaterial(SerializationInfo info, StreamingContext context)
        {
            // The backing fields have no initializers, so the strings start as null and the floats
            // as 0 unless DataIn assigns them.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Starts the strings as empty rather than null and the nominal sizes at 0. Density is not
        /// assigned, so it stays 0.
        /// </summary>
        public InventoryOddSizeMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, ProductTags productTags, bool isPerm)
           : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            species = string.Empty;
            grade = string.Empty;
            condition = string.Empty;
            treatment = string.Empty;
            nominalDepth = 0;
            nominalWidth = 0;
        }

        /// <summary>
        /// Stores the given values as passed, with no unit conversion and no null check. Density
        /// stays 0.
        /// </summary>
        public InventoryOddSizeMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, ProductTags productTags, bool isPerm, string species, string grade, string condition, string treatment, float nominalWidth, float nominalDepth)
           : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            this.species = species;
            this.grade = grade;
            this.condition = condition;
            this.treatment = treatment;
            this.nominalWidth = nominalWidth;
            this.nominalDepth = nominalDepth;
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            // Runs base.Update first, so if src is another subclass the cast throws with the
            // shared fields already overwritten.
            var mat = (InventoryOddSizeMaterial)src;
            species = mat.species;
            grade = mat.grade;
            condition = mat.condition;
            treatment = mat.treatment;
            nominalWidth = mat.nominalWidth;
            // Density is copied here too, so an updated item takes the source density.
            density = mat.density;
            nominalDepth = mat.nominalDepth;
        }

        public InventoryOddSizeMaterial(InventoryOddSizeMaterial mat) : base(mat)
        {
            species = mat.species;
            grade = mat.grade;
            condition = mat.condition;
            treatment = mat.treatment;
            nominalWidth = mat.nominalWidth;
            nominalDepth = mat.nominalDepth;
            // Goes through the Density setter, so the new copy calls Modified() once, unlike the
            // other six fields, which are written directly.
            Density = mat.Density;
        }

        /// <summary>
        /// Builds from an OddSizeHandle and its timber parent. Dimensions come from the handle's
        /// undersize values via DistanceFromSuite, density comes via DensityFromSuite, and species
        /// comes from the parent's SpeciesAbbr. The manufacturer is always
        /// manufacturers.NonProprietary, with no lookup by ID.
        /// </summary>
        public InventoryOddSizeMaterial(OddSizeHandle mat, TimberHandle v5ParentMaterial, Manufacturers manufacturers)
            : base(mat)
        {
            this.MaterialType = MaterialType.OddSizeMaterial;
            this.MaterialCategory = MaterialCategory.OddSizeMaterial;
            this.Manufacturer = manufacturers.NonProprietary;
            this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.WidthUndersize);
            this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.DepthUndersize);
            this.nominalWidth = this.unitConverter.DistanceFromSuite(mat.NominalWidthUndersize);
            this.nominalDepth = this.unitConverter.DistanceFromSuite(mat.NominalDepthUndersize);
            this.species = v5ParentMaterial.SpeciesAbbr;
            this.grade = v5ParentMaterial.Grade;
            this.condition = v5ParentMaterial.Condition;
            this.treatment = v5ParentMaterial.Treatment;
            this.density = this.unitConverter.DensityFromSuite(v5ParentMaterial.Density);
        }
        /// <summary>
        /// Same as the timber overload, except that species comes from the parent's Species
        /// property rather than SpeciesAbbr.
        /// </summary>
        public InventoryOddSizeMaterial(OddSizeHandle mat, RectangularEWPHandle v5ParentMaterial, Manufacturers manufacturers)
            : base(mat)
        {
            this.MaterialType = MaterialType.OddSizeMaterial;
            this.MaterialCategory = MaterialCategory.OddSizeMaterial;
            this.Manufacturer = manufacturers.NonProprietary;
            this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.WidthUndersize);
            this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.DepthUndersize);
            this.nominalWidth = this.unitConverter.DistanceFromSuite(mat.NominalWidthUndersize);
            this.nominalDepth = this.unitConverter.DistanceFromSuite(mat.NominalDepthUndersize);
            this.species = v5ParentMaterial.Species;
            this.grade = v5ParentMaterial.Grade;
            this.condition = v5ParentMaterial.Condition;
            this.treatment = v5ParentMaterial.Treatment;
            this.density = this.unitConverter.DensityFromSuite(v5ParentMaterial.Density);
        }
        #endregion
      
        #region Miscellaneous Utilities

        /// <summary>
        /// Determines if all the odd size fields are the same.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material)) return false;
            // The cast assumes material is an InventoryOddSizeMaterial once base.IsSame passes.
            // Strings use value equality and the nominal sizes use exact float comparison, so 3.5
            // against 3.5000002 returns false.
            var mat = (InventoryOddSizeMaterial)material;
            if (species != mat.species) return false;
            if (grade != mat.grade) return false;
            if (condition != mat.condition) return false;
            if (treatment != mat.treatment) return false;
            if (nominalWidth != mat.nominalWidth) return false;
            if (nominalDepth != mat.nominalDepth) return false;
            return true;
        }

        /// <summary>
        /// Create a new copy of an odd size.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryOddSizeMaterial(this);
        }
        #endregion
        #endregion
        #region Members
        private string species;
        private string grade;
        private string condition;
        private string treatment;
        /// <summary>
        /// The only field here without a matching parameter in the explicit-value constructors.
        /// </summary>
        private float density;
        private float nominalDepth;
        private float nominalWidth;
        #endregion
    }
}
