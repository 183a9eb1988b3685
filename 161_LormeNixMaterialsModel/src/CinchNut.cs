/*
 * Represents a cinch nut as a sealed, read-only material holding the manufacturer, diameters,
 * capacity, deflection, travel distance, series and weight. Identity fields go to SystemMaterial,
 * and every property returns its stored value.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public sealed class CinchNut : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly float _outsideDiameter;
        private readonly float _insideDiameter;
        private readonly float _capacity;
        private readonly float _deflection;
        private readonly float _travelDistance;
        private readonly string _series;
        private readonly float _weight;

        /// <summary>
        /// As with BearingPlateWasher, manufacturerId is the second argument, ahead of name, rather
        /// than after isObsolete as in most sibling materials.
        /// </summary>
        public CinchNut(
            MaterialKey key,
            Guid manufacturerId,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            float outsideDiameter,
            float insideDiameter,
            float capacity,
            float deflection,
            float travelDistance,
            string series,
            float weight)
            : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            // Outside and inside diameters are stored independently; nothing checks that the
            // inside one is smaller.
            _outsideDiameter = outsideDiameter;
            _insideDiameter = insideDiameter;
            _capacity = capacity;
            _deflection = deflection;
            _travelDistance = travelDistance;
            _series = series;
            _weight = weight;
        }

        public Guid ManufacturerId => _manufacturerId;
        public float OutsideDiameter => _outsideDiameter;
        public float InsideDiameter => _insideDiameter;
        public float Capacity => _capacity;
        public float Deflection => _deflection;
        public float TravelDistance => _travelDistance;
        public string Series => _series;
        public float Weight => _weight;
        /// <summary>
        /// MaterialType is fixed to CinchNut for callers that switch on the base type.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.CinchNut;
    }
}
