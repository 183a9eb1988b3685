/*
 * Stores a user-defined fastener (MaterialType.FastenerUDM) as diameter, length and weight, and
 * lets UserDefinedMaterial compare two such fasteners through SameShapeProperties.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMFastener : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.FastenerUDM;

        private readonly float _diameter;
        private readonly float _length;
        private readonly float _weight;

        public float Diameter => _diameter;
        public float Length => _length;
        public float Weight => _weight;

        /// <summary>
        /// A null description is replaced by an empty string before it reaches the base, so the
        /// base never receives null from here.
        /// </summary>
        public UDMFastener(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , float diameter
            , float length
            , float weight
            ) : base(key, name, description ?? string.Empty, applicationGroup, isObsolete)
        {
            _diameter = diameter;
            _length = length;
            _weight = weight;
        }

        /// <summary>
        /// Matches only when diameter, length and weight are all exactly equal. The hard cast means
        /// item must be a UDMFastener.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var udm = (UDMFastener)item;
            return _diameter == udm._diameter
                && _length == udm._length
                && _weight == udm._weight;
        }
    }
}
