/*
 * Describes the member that carries the connection: type, shape, material, single-ply width,
 * depth, ply count and slope. The I-shape properties object is read-only and is set only by the
 * five-argument constructor, for an I-shaped GirderOrBeam. Unlike the supported member, changing
 * the shape or type later does not create or drop it.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;

namespace LormeNix.ConnectionDesign.Objects
{
    internal sealed class SupportingMember : ISupportingMember
    {
        /// <summary>
        /// This constructor leaves every value at its default, including a null properties object,
        /// which the field's readonly marking keeps null for the object's lifetime.
        /// </summary>
        public SupportingMember()
        {
        }

        public SupportingMember(SupportingMemberType type, SupportingMemberShape category, SupportingMaterialType materialType, Single widthSinglePly, Single depth)
        {
            _type = type;
            _category = category;
            _materialType = materialType;
            _widthSinglePly = widthSinglePly;
            _depth = depth;

            // Only this combination gets a properties object. Any other type or shape leaves
            // SupportingMemberProperties null for good.
            if (_type == SupportingMemberType.GirderOrBeam && _category == SupportingMemberShape.IShape)
            {
                _supportingMemberProperties = new SupportingIShapeMemberProperties();
            }
        }

        public SupportingMemberShape Category
        {
            get
            {
                return this._category;
            }
            // Setting the shape does not create or remove the properties object.
            set { this._category = value; }
        }

        public Single Depth
        {
            get
            {
                return this._depth;
            }
            set { this._depth = value; }
        }
        public SupportingMaterialType MaterialType
        {
            get
            {
                return this._materialType;
            }
            set
            {
                this._materialType = value;
            }
        }

        public int Plies
        {
            get
            {
                return _plies;
            }
            set
            {
                _plies = value;
            }
        }
        public Single WidthSinglePly
        {
            get
            {
                return this._widthSinglePly;
            }
            set
            {
                this._widthSinglePly = value;
            }
        }
        public Single Slope
        {
            get
            {
                return this._slope;
            }
            set
            {
                this._slope = value;
            }
        }
        /// <summary>
        /// Converts degrees to radians with pi/180; a slope of 90 gives about 1.5708.
        /// </summary>
        internal Single SlopeRadians
        {
            get
            {
                return 0.017453292f * this.Slope;
            }
        }
        public SupportingMemberType Type
        {
            get
            {
                return this._type;
            }
            set { this._type = value; }
        }
        public ISupportingMemberProperties SupportingMemberProperties
        {
            get
            {
                return this._supportingMemberProperties;
            }
        }

        private SupportingMemberShape _category;
        private Single _depth;
        private SupportingMaterialType _materialType;
        private int _plies = 1;
        private Single _widthSinglePly;
        private Single _slope;
        private SupportingMemberType _type;
        /// <summary>
        /// Being readonly, this can be assigned only inside a constructor.
        /// </summary>
        private readonly ISupportingMemberProperties _supportingMemberProperties;
    }
}
