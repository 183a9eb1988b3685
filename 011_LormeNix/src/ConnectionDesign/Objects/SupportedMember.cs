/*
 * Describes one member carried by a connection: type, shape, material, single-ply width, depth,
 * ply count, skew, slope, vertical offset, and downward and upward loads with their duration
 * factors. The shape decides whether a properties object exists. The constructor creates one only
 * for an I-shaped RafterOrJoist, and the Category setter rebuilds it using the shape alone. Angles
 * are stored in degrees, and radian forms are computed on each read.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;

namespace LormeNix.ConnectionDesign.Objects
{
    internal sealed class SupportedMember : ISupportedMember
    {
        public SupportedMember(SupportedMemberType type, SupportedMemberShape shape, SupportedMaterialType materialType, Single widthSinglePly, Single depth)
        {
            _type = type;
            _category = shape;
            _materialType = materialType;
            _widthSinglePly = widthSinglePly;
            _depth = depth;

            // Construction requires both conditions. For any other combination,
            // SupportedMemberProperties stays null.
            if (_type == SupportedMemberType.RafterOrJoist && _category == SupportedMemberShape.IShape)
            {
                _supportedMemberProperties = new SupportedIShapeMemberProperties();
            }
        }

        public SupportedMemberShape Category
        {
            get
            {
                return this._category;
            }
            set
            {
                this._category = value;
                // Changing the shape re-derives the properties object. Leaving IShape drops it to
                // null, and coming back to IShape creates a fresh, zeroed object, so earlier
                // flange and web values are lost.
                VerifySupportedMemberPropertiesInstantiated();
            }
        }

        private void VerifySupportedMemberPropertiesInstantiated()
        {
            this._supportedMemberProperties = this.GetSupportedMemberProperties();
        }

        /// <summary>
        /// This check looks at the shape only, not Type. Setting Category to IShape on a member of
        /// any type therefore yields an I-shape properties object.
        /// </summary>
        private ISupportedMemberProperties GetSupportedMemberProperties()
        {
            ISupportedMemberProperties properties = null;

            if (_category == SupportedMemberShape.IShape)
            {
                // An existing I-shape object is reused, so setting IShape again keeps the values
                // already stored.
                if (_supportedMemberProperties is ISupportedIShapeMemberProperties)
                {
                    properties = _supportedMemberProperties;
                }
                else
                {
                    properties = new SupportedIShapeMemberProperties();
                }
            }

            // Any non-IShape shape returns null.
            return properties;
        }
        public Single Depth
        {
            get
            {
                return this._depth;
            }
            set
            {
                this._depth = value;
            }
        }

        public LoadDurationFactor DownwardLdf
        {
            get
            {
                return _downwardLdf;
            }
            set { this._downwardLdf = value; }
        }

        public Single DownwardLoad
        {
            get
            {
                return this._downwardLoad;
            }
            set
            {
                this._downwardLoad = value;
            }
        }
        public SupportedMaterialType MaterialType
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
        /// <summary>
        /// Defaults to 1 ply. Nothing here checks for zero or negative counts.
        /// </summary>
        public int Plies { get => _plies; set => _plies = value; }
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

        public Single Skew
        {
            get
            {
                return this._skew;
            }
            set
            {
                this._skew = value;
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
        /// 0.017453292 is pi/180, so degrees become radians; for example, a slope of 45 gives about
        /// 0.7854.
        /// </summary>
        internal Single SlopeRadians
        {
            get
            {
                return 0.017453292f * this.Slope;
            }
        }

        /// <summary>
        /// Uses the same degrees-to-radians factor on Skew, so a skew of 30 gives about 0.5236.
        /// </summary>
        internal Single SkewRadians
        {
            get
            {
                return 0.017453292f * this.Skew;
            }
        }
        /// <summary>
        /// Changing Type does not touch the properties object; only the constructor and the
        /// Category setter do.
        /// </summary>
        public SupportedMemberType Type
        {
            get
            {
                return this._type;
            }
            set { this._type = value; }
        }
        public LoadDurationFactor UpwardLdf
        {
            get
            {
                return this._upwardLdf;
            }
            set { this._upwardLdf = value; }
        }
        public Single UpwardLoad
        {
            get
            {
                return this._upwardLoad;
            }
            set
            {
                this._upwardLoad = value;
            }
        }
        public Single VerticalOffset
        {
            get
            {
                return _verticalOffset;
            }
            set
            {
                _verticalOffset = value;
            }
        }
        /// <summary>
        /// The property has no setter. The object can only come from the constructor or from a
        /// Category change.
        /// </summary>
        public ISupportedMemberProperties SupportedMemberProperties
        {
            get
            {
                return this._supportedMemberProperties;
            }
        }

        private SupportedMemberShape _category;
        private Single _depth;
        private LoadDurationFactor _downwardLdf;
        private Single _downwardLoad;
        private SupportedMaterialType _materialType;
        private int _plies = 1;
        private Single _widthSinglePly;
        private Single _skew;
        private Single _slope;
        private SupportedMemberType _type;
        private LoadDurationFactor _upwardLdf;
        private Single _upwardLoad;
        private Single _verticalOffset;
        private ISupportedMemberProperties _supportedMemberProperties;
    }
}
