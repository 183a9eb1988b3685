/*
 * Holds one catalog entry for an angle or strap connector as an immutable material. The
 * constructor hands the shared identity fields (key, name, description, alias, application group,
 * obsolete flag) to SystemMaterial and copies every other argument into a readonly field. Each
 * public property returns its field unchanged, and MaterialType always reports AngleAndStrap, so
 * callers that switch on the base type can pick this class. No value is checked or converted, so
 * zero, negative or NaN measurements and null strings pass through as given.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// This class is not sealed, unlike some sibling materials, so a subclass can extend it; all of
    /// its own state is set once in the constructor.
    /// </summary>
    public class AngleAndStrap : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly ConnectorApplicationTypes _application;
        private readonly AngleAndStrapGroupType _connectorGroup;
        private readonly string _connectorGroupName;
        private readonly int _containerQuantity;
        /// <summary>
        /// The four depth values are kept side by side with no ordering or relation enforced
        /// between them; Depth through Depth4 return them in the same order.
        /// </summary>
        private readonly float _depth;
        private readonly float _depth2;
        private readonly float _depth3;
        private readonly float _depth4;
        private readonly float _gauge;
        private readonly float _height;
        private readonly float _length;
        private readonly float _length1;
        private readonly float _length2;
        private readonly float _overStrapLength;
        private readonly string _series;
        private readonly float _weight;
        private readonly float _width;
        private readonly float _width2;

        /// <summary>
        /// Argument order must match this parameter list exactly, since most parameters are floats
        /// and a swapped pair such as length1 and length2 still compiles.
        /// </summary>
        public AngleAndStrap
        (
            MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            ConnectorApplicationTypes application,
            AngleAndStrapGroupType connectorGroup,
            string connectorGroupName,
            int containerQuantity,
            float depth,
            float depth2,
            float depth3,
            float depth4,
            float gauge,
            float height,
            float length,
            float length1,
            float length2 ,
            float overStrapLength,
            string series,
            float weight,
            float width,
            float width2
        )
            :
        base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _application = application;
            _connectorGroup = connectorGroup;
            _connectorGroupName = connectorGroupName;
            _containerQuantity = containerQuantity;
            _depth = depth;
            _depth2 = depth2;
            _depth3 = depth3;
            _depth4 = depth4;
            _gauge = gauge;
            _height = height;
            _length = length;
            _length1 = length1;
            _length2 = length2;
            _overStrapLength = overStrapLength;
            _series = series;
            _weight = weight;
            _width = width;
            _width2 = width2;
        }

        public override MaterialType MaterialType => MaterialType.AngleAndStrap;

        public Guid ManufacturerId => _manufacturerId;
        /// <summary>
        /// Returns the same manufacturer id as ManufacturerId; both names read the one field.
        /// </summary>
        public Guid ManufacturersId => _manufacturerId;
        public ConnectorApplicationTypes Application => _application;
        public AngleAndStrapGroupType ConnectorGroup => _connectorGroup;
        public string ConnectorGroupName => _connectorGroupName;
        public int ContainerQuantity => _containerQuantity;
        public float Depth => _depth;
        public float Depth2 => _depth2;
        public float Depth3 => _depth3;
        public float Depth4 => _depth4;
        public float Gauge => _gauge;
        public float Height => _height;
        public float Length => _length;
        public float Length1 => _length1;
        public float Length2 => _length2;
        public float OverStrapLength => _overStrapLength;
        public string Series => _series;
        public float Weight => _weight;
        public float Width => _width;
        public float Width2 => _width2;
    }
}
