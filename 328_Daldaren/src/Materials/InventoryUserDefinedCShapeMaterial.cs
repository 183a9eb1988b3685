/*
 * Represents a user-defined C-shaped inventory material. It adds flange depth, web thickness and a
 * weight unit to the shared user-defined state held by the base class. Objects come from the
 * general constructors, from a copy, from deserialization, or from a C-shape handle whose suite
 * values are converted by unitConverter. Update and the copy constructor carry the three extra
 * fields across. IsSame compares them once the base comparison passes, and Copy goes through the
 * copy constructor.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryUserDefinedCShapeMaterial : InventoryUserDefinedMaterial, IInventoryUserDefinedCShapeMaterial
    {
        /// <summary>
        /// Always reports CShapeUDM, even after the handle constructor assigns MaterialType through
        /// the base setter.
        /// </summary>
        public override MaterialType MaterialType
        {
            get
            {
                return MaterialType.CShapeUDM;
            }
        }
        
        /// <summary>
        /// The setters here call Modified before storing, so a change is flagged even when the new
        /// value equals the old one.
        /// </summary>
        public float FlangeDepth
        {
            get
            {
                return this.flangeDepth;
            }
            set
            {
                this.Modified();
                this.flangeDepth = value;
            }
        }
        
        public float WebThickness
        {
            get
            {
                return this.webThickness;
            }
            set
            {
                this.Modified();
                this.webThickness = value;
            }
        }
        
        public UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit
        {
            get
            {
                return this.weightUnit;
            }
            set
            {
                this.Modified();
                this.weightUnit = value;
            }
        }
        
        /// <summary>
        /// Always returns zero and does not read ActualDepth or flangeDepth.
        /// </summary>
        public float Depth
        {
            get
            {
                return (float)0;
            }
        }
        
        /// <summary>
        /// Starts at a large negative value (about -3.4e38) until a constructor or Update assigns
        /// it. The shorter general constructor leaves it at this value.
        /// </summary>
        float flangeDepth = (float)-3.40282349998532E+38;

        float webThickness = (float)-3.40282349998532E+38;

        UserDefinedMaterialWeightUnit weightUnit;

        const byte _version = 0;

        /// <summary>
        /// Deserialization constructor; only the base restores state here.
        /// </summary>
        private InventoryUserDefinedCShapeMaterial(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Leaves flange depth and web thickness at their starting values and the weight unit at
        /// its enum default.
        /// </summary>
        public InventoryUserDefinedCShapeMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, String alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, Boolean isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
        }

        public InventoryUserDefinedCShapeMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, String alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, ProductTags productTags, Boolean isPerm, UserDefinedMaterialShape shape, string product, float nominalWidth, float nominalDepth, String grade, float weight, float coverage, float length, float thickness, UserDefinedMaterialWeightUnit weightUnit, bool treated, float flangeDepth, float webThickness, float capWidth, float capThickness)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm,
            shape, product, nominalWidth, nominalDepth, grade, weight, coverage, length, thickness)
        {
            // Writes the fields directly, so Modified is not called during construction.
            this.flangeDepth = flangeDepth;
            this.webThickness = webThickness;
            this.weightUnit = weightUnit;
        }

        /// <summary>
        /// src must be this class, or the cast throws after base.Update has already copied the
        /// shared fields. The three fields are assigned directly, so Modified is not called for
        /// them.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryUserDefinedCShapeMaterial rMat = (InventoryUserDefinedCShapeMaterial)src;
            this.flangeDepth = rMat.flangeDepth;
            this.webThickness = rMat.webThickness;
            this.weightUnit = rMat.weightUnit;
        }

        public InventoryUserDefinedCShapeMaterial(InventoryUserDefinedCShapeMaterial mat)
            : base(mat)
        {
            this.flangeDepth = mat.flangeDepth;
            this.webThickness = mat.webThickness;
            this.weightUnit = mat.weightUnit;
            // Sets Manufacturer explicitly from the source after the base copy.
            this.Manufacturer = mat.Manufacturer;
        }

        /// <summary>
        /// Builds from a C-shape handle. Widths, depths and weight are converted from suite units
        /// by unitConverter, the weight unit is fixed to pounds per lineal foot, and the
        /// manufacturer is the non-proprietary one taken from manufacturers.
        /// </summary>
        public InventoryUserDefinedCShapeMaterial(LormeNix.Materials.ModelAccess.UDMCShapeHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            this.Shape = UserDefinedMaterialShape.CShape;
            this.ActualWidth =  unitConverter.DistanceFromSuite(mat.ManufactureWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ManufactureDepth);
            this.Grade = mat.Grade;
            this.ProductWeight = unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
            this.flangeDepth = unitConverter.DistanceFromSuite(mat.FlangeDepth);
            this.webThickness = unitConverter.DistanceFromSuite(mat.WebThickness);
            this.weightUnit = UserDefinedMaterialWeightUnit.PoundsPerLinealFoot;
            this.MaterialType = MaterialType.CShapeUDM;
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
            this.Manufacturer = manufacturers.NonProprietary;
        }

        /// <summary>
        /// The base comparison runs first and short-circuits; only then is material cast, so it
        /// must be this class by that point. Floats are compared exactly, so 2.5f and 2.5000002f
        /// count as different.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
            {
                return false;
            }
            InventoryUserDefinedCShapeMaterial ightMaterial = (InventoryUserDefinedCShapeMaterial)material;
            return (this.flangeDepth == ightMaterial.flangeDepth && this.webThickness == ightMaterial.webThickness && this.weightUnit == ightMaterial.weightUnit);
        }

        /// <summary>
        /// Delegates to the copy constructor, so the three C-shape fields travel with the copy.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryUserDefinedCShapeMaterial(this);
        }
    }
}
