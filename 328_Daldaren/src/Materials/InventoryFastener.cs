/*
 * Represents a fastener held in material inventory, adding length, diameter, weight, fastener type
 * and a fastener ID to the common InventoryMaterial state. An instance is built from explicit
 * values, copied from another fastener, or read from a FastenerHandle, where suite units are
 * converted through unitConverter. Every setter calls Modified before storing, and Update, IsSame
 * and Copy each let the base class handle shared fields before dealing with the fastener fields.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.BusinessEntities;
using LormeNix.Materials.Model.Extensions;
using LormeNix.MaterialManagement.BusinessModel;

using Daldaren.Interfaces;
using Daldaren.Publishers;
using Daldaren.Serialization;

using LormeNix.Foundation.Units;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryFastener : InventoryMaterial, IInventoryFastener
    {
        #region Member Variables
        
        /// <summary>
        /// Field initializers run before every constructor, so these Single.MinValue defaults
        /// survive only where a constructor leaves the field unset.
        /// </summary>
        private float length = Single.MinValue;
        private float diameter = Single.MinValue;
        private float weight;
        private FastenerType typeFastener;
        /// <summary>
        /// Set from the id or the handle's Id at construction and exposed read-only; Update neither
        /// copies it nor does IsSame compare it, so an updated fastener keeps its own ID.
        /// </summary>
        private Guid fastenerID;
        #endregion Member Variables
        #region Creation Constructors
        public InventoryFastener(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID,
			MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm, float length, float diameter, float weight, FastenerType typeFastener)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            this.length = length;
            this.diameter = diameter;
            this.weight = weight;
            this.typeFastener = typeFastener;
            this.fastenerID = id;
        }

        //Copy Constructor
        public InventoryFastener(InventoryFastener mat)
            : base(mat)
        {
            length = mat.length;
            weight = mat.weight;
            diameter = mat.diameter;
            typeFastener = mat.typeFastener;
            fastenerID = mat.fastenerID;
        }

        #endregion Creation Constructors
        #region Suite 4.3 Compatible Constructors

		/// <summary>
		/// Base width and depth are taken from the handle's diameter and length through
		/// DistanceFromSuite, weight goes through ConcentratedLoadFromSuite, and the manufacturer
		/// is the entry of manufacturers matching the handle's ManufacturerId.
		/// </summary>
		public InventoryFastener(FastenerHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            length = unitConverter.DistanceFromSuite(mat.Length);
			diameter = unitConverter.DistanceFromSuite(mat.Diameter);
			weight = unitConverter.ConcentratedLoadFromSuite(mat.Weight);
            typeFastener = ConvertFastenerType(mat.FastenerType);
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.Diameter);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.Length);
            this.MaterialType = Daldaren.Materials.MaterialType.Fastener;
            this.MaterialCategory = Daldaren.Materials.MaterialCategory.Fastener;
			this.Manufacturer = FindMatchingManufacturer( manufacturers, mat.ManufacturerId );
			fastenerID = mat.Id;
		}

		/// <summary>
		/// A plain enum cast keeps the numeric value and ignores names, so each LormeNix fastener
		/// type maps to the local FastenerType with the same underlying number.
		/// </summary>
		private FastenerType ConvertFastenerType( LormeNix.Materials.Common.FastenerType convertFrom )
		{
			return (FastenerType) convertFrom;
		}
		#endregion Suite 4.3 Compatible Constructors
        #region SerializationMethods
        private InventoryFastener(SerializationInfo info, StreamingContext context)
        { //ISerializable implementation
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion


        //Properties
        public float Length {
            get { return length; }
            // Modified is called before the new value is stored, even when it equals the old one.
            set { this.Modified();length = value; }
        }
        public float Diameter{
            get { return diameter; }
            set { this.Modified();diameter = value; }
        }
        public float ProductWeight {
			get { return weight; }
            set { this.Modified();weight = value; }
        }

        public FastenerType TypeFastener {
            get { return typeFastener; }
            set { this.Modified(); typeFastener = value; }
        }

        public Guid FastenerID
        {
            get { return fastenerID; }
        }

        public override MaterialCategory MaterialCategory
        {
            // Fixed at Fastener for every instance of this class.
            get { return MaterialCategory.Fastener; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.Fastener; }
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            // The cast throws InvalidCastException when src is any other InventoryMaterial
            // subtype, so callers must pass a fastener.
            InventoryFastener newSrc = (InventoryFastener)src;

            length = newSrc.length;
            weight = newSrc.weight;
            diameter = newSrc.diameter;
            typeFastener = newSrc.typeFastener;
        }


        internal override bool IsSame(InventoryMaterial material)
        {
            if ( ! base.IsSame(material) )
            {
                return false;
            }
            InventoryFastener fast = (InventoryFastener)material;
            // Floats are compared with exact equality, so values differing only by rounding count
            // as different.
            if (this.length != fast.length) { return false; }
            if (this.weight != fast.weight) { return false; }
            if (this.diameter != fast.diameter) { return false; }
            if (this.typeFastener != fast.typeFastener) { return false; }
            return true;
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryFastener(this);
        }
    }
}
