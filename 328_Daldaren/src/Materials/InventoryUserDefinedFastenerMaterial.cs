/*
 * Models a user-defined fastener material whose single diameter stands in for width, depth,
 * nominal sizes and UDM thickness, with a separate length and weight unit. Each setter calls
 * Modified() and then writes the value both to its own field and to the matching base-class value,
 * so the two views stay in step. Instances are built from explicit values, copied from another
 * fastener, or converted from a UDMFastenerHandle in suite units. Update, the copy constructor and
 * IsSame all cast their argument to this type.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using Daldaren.Interfaces;

namespace Daldaren.Materials
{
    [Serializable]
    internal class InventoryUserDefinedFastenerMaterial : InventoryUserDefinedMaterial, IInventoryUserDefinedFastenerMaterial
    {
        /// <summary>
        /// Single stored size: the ActualDepth, ActualWidth and Diameter getters all return this
        /// field.
        /// </summary>
        float diameter;
        float length;
        /// <summary>
        /// Only stored and copied; IsSame does not compare it.
        /// </summary>
        UserDefinedMaterialWeightUnit userDefinedMaterialWeightUnit;

        const byte _version = 0;

        /// <summary>
        /// Fixed to FastenerUDM whatever a base setter is given.
        /// </summary>
        public override MaterialType MaterialType
        {
            get
            {
                return MaterialType.FastenerUDM;
            }
        }

        /// <summary>
        /// Hides the base property; the setter writes both base.ActualDepth and diameter, so
        /// callers using a base reference and callers using this type read the same value.
        /// </summary>
        public float ActualDepth
        {
            get
            {
                return diameter;
            }
            set
            {
                Modified();
                base.ActualDepth = value;
                diameter = value;
            }
        }

        /// <summary>
        /// Writing the width also changes diameter, so ActualDepth and Diameter return the new
        /// width afterwards.
        /// </summary>
        public float ActualWidth
        {
            get
            {
                return diameter;
            }
            set
            {
                Modified();
                base.ActualWidth = value;
                diameter = value;
            }
        }

        /// <summary>
        /// Keeps diameter, UDMThickness and base.ActualDepth equal; base.ActualWidth is left as it
        /// was.
        /// </summary>
        public float Diameter
        {
            get
            {
                return diameter;
            }
            set
            {
                Modified();
                diameter = value;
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

        public UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit
        {
            get
            {
                return userDefinedMaterialWeightUnit;
            }
            set
            {
                Modified();
                userDefinedMaterialWeightUnit = value;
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
        private InventoryUserDefinedFastenerMaterial(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// No setter runs here, so diameter and length stay 0 and the ActualDepth and ActualWidth
        /// getters return 0 until they are assigned.
        /// </summary>
        public InventoryUserDefinedFastenerMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source,
                                           bool canBeRotated, ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
        }

        /// <summary>
        /// One diameter fills every size slot. For example, diameter 0.25 makes actual width and
        /// depth, nominal width and depth, and the last argument 0.25, with an empty grade and zero
        /// coverage.
        /// </summary>
        public InventoryUserDefinedFastenerMaterial(Guid id, string name, MaterialManufacturer manufacturer,
                                          bool inInventory, string alternateID, bool notDisplayed, MaterialSource source,
            bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, ProductTags productTags, bool isPerm, UserDefinedMaterialShape shape, 
            string product, float diameter, float length, float weight, UserDefinedMaterialWeightUnit weightUnit) : 
            base(id, name, diameter, diameter, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm, shape, product, diameter, diameter, string.Empty, weight, 0, length, diameter)
        {
            this.Diameter = diameter;
            this.Length = length;
            this.UserDefinedMaterialWeightUnit = weightUnit;
        }

        /// <summary>
        /// The base copies first; the cast throws InvalidCastException if src is another material
        /// type. Fields are read directly but written through the setters so the mirrored base
        /// values refresh.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryUserDefinedFastenerMaterial srcMat = (InventoryUserDefinedFastenerMaterial)src;
            this.Diameter = srcMat.diameter;
            this.Length = srcMat.length;
            this.UserDefinedMaterialWeightUnit = srcMat.userDefinedMaterialWeightUnit;
        }

        /// <summary>
        /// Same field-to-setter copy as Update, which also marks the new instance modified.
        /// </summary>
        public InventoryUserDefinedFastenerMaterial(InventoryUserDefinedFastenerMaterial mat) : base(mat)
        {
            this.Diameter = mat.diameter;
            this.Length = mat.length;
            this.UserDefinedMaterialWeightUnit = mat.userDefinedMaterialWeightUnit;
        }

        /// <summary>
        /// This constructor is used when creating a material from what would have been in a proto-wall’s Protoassembly
        /// before the data was migrated to be only in the model access DB
        /// </summary>
        /// <param name="mat">The handle to the material to create this material from.</param>
        /// <param name="manufacturers">The manufacturers from inventory.</param>
        public InventoryUserDefinedFastenerMaterial(UDMFastenerHandle mat, Manufacturers manufacturers) : base(mat)
        {
            // Converts from suite units before storing; the setter already sets base.ActualDepth.
            this.Diameter = unitConverter.DistanceFromSuite(mat.Diameter);
            base.ActualDepth = diameter;
            this.Length = unitConverter.DistanceFromSuite(mat.Length);
            this.Shape = UserDefinedMaterialShape.Fastener;
            // Converts the same value again, setting base.ActualWidth and rewriting diameter
            // unchanged.
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.Diameter);
            this.ProductWeight = unitConverter.PressureFromSuite(mat.Weight);
            this.MaterialType = MaterialType.FastenerUDM;
            this.MaterialCategory = MaterialCategory.UserDefinedMaterial;
            // Always uses the inventory's NonProprietary manufacturer rather than anything on the
            // handle.
            this.Manufacturer = manufacturers.NonProprietary;
        }

        /// <summary>
        /// Diameter and length are compared with exact float equality, so 0.5f and 0.5000001f count
        /// as different.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
            {
                return false;
            }
            InventoryUserDefinedFastenerMaterial fastMat = (InventoryUserDefinedFastenerMaterial)material;
            return (diameter == fastMat.diameter) && length == fastMat.length;
        }

        /// <summary>
        /// Copying goes through the copy constructor, so the copy is built from the fields of this
        /// instance.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryUserDefinedFastenerMaterial(this);
        }
    }
}
