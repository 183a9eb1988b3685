/*
 * Represents a bearing plate washer as a sealed, read-only material. The constructor passes the
 * common identity fields to SystemMaterial and stores the manufacturer and physical figures, and
 * each property returns one stored value.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public sealed class BearingPlateWasher : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly float _holeDiameter;
        private readonly float _length;
        private readonly float _width;
        private readonly float _thickness;
        private readonly string _color;
        private readonly float _capacity;
        private readonly string _series;
        private readonly float _weight;

        /// <summary>
        /// Unlike most materials here, manufacturerId comes right after key, before name, so
        /// callers that build several material types must follow each constructor's own order.
        /// </summary>
        public BearingPlateWasher(
            MaterialKey key,
            Guid manufacturerId,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            float holeDiameter,
            float length,
            float width,
            float thickness,
            string color,
            float capacity,
            string series,
            float weight)
            : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            // Values are stored as given with no range checks, so a zero hole diameter or a
            // negative capacity is kept as is.
            _manufacturerId = manufacturerId;
            _holeDiameter = holeDiameter;
            _length = length;
            _width = width;
            _thickness = thickness;
            _color = color;
            _capacity = capacity;
            _series = series;
            _weight = weight;
        }

        public Guid ManufacturerId => _manufacturerId;
        public float HoleDiameter => _holeDiameter;
        public float Length => _length;
        public float Width => _width;
        public float Thickness => _thickness;
        public string Color => _color;
        public float Capacity => _capacity;
        public string Series => _series;
        public float Weight => _weight;
        public override MaterialType MaterialType => MaterialType.BearingPlateWasher;
    }
}
