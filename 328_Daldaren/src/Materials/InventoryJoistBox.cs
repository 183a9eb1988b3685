/*
 * Models a joist box inventory material with a manufacturer ID, description, part code, series and
 * three dimensions, on top of the shared InventoryMaterial fields. It can be built from explicit
 * values, copied, restored from binary serialization, or read from a suite JoistBoxHandle, where
 * width and height also become ActualWidth and ActualDepth. Update and the copy constructor carry
 * every joist-box field, while IsSame compares only manufacturer ID, part code and series beyond
 * the base fields.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Manufacturing;
using Daldaren.Serialization;
using Daldaren.Shared;
using MA = LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryJoistBox : InventoryMaterial, IInventoryJoistBox
    {
        private Guid _manufacturerID;
        private string _description;
        private string _partCode;
        private string _series;
        private float _height;
        private float _length;
        private float _width;

        private const byte _version = 0;
        #region Properties 

        /// <summary>
        /// These overrides report JoistBox, matching what the database constructor assigns.
        /// </summary>
        public override MaterialCategory MaterialCategory {
            get { return MaterialCategory.JoistBox; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.JoistBox; }
        }

        public Guid ManufacturerID
        {
            get { return _manufacturerID; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string PartCode
        {
            get { return _partCode; }
        }

        public string Series
        {
            get { return _series; }
        }

        public float Height
        {
            get { return _height; }
        }

        public float Length
        {
            get { return _length; }
        }

        public float Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Depth reports the stored height, so it matches the ActualDepth the handle constructor
        /// sets from the same height.
        /// </summary>
        public float Depth
        {
            get { return _height; }
        }

        #endregion Properties 
        /// <summary>
        /// Used by binary deserialization: SerializeHelper.DataIn fills the fields after the
        /// implicit base parameterless constructor runs.
        /// </summary>
        private InventoryJoistBox(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        /// <summary>
        /// Only the manufacturer ID is set beyond the base fields, so description, part code and
        /// series stay null and the dimensions stay 0. manufacturer must not be null, since its ID
        /// is read.
        /// </summary>
        public InventoryJoistBox(Guid id, string name, float actualWidth, float actualDepth,
            MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, MaterialSource source, bool canBeRotated,
            ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth,
                   manufacturer, inInventory,
                   alternateID, source, canBeRotated,
                   productTags, isPerm)
        {
            _manufacturerID = manufacturer.ID;
        }

        /// <summary>
        /// Height, width and length are stored as given, with no unit conversion, unlike in the
        /// handle constructor.
        /// </summary>
        public InventoryJoistBox(Guid id, string name, float actualWidth, float actualDepth,
            MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, MaterialSource source, bool canBeRotated,
            ProductTags productTags, bool isPerm,
            string description, string partCode, string series, float height, float width,
            float length)
            : base(id, name, actualWidth, actualDepth,
                   manufacturer, inInventory,
                   alternateID, source, canBeRotated,
                   productTags, isPerm)
        {
            _description = description;
            _partCode = partCode;
            _series = series;
            _height = height;
            _length = length;
            _width = width;
            _manufacturerID = manufacturer.ID;
        }

        /// <summary>
        /// Shared fields are updated, and joist-box fields too when the source is a joist box.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            var jb = src as InventoryJoistBox;
            if (jb != null)
            {
                _manufacturerID = jb._manufacturerID;
                _description = jb._description;
                _partCode = jb._partCode;
                _series = jb._series;
                _height = jb._height;
                _length = jb._length;
                _width = jb._width;
            }
        }
        /// <summary>
        /// Keeps the source's ID and copies every joist-box field; base(src) gives the copy its own
        /// ProductTags and marks it modified.
        /// </summary>
        public InventoryJoistBox(InventoryJoistBox src)
            : base(src)
        {
            _manufacturerID = src._manufacturerID;
            _description = src._description;
            _partCode = src._partCode;
            _series = src._series;
            _height = src._height;
            _length = src._length;
            _width = src._width;

        }

        /// <summary>
        /// Part code isn't read from the handle, so it stays null for materials built this way.
        /// Manufacturer falls back to the non-proprietary one when mat.ManufacturerId has no match.
        /// </summary>
        public InventoryJoistBox(MA.JoistBoxHandle mat, Manufacturers manufacturers) : base(mat)
        {
            _manufacturerID = mat.ManufacturerId;
            _description = mat.Description;
            _series = mat.Series;
            // Height and length are converted from suite units, like width.
            _height = unitConverter.DistanceFromSuite(mat.Height);
            _length = unitConverter.DistanceFromSuite(mat.Length);
            _width = unitConverter.DistanceFromSuite(mat.Width);
            // ActualWidth and ActualDepth repeat width and height, so the shared fields carry the
            // same converted sizes.
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = unitConverter.DistanceFromSuite(mat.Height);
            MaterialType = MaterialType.JoistBox;
            MaterialCategory = MaterialCategory.JoistBox;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        /// <summary>
        /// Once base.IsSame passes, material must be a joist box or the cast throws. Description
        /// and the three joist-box dimensions are not compared here, though the base checks
        /// ActualWidth and ActualDepth.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
                return false;

            var hm = (InventoryJoistBox)material;
            return _manufacturerID == hm._manufacturerID && _partCode == hm._partCode && _series == hm._series;
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryJoistBox(this);
        }
    }
}
