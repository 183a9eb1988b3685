/*
 * Represents a user-defined flat sheet inventory material. It keeps its own thickness, length,
 * overlap lengths, weight unit and sheet type on top of the base user-defined state. Thickness
 * doubles as the shared depth: the Thickness and ActualDepth setters also write base.ActualDepth,
 * and Thickness and Length mirror their values into UDMThickness and UDMLength. The constructors,
 * Update and the copy constructor assign thickness and length through those setters, which keeps
 * the mirrored values in step. A sheet handle is converted from suite units, and ConvertSheetType
 * picks its sheet type from the grade first and the product type second.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryUserDefinedFlatMaterial : InventoryUserDefinedMaterial, IInventoryUserDefinedFlatMaterial
    {
        public override MaterialType MaterialType
        {
            get
            {
                return MaterialType.FlatUDM;
            }
        }
        
        /// <summary>
        /// Hides the base ActualDepth. Reads come from thickness, and writes go to both
        /// base.ActualDepth and thickness. Unlike Thickness, this setter does not update
        /// UDMThickness.
        /// </summary>
        public float ActualDepth
        {
            get
            {
                return this.thickness;
            }
            set
            {
                this.Modified();
                base.ActualDepth = value;
                this.thickness = value;
            }
        }
        
        /// <summary>
        /// Keeps thickness, UDMThickness and base.ActualDepth in step; setting 0.5 makes all three
        /// 0.5.
        /// </summary>
        public float Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                this.Modified();
                this.thickness = value;
                this.UDMThickness = new float?(value);
                base.ActualDepth = value;
            }
        }
        
        /// <summary>
        /// Also mirrors the value into UDMLength.
        /// </summary>
        public float Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.Modified();
                this.length = value;
                this.UDMLength = new float?(value);
            }
        }
        
        public float PlateOverlapLength
        {
            get
            {
                return this.plateOverlapLength;
            }
            set
            {
                this.Modified();
                this.plateOverlapLength = value;
            }
        }
        
        public float SpliceOverlapLength
        {
            get
            {
                return this.spliceOverlapLength;
            }
            set
            {
                this.Modified();
                this.spliceOverlapLength = value;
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
        
        public SheetMaterialType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.Modified();
                this.type = value;
            }
        }
        
        /// <summary>
        /// Always zero, whatever thickness or ActualDepth hold.
        /// </summary>
        public float Depth
        {
            get
            {
                return (float)0;
            }
        }
        
        /// <summary>
        /// Starts as CompPly. The general constructors leave it there; only the Type setter,
        /// Update, the copy constructor and the handle constructor change it.
        /// </summary>
        SheetMaterialType type = SheetMaterialType.CompPly;
        
        float thickness;

        float length;

        float plateOverlapLength;

        float spliceOverlapLength;

        UserDefinedMaterialWeightUnit userDefinedMaterialWeightUnit;

        const byte _version = 0;

        private InventoryUserDefinedFlatMaterial(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Routes actualDepth through Thickness, so thickness, UDMThickness and base.ActualDepth
        /// all hold that value.
        /// </summary>
        public InventoryUserDefinedFlatMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, String alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, Boolean isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            this.Thickness = actualDepth;
        }

        public InventoryUserDefinedFlatMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, String alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, ProductTags productTags, Boolean isPerm, UserDefinedMaterialShape shape, string product, float nominalWidth, float nominalDepth, String grade, float weight, float coverage, float length, float thickness, UserDefinedMaterialWeightUnit weightUnit, float plateOverlapLength, float spliceOverlapLength)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm,
            shape, product, nominalWidth, nominalDepth, grade, weight, coverage, length, thickness)
        {
            // The Thickness setter overwrites base.ActualDepth, so the thickness argument wins
            // over actualDepth. For example, actualDepth 0.75 with thickness 0.5 leaves
            // ActualDepth at 0.5. The sheet type stays CompPly here.
            this.Thickness = thickness;
            this.Length = length;
            this.plateOverlapLength = plateOverlapLength;
            this.spliceOverlapLength = spliceOverlapLength;
            this.userDefinedMaterialWeightUnit = weightUnit;
        }

        /// <summary>
        /// src must be this class, or the cast throws after base.Update has run. Thickness and
        /// Length go through their setters, so Modified fires and the mirrored values are
        /// refreshed; the remaining fields are assigned directly.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryUserDefinedFlatMaterial fMat = (InventoryUserDefinedFlatMaterial)src;
            this.Thickness = fMat.thickness;
            this.Length = fMat.length;
            this.plateOverlapLength = fMat.plateOverlapLength;
            this.spliceOverlapLength = fMat.spliceOverlapLength;
            this.userDefinedMaterialWeightUnit = fMat.userDefinedMaterialWeightUnit;
            this.type = fMat.type;
        }

        public InventoryUserDefinedFlatMaterial(InventoryUserDefinedFlatMaterial mat)
            : base(mat)
        {
            // Using the setters marks the new copy as modified and refreshes UDMThickness,
            // UDMLength and base.ActualDepth from the source.
            this.Thickness = mat.thickness;
            this.Length = mat.length;
            this.plateOverlapLength = mat.plateOverlapLength;
            this.spliceOverlapLength = mat.spliceOverlapLength;
            this.userDefinedMaterialWeightUnit = mat.userDefinedMaterialWeightUnit;
            this.type = mat.type;
        }

        /// <summary>
        /// Builds from a sheet handle. Thickness, length and width are converted from suite units,
        /// and the weight is converted from mass per area, so ProductWeight here is an area load
        /// rather than a line load.
        /// </summary>
        public InventoryUserDefinedFlatMaterial(LormeNix.Materials.ModelAccess.UDMSheetHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            this.Thickness = unitConverter.DistanceFromSuite(mat.Thickness);
            base.ActualDepth = this.thickness;
            this.Length = unitConverter.DistanceFromSuite(mat.Length);
            // The grade is checked before the product type; see ConvertSheetType.
            this.type = ConvertSheetType(mat.ProductType, mat.Grade);
            this.Shape = UserDefinedMaterialShape.Flat;
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            this.Grade = mat.Grade;
            this.ProductWeight = unitConverter.AreaLoadFromSuiteMassPerArea(mat.MassPerArea);
            this.MaterialType = MaterialType.FlatUDM;
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
            this.Manufacturer = manufacturers.NonProprietary;
        }

        /// <summary>
        /// The base comparison runs first and short-circuits. After it, thickness, length, both
        /// overlap lengths and sheet type are compared, using exact float equality.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
            {
                return false;
            }
            InventoryUserDefinedFlatMaterial ightMaterial = (InventoryUserDefinedFlatMaterial)material;
            return (this.thickness == ightMaterial.thickness && this.length == ightMaterial.length && this.plateOverlapLength == ightMaterial.plateOverlapLength && this.spliceOverlapLength == ightMaterial.spliceOverlapLength && this.type == ightMaterial.type);
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryUserDefinedFlatMaterial(this);
        }

        /// <summary>
        /// The grade wins when it exactly matches one of the listed strings, case included, so
        /// grade "OSB3" with product type Plywood gives OSB3. Otherwise the product type decides: a
        /// grade of "osb" or null matches no case and falls through, and Plywood then gives
        /// Plywood.
        /// </summary>
        private static SheetMaterialType ConvertSheetType(LormeNix.Materials.Common.SheetProductType s, string grade)
        {
            switch (grade)
            {
                case "OSB":
                    return SheetMaterialType.OSB;
                case "OSB2":
                    return SheetMaterialType.OSB2;
                case "OSB3":
                    return SheetMaterialType.OSB3;
                case "OSB4":
                    return SheetMaterialType.OSB4;
                case "P4":
                    return SheetMaterialType.P4;
                case "P5":
                    return SheetMaterialType.P5;

            }
            // Product types not listed, including values outside the enum, map to Other.
            switch (s)
            {
                case LormeNix.Materials.Common.SheetProductType.Chipboard: return SheetMaterialType.Chipboard;
                case LormeNix.Materials.Common.SheetProductType.ComplySheet: return SheetMaterialType.CompPly;
                case LormeNix.Materials.Common.SheetProductType.GypsumBoard: return SheetMaterialType.Gypsum;
                case LormeNix.Materials.Common.SheetProductType.OrientedStrandBoard: return SheetMaterialType.OSB;
                case LormeNix.Materials.Common.SheetProductType.Plywood: return SheetMaterialType.Plywood;
                case LormeNix.Materials.Common.SheetProductType.WaferBoard: return SheetMaterialType.Waferboard;
                case LormeNix.Materials.Common.SheetProductType.None: return SheetMaterialType.None;
                default: return SheetMaterialType.Other;
            }
        }
    }
}
