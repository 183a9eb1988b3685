/*
 * Holds a moment frame inventory item: span, height, column width, beam depth, holdown distance,
 * weight, frame type and series, on top of the shared InventoryMaterial data. Items are built from
 * a MomentFrameHandle, with distances converted from suite units, or copied from another frame.
 * Update and IsSame let the base class handle the shared fields first and then sync or compare the
 * eight frame fields, and Copy goes through the copy constructor. Every setter calls Modified()
 * before storing, and the copy constructor, the handle constructor and Update all write through
 * those setters, so each calls Modified() once per field.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryMomentFrame : InventoryMaterial, IInventoryMomentFrame
    {
        /// <summary>
        /// Parsed anew on each read from a localized string resource. new Guid throws
        /// FormatException if that text is not a valid GUID, and the value does not depend on the
        /// Manufacturer set on the item.
        /// </summary>
        public Guid ManufacturerID
        {
            get { return new Guid(Strings.Text(Strings.ID.ID_HardyFrame)); }
        }

        public float NominalFrameSpan
        {
            get { return _nominalFrameSpan; }
            set { Modified(); _nominalFrameSpan = value; }
        }

        public float NominalFrameHeight
        {
            get { return _nominalFrameHeight; }
            set { Modified(); _nominalFrameHeight = value; }
        }

        public float ColumnWidth
        {
            get { return _columnWidth; }
            set { Modified(); _columnWidth = value; }
        }

        public float BeamDepth
        {
            get { return _beamDepth; }
            set { Modified(); _beamDepth = value; }
        }

        public MomentFrameType MomentFrameType
        {
            get { return _momentFrameType; }
            set { Modified(); _momentFrameType = value; }
        }

        public override MaterialType MaterialType { get { return MaterialType.MomentFrame; } }

        public string Series
        {
            get { return _series; }
            set { Modified(); _series = value; }
        }

        public float HoldownDistance
        {
            get { return _holdownDistance; }
            set { Modified(); _holdownDistance = value; }
        }

        public float Weight
        {
            get { return _weight; }
            set { Modified(); _weight = value; }
        }


        #region Serialization

        /// <summary>
        /// Main serialization type for inventary moment frame data. Use "_version" to determine the version of persistence
        /// and deserialize accordingly. Version 0 of this serialize only contains the values specifically defined here.
        /// </summary>
        private const byte _version = 0; // Change this when the serialization format is changed.

        #region Constructors
        // This constructor is used to deserialize values.
        private InventoryMomentFrame(SerializationInfo info, StreamingContext context)
        {
            // Follows the (SerializationInfo, StreamingContext) constructor pattern of .NET
            // serialization. Field initializers, including the Hardy default for _momentFrameType,
            // run before DataIn is called.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Copies through the public setters rather than the fields, so Modified() is called on the
        /// new object for each of the eight values after base(mat) has copied the shared data.
        /// </summary>
        public InventoryMomentFrame(InventoryMomentFrame mat) : base(mat)
        {
            NominalFrameSpan = mat.NominalFrameSpan;
            NominalFrameHeight = mat.NominalFrameHeight;
            ColumnWidth = mat.ColumnWidth;
            BeamDepth = mat.BeamDepth;
            MomentFrameType = mat.MomentFrameType;
            Series = mat.Series;
            HoldownDistance = mat.HoldownDistance;
            Weight = mat.Weight;
        }

        public InventoryMomentFrame(MomentFrameHandle mat, Manufacturers manufacturers) : base(mat)
        {
            this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
            // Distances pass through DistanceFromSuite, while MomentFrameType, Series and Weight
            // are taken from the handle unchanged.
            this.NominalFrameSpan = this.unitConverter.DistanceFromSuite(mat.NominalFrameSpan);
            // NominalFrameHeight is filled from the handle's NominalFrameHeight value.
            this.NominalFrameHeight = this.unitConverter.DistanceFromSuite(mat.NominalFrameHeight);
            this.ColumnWidth = this.unitConverter.DistanceFromSuite(mat.ColumnWidth);
            this.BeamDepth = this.unitConverter.DistanceFromSuite(mat.BeamDepth);
            this.MomentFrameType = mat.MomentFrameType;
            this.Series = mat.Series;
            this.HoldownDistance = this.unitConverter.DistanceFromSuite(mat.HoldownDistance);
            this.Weight = mat.Weight;
        }
        #endregion

      
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            // base.Update has already run by this point, so if src is another InventoryMaterial
            // subclass the cast throws InvalidCastException with the shared fields already
            // overwritten.
            var mat = (InventoryMomentFrame)src;
            this.NominalFrameSpan = mat.NominalFrameSpan;
            this.NominalFrameHeight = mat.NominalFrameHeight;
            this.ColumnWidth = mat.ColumnWidth;
            this.BeamDepth = mat.BeamDepth;
            this.MomentFrameType = mat.MomentFrameType;
            this.Series = mat.Series;
            this.HoldownDistance = mat.HoldownDistance;
            this.Weight = mat.Weight;
            
        }

     
        #region Miscellaneous Utilities

        /// <summary>
        /// Determines if all the inventory moment frame fields are the same.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material)) return false;
            // Shared fields are compared first. Floats are compared exactly, so 2.0 and 2.0000001
            // count as different, and Series uses string value equality, where two nulls match.
            var mat = (InventoryMomentFrame)material;
            if (NominalFrameSpan != mat.NominalFrameSpan) return false;
            if (NominalFrameHeight != mat.NominalFrameHeight) return false;
            if (ColumnWidth != mat.ColumnWidth) return false;
            if (BeamDepth != mat.BeamDepth) return false;
            if (MomentFrameType != mat.MomentFrameType) return false;
            if (Series != mat.Series) return false;
            if (HoldownDistance != mat.HoldownDistance) return false;
            if (Weight != mat.Weight) return false;
            return true;
        }

        /// <summary>
        /// Create a new copy of an inventory moment frame.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryMomentFrame(this);
        }
        #endregion
        #endregion
        #region Members

        private float _nominalFrameSpan;
        private float _nominalFrameHeight;
        private float _columnWidth;
        private float _beamDepth;
        /// <summary>
        /// The Hardy default applies in every constructor, including deserialization, until
        /// something assigns the field.
        /// </summary>
        private MomentFrameType _momentFrameType = MomentFrameType.Hardy;
        private string _series;
        private float _holdownDistance;
        private float _weight;

        #endregion
    }
}
