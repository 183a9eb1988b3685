/*
 * Models a user-defined insulation material with a thickness and a length, where the thickness
 * also serves as the material's depth and UDM thickness. The setters call Modified() and mirror
 * each value into the base class. Instances come from explicit values, from another insulation
 * material, or from a UDMInsulationHandle converted from suite units. Update, the copy constructor
 * and IsSame cast their argument to this type.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using Daldaren.Interfaces;

namespace Daldaren.Materials
{
    [Serializable]
    internal class InventoryUserDefinedInsulationMaterial : InventoryUserDefinedMaterial
    {
        /// <summary>
        /// Backs the ActualDepth and Thickness getters.
        /// </summary>
        float thickness;
        float length;

        const byte _version = 0;

        public override MaterialType MaterialType
        {
            get
            {
                return MaterialType.InsulationUDM;
            }
        }

        /// <summary>
        /// Hides only the base depth; width is not hidden here, so ActualWidth reads and writes the
        /// base value.
        /// </summary>
        public float ActualDepth
        {
            get
            {
                return thickness;
            }
            set
            {
                Modified();
                base.ActualDepth = value;
                thickness = value;
            }
        }

        /// <summary>
        /// Keeps thickness, UDMThickness and base.ActualDepth equal.
        /// </summary>
        public float Thickness
        {
            get
            {
                return thickness;
            }
            set
            {
                Modified();
                thickness = value;
                UDMThickness = value;
                base.ActualDepth = value;
            }
        }

        /// <summary>
        /// Mirrors the length into UDMLength.
        /// </summary>
        public float Length
        {
            get
            {
                return length;
            }
            set
            {
                Modified();
                length = value;
                UDMLength = value;
            }
        }

        /// <summary>
        /// Always 0, unlike ActualDepth.
        /// </summary>
        public float Depth
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Constructor for de-serialization.
        /// </summary>
        private InventoryUserDefinedInsulationMaterial(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// The depth becomes the thickness. For example, actualDepth 3.5 sets thickness,
        /// UDMThickness and base depth to 3.5, while length stays 0.
        /// </summary>
        public InventoryUserDefinedInsulationMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source,
                                                bool canBeRotated,  ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            this.Thickness = actualDepth;
        }

        /// <summary>
        /// actualDepth reaches the base first, but the Thickness setter then overwrites
        /// base.ActualDepth. For example, actualDepth 3.5 with thickness 3.0 ends with depth 3.0.
        /// </summary>
        public InventoryUserDefinedInsulationMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer,
                                          bool inInventory, string alternateID, bool notDisplayed, MaterialSource source,
            bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories,  ProductTags productTags, bool isPerm, UserDefinedMaterialShape shape,
            string product, float nominalWidth, float nominalDepth, string grade, float weight, float coverage, float length, float thickness, UserDefinedMaterialWeightUnit weightUnit, float plateOverlapLength, float spliceOverlapLength) : 
            base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm, shape, product, nominalWidth, nominalDepth, grade, weight, coverage, length, thickness)
        {
            this.Thickness = thickness;
            this.Length = length;
        }

        /// <summary>
        /// The base copies first; the cast throws InvalidCastException for another material type.
        /// Values are written through the setters so the mirrored base values refresh.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryUserDefinedInsulationMaterial srcMat = (InventoryUserDefinedInsulationMaterial)src;
            this.Thickness = srcMat.thickness;
            this.Length = srcMat.length;
        }

        /// <summary>
        /// Copies the fields through the setters, marking the copy modified.
        /// </summary>
        public InventoryUserDefinedInsulationMaterial(InventoryUserDefinedInsulationMaterial mat) : base(mat)
        {
            this.Thickness = mat.thickness;
            this.Length = mat.length;
        }

        /// <summary>
        /// This constructor is used when creating a material from what would have been in a proto-wall’s Protoassembly
        /// before the data was migrated to be only in the model access DB
        /// </summary>
        /// <param name="mat">The handle to the material to create this material from.</param>
        /// <param name="manufacturers">The manufacturers from inventory.</param>
        public InventoryUserDefinedInsulationMaterial(UDMInsulationHandle mat, Manufacturers manufacturers) : base(mat)
        {
            // The converted thickness sets base.ActualDepth through the setter; the next line
            // repeats that.
            this.Thickness = unitConverter.DistanceFromSuite(mat.Thickness);
            base.ActualDepth = thickness;
            this.Length = unitConverter.DistanceFromSuite(mat.Length);
            // Goes straight to the base width, since this class keeps no width of its own.
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            // Mass per area is converted with the pressure conversion.
            this.ProductWeight = unitConverter.PressureFromSuite(mat.MassPerArea);
            this.MaterialType = MaterialType.InsulationUDM;
            // Uses the Insulation category, where the fastener class uses UserDefinedMaterial.
            this.MaterialCategory = MaterialCategory.Insulation;
            this.Manufacturer = manufacturers.NonProprietary;
        }

        /// <summary>
        /// Thickness and length are compared with exact float equality after the base check.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
            {
                return false;
            }
            InventoryUserDefinedInsulationMaterial insMat = (InventoryUserDefinedInsulationMaterial)material;
            return (thickness == insMat.thickness) && length == insMat.length;
        }

        /// <summary>
        /// Copying goes through the copy constructor, so the copy is built from the fields of this
        /// instance.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryUserDefinedInsulationMaterial(this);
        }
    }
}
