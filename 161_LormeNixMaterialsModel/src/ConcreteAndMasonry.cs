/*
 * Describes a concrete and masonry connector as a read-only material. SystemMaterial receives the
 * identity fields, and this class stores the manufacturer, a group enum with its group name
 * string, the container quantity and single measurements such as diameter, embedment length, seat
 * length and thickness. Every property returns one field as stored, and MaterialType always
 * reports ConcreteAndMasonry.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class ConcreteAndMasonry : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        /// <summary>
        /// The group enum and the group name are independent fields; neither is derived from or
        /// checked against the other.
        /// </summary>
        private readonly ConcreteAndMasonryGroupType _connectorGroup;
        private readonly string _connectorGroupName;
        /// <summary>
        /// Container quantity is an int stored as passed, so zero or negative counts are kept.
        /// </summary>
        private readonly int _containerQuantity;
        private readonly float _depth;
        private readonly float _diameter;
        private readonly float _embedmentLength;
        private readonly float _gauge;
        private readonly float _height;
        private readonly float _length;
        private readonly float _seatLength;
        private readonly string _series;
        private readonly float _thickness;
        private readonly float _weight;
        private readonly float _width;

        /// <summary>
        /// Parameters after containerQuantity run alphabetically, matching the field order. Seven
        /// adjacent floats from depth to seatLength mean a swapped pair such as depth and diameter
        /// compiles without complaint.
        /// </summary>
        public ConcreteAndMasonry
        (
            MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            ConcreteAndMasonryGroupType connectorGroup,
            string connectorGroupName,
            int containerQuantity,
            float depth,
            float diameter,
            float embedmentLength,
            float gauge,
            float height,
            float length,
            float seatLength,
            string series,
            float thickness,
            float weight,
            float width
        )
            :
        base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _connectorGroup = connectorGroup;
            _connectorGroupName = connectorGroupName;
            _containerQuantity = containerQuantity;
            _depth = depth;
            _diameter = diameter;
            _embedmentLength = embedmentLength;
            _gauge = gauge;
            _height = height;
            _length = length;
            _seatLength = seatLength;
            _series = series;
            _thickness = thickness;
            _weight = weight;
            _width = width;
        }

        /// <summary>
        /// Overriding the discriminator lets code holding a SystemMaterial branch to this type.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.ConcreteAndMasonry;

        public Guid ManufacturerId => _manufacturerId;
        public ConcreteAndMasonryGroupType ConnectorGroup => _connectorGroup;
        public string ConnectorGroupName => _connectorGroupName;
        public int ContainerQuantity => _containerQuantity;
        public float Depth => _depth;
        public float Diameter => _diameter;
        public float EmbedmentLength => _embedmentLength;
        public float Gauge => _gauge;
        public float Height => _height;
        public float Length => _length;
        public float SeatLength => _seatLength;
        public string Series => _series;
        public float Thickness => _thickness;
        public float Weight => _weight;
        public float Width => _width;
    }
}
