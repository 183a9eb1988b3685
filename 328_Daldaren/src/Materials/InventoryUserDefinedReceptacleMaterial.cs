/*
 * Models a user-defined receptacle inventory material by adding a length, a diameter and a weight
 * unit to the user-defined material base. Each of the three setters calls Modified before storing
 * its value, and the Length setter also writes UDMLength. Constructors build an instance from
 * deserialization data, from explicit arguments, from another instance, or from a model receptacle
 * handle whose values are converted from suite units. Update, IsSame and Copy override base
 * behaviour: they call the base version where there is one, then handle the three receptacle
 * values.
 */
using System;
using System.Linq;
using Daldaren.Interfaces;
using LormeNix.Foundation;
using Foundation = LormeNix.Foundation;
using LormeNix.Materials.ModelAccess;
using LormeNix.Engineering.Properties;
using Daldaren.Utilities;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryUserDefinedReceptacleMaterial : InventoryUserDefinedMaterial, IInventoryUserDefinedReceptacleMaterial
    {
        /// <summary>
        /// The Length setter also copies this value into UDMLength, so the base-class length stays
        /// in step.
        /// </summary>
        private float length;
        private float diameter;
        private UserDefinedMaterialWeightUnit userDefinedMaterialWeightUnit;
        private const byte _version = 0;

        public override MaterialType MaterialType { get { return MaterialType.ReceptacleUDM; } }

        public float Length
        {
            get { return length; }
            set
            {
                // Modified runs before the new value is stored, and it runs even when the value is
                // unchanged.
                Modified();
                length = value;
                UDMLength = value;
            }
        }

        public float Diameter
        {
            get { return diameter; }
            set
            {
                Modified();
                diameter = value;
            }
        }

        public UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit
        {
            get { return userDefinedMaterialWeightUnit; }
            set
            {
                Modified();
                userDefinedMaterialWeightUnit = value;
            }
        }

        #region Constructors
        /// <summary>
        /// Deserialization constructor; it passes info and context straight to the base and sets
        /// nothing here.
        /// </summary>
        private InventoryUserDefinedReceptacleMaterial(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public InventoryUserDefinedReceptacleMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID,
           MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
        }

        /// <summary>
        /// The base call receives string.Empty, 0F, length and actualDepth in its trailing slots.
        /// The body then assigns diameter, length and weight unit through the properties, so
        /// UDMLength is set again and each assignment calls Modified.
        /// </summary>
        public InventoryUserDefinedReceptacleMaterial(Guid id, string name
      , float actualWidth, float actualDepth, MaterialManufacturer manufacturer
      , bool inInventory
      , string alternateID
      , bool notDisplayed
      , MaterialSource source
      , bool canBeRotated
      , MaterialApplicationCategoryCollection applicationCategories
      , ProductTags productTags
      , bool isPerm
      , UserDefinedMaterialShape shape, string product
      , float nominalWidth, float nominalDepth
      , float diameter, float length, float weight, UserDefinedMaterialWeightUnit weightUnit)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm
             , shape, product
             , nominalWidth, nominalDepth, string.Empty, weight, 0F, length, actualDepth)
        {
            this.Diameter = diameter;
            this.Length = length;
            this.UserDefinedMaterialWeightUnit = weightUnit;
        }

        /// <summary>
        /// The base update runs first. The cast throws InvalidCastException if src is a different
        /// InventoryMaterial subtype. The source's values are read from its fields and written
        /// through this instance's setters.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryUserDefinedReceptacleMaterial m = (InventoryUserDefinedReceptacleMaterial)src;
            this.Diameter = m.diameter;
            this.Length = m.length;
            this.UserDefinedMaterialWeightUnit = m.userDefinedMaterialWeightUnit;
        }

        /// <summary>
        /// Copy constructor used by Copy; the three receptacle values go through the setters, so
        /// they also mark the new instance modified.
        /// </summary>
        public InventoryUserDefinedReceptacleMaterial(InventoryUserDefinedReceptacleMaterial mat)
            : base(mat)
        {
            this.Diameter = mat.diameter;
            this.Length = mat.length;
            this.UserDefinedMaterialWeightUnit = mat.userDefinedMaterialWeightUnit;
        }

        /// <summary>
        /// Construct an object from a model receptacle material handle
        /// </summary>
        /// <param name="mat">Model receptacle material</param>
        public InventoryUserDefinedReceptacleMaterial(LormeNix.Materials.ModelAccess.UDMReceptacleHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            // The handle's depth, width, diameter and length are converted from suite distance
            // units. Its weight goes through PressureFromSuite into ProductWeight.
            this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.Depth);
            this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.Width);
            this.Diameter = this.unitConverter.DistanceFromSuite(mat.Diameter);
            this.Length = this.unitConverter.DistanceFromSuite(mat.Length);
            this.ProductWeight = this.unitConverter.PressureFromSuite(mat.Weight);
            this.MaterialType = MaterialType.ReceptacleUDM;
            this.MaterialCategory = MaterialCategory.GangBox;
            // The manufacturer is always the collection's NonProprietary entry; the handle is not
            // consulted for it.
            this.Manufacturer = manufacturers.NonProprietary;
            // The model's receptacle shape, in the user defined shapes.
            this.Shape = mat.Shape == LormeNix.MaterialManagement.BusinessInterfaces.ReceptacleShapeEnum.Rectangular ? UserDefinedMaterialShape.Rectangle
                : mat.Shape == LormeNix.MaterialManagement.BusinessInterfaces.ReceptacleShapeEnum.Circular ? UserDefinedMaterialShape.Circular
                : UserDefinedMaterialShape.None;
        }
        #endregion

        /// <summary>
        /// The base comparison decides first; only if it passes is material cast, which throws if
        /// it is another subtype.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
                return false;

            InventoryUserDefinedReceptacleMaterial mat = (InventoryUserDefinedReceptacleMaterial)material;

            // Diameter and length are compared with exact float equality, and the weight unit is
            // not compared.
            return this.diameter == mat.diameter && this.length == mat.length;
        }

        /// <summary>
        /// Returns a new instance through the copy constructor.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryUserDefinedReceptacleMaterial(this);
        }
    }
}
