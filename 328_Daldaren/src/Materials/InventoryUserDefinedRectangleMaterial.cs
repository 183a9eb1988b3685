/*
 * Represents a user-defined rectangular inventory material, adding a treatment condition, a
 * treated flag and a weight unit to the base user-defined state. Besides the general, copy and
 * deserialization constructors, four handle constructors convert suite values through
 * unitConverter. Timber and no-dimension handles supply separate nominal and actual sizes, the
 * engineered-wood handle reuses its actual sizes as nominal ones, and strip bracing uses width and
 * thickness for both. Most paths set the category to UserDefinedMaterial, but strip bracing sets
 * SteelBracing and the copy constructor keeps the source's category.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryUserDefinedRectangleMaterial : InventoryUserDefinedMaterial, IInventoryUserDefinedRectangleMaterial
    {
        public override MaterialType MaterialType
        {
            get
            {
                return MaterialType.RectangleUDM;
            }
        }
        
        /// <summary>
        /// The setters here call Modified before storing, so the flag is raised even for an
        /// unchanged value.
        /// </summary>
        public UserDefinedMaterialTreatment Condition
        {
            get
            {
                return this.condition;
            }
            set
            {
                this.Modified();
                this.condition = value;
            }
        }
        
        public bool Treated
        {
            get
            {
                return this.treated;
            }
            set
            {
                this.Modified();
                this.treated = value;
            }
        }
        
        public UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit
        {
            get
            {
                return this.userDefinedMaterialWeightUnit;
            }
            set
            {
                this.Modified();
                this.userDefinedMaterialWeightUnit = value;
            }
        }
        
        /// <summary>
        /// Always zero, whatever ActualDepth holds.
        /// </summary>
        public float Depth
        {
            get
            {
                return (float)0;
            }
        }
        
        UserDefinedMaterialTreatment condition;

        bool treated;

        UserDefinedMaterialWeightUnit userDefinedMaterialWeightUnit;

        const byte _version = 0;

        /// <summary>
        /// After the base restores state, legacy nominal dimensions are updated and the category is
        /// forced to UserDefinedMaterial. As a result, an object saved as SteelBracing comes back
        /// as UserDefinedMaterial.
        /// </summary>
        private InventoryUserDefinedRectangleMaterial(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            UpdateLegacyNominalDimensions();
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
        }

        /// <summary>
        /// Unlike the longer constructor, this one does not set MaterialCategory. Condition,
        /// treated and weight unit keep their defaults.
        /// </summary>
        public InventoryUserDefinedRectangleMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, String alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, Boolean isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
        }

        public InventoryUserDefinedRectangleMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, String alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, Boolean isPerm, UserDefinedMaterialShape shape, string product, float nominalWidth, float nominalDepth, String grade, float weight, float coverage, float length, float thickness, UserDefinedMaterialWeightUnit weightUnit, UserDefinedMaterialTreatment condition, bool treated)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm,
            shape, product, nominalWidth, nominalDepth, grade, weight, coverage, length, thickness)
        {
            // Writes the fields directly, so Modified is not called during construction.
            this.condition = condition;
            this.treated = treated;
            this.userDefinedMaterialWeightUnit = weightUnit;
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
        }

        /// <summary>
        /// src must be this class, or the cast throws after base.Update has run. The category is
        /// not touched here.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryUserDefinedRectangleMaterial rMat = (InventoryUserDefinedRectangleMaterial)src;
            this.condition = rMat.condition;
            this.treated = rMat.treated;
            this.userDefinedMaterialWeightUnit = rMat.userDefinedMaterialWeightUnit;
        }

        /// <summary>
        /// Copy constructor used by Copy; it also keeps the category of the source.
        /// </summary>
        public InventoryUserDefinedRectangleMaterial(InventoryUserDefinedRectangleMaterial mat)
            : base(mat)
        {
            this.condition = mat.condition;
            this.treated = mat.treated;
            this.userDefinedMaterialWeightUnit = mat.userDefinedMaterialWeightUnit;
            this.MaterialCategory = mat.MaterialCategory;
        }
        /// <summary>
        /// Timber handle: nominal and actual sizes are converted separately from suite units, and
        /// mass per length becomes a line load.
        /// </summary>
        public InventoryUserDefinedRectangleMaterial(LormeNix.Materials.ModelAccess.UDMRectangularTimberHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            this.Shape = UserDefinedMaterialShape.Rectangle;
            this.MaterialType = MaterialType.RectangleUDM;
              this.NominalWidth = unitConverter.DistanceFromSuite(mat.NominalWidth);
            this.NominalDepth = unitConverter.DistanceFromSuite(mat.NominalDepth);
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.ActualWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ActualDepth);
            this.Grade = mat.Grade;
            this.ProductWeight = unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
            // Treated is true only when Treatment has visible text other than exactly "-". Null,
            // "" and "-" give false, while " - " gives true because the exact comparison fails.
            this.treated = !string.IsNullOrWhiteSpace(mat.Treatment) && !string.Equals(mat.Treatment, "-");
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
            this.Manufacturer = manufacturers.NonProprietary;
        }

        /// <summary>
        /// Engineered-wood handle: the nominal sizes are taken from the actual ones, so both pairs
        /// end up equal.
        /// </summary>
        public InventoryUserDefinedRectangleMaterial(LormeNix.Materials.ModelAccess.UDMRectangularEWPHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            this.Shape = UserDefinedMaterialShape.Rectangle;
            this.MaterialType = MaterialType.RectangleUDM;
            this.NominalWidth = unitConverter.DistanceFromSuite(mat.ActualWidth);
            this.NominalDepth = unitConverter.DistanceFromSuite(mat.ActualDepth);
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.ActualWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ActualDepth);
            this.Grade = mat.Grade;
            this.ProductWeight = unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
            this.treated = !string.IsNullOrWhiteSpace(mat.Treatment) && !string.Equals(mat.Treatment, "-");
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
            this.Manufacturer = manufacturers.NonProprietary;
        }

        /// <summary>
        /// Uses the same mapping as the timber handle, reading from the no-dimension handle.
        /// </summary>
        public InventoryUserDefinedRectangleMaterial(LormeNix.Materials.ModelAccess.UDMRectangularNDHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            this.Shape = UserDefinedMaterialShape.Rectangle;
            this.MaterialType = MaterialType.RectangleUDM;
            this.NominalWidth = unitConverter.DistanceFromSuite(mat.NominalWidth);
            this.NominalDepth = unitConverter.DistanceFromSuite(mat.NominalDepth);
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.ActualWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ActualDepth);
            this.Grade = mat.Grade;
            this.ProductWeight = unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
            this.treated = !string.IsNullOrWhiteSpace(mat.Treatment) && !string.Equals(mat.Treatment, "-");
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
            this.Manufacturer = manufacturers.NonProprietary;
        }

        /// <summary>
        /// Strip bracing: width and thickness serve as both the nominal and the actual sizes, the
        /// category becomes SteelBracing, and UDMThickness is set as well. Treatment is not read,
        /// so treated stays false and condition keeps its default.
        /// </summary>
        public InventoryUserDefinedRectangleMaterial(LormeNix.Materials.ModelAccess.UDMStripBracingHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            this.Shape = UserDefinedMaterialShape.Rectangle;
            this.MaterialType = MaterialType.RectangleUDM;
            this.NominalWidth = unitConverter.DistanceFromSuite(mat.Width);
            this.NominalDepth = unitConverter.DistanceFromSuite(mat.Thickness);
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.Thickness);
            this.Grade = mat.Grade;
            this.ProductWeight = unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
            this.MaterialCategory = MaterialCategory.SteelBracing;
            this.Manufacturer = manufacturers.NonProprietary;
            this.UDMThickness = unitConverter.DistanceFromSuite(mat.Thickness);
        }

        /// <summary>
        /// The base comparison runs first and short-circuits; after it, material must be this
        /// class. The category is not part of this comparison.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
            {
                return false;
            }
            InventoryUserDefinedRectangleMaterial ightMaterial = (InventoryUserDefinedRectangleMaterial)material;
            return (this.condition == ightMaterial.condition && this.treated == ightMaterial.treated && this.userDefinedMaterialWeightUnit == ightMaterial.userDefinedMaterialWeightUnit);
        }

        /// <summary>
        /// Delegates to the copy constructor, which carries condition, treated and weight unit
        /// across.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryUserDefinedRectangleMaterial(this);
        }
    }
}
