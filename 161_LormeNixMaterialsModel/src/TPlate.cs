/*
 * Represents a plate of kind TPlate described by two width-and-length pairs that share one length.
 * The constructor passes the sum of the two width-times-length products to Plate and keeps
 * length2, width1 and width2 in its own fields.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class TPlate : Plate
    {
        /// <summary>
        /// Hides the inherited KindId constant, so TPlate.KindId names PlateKinds.TPlate at compile
        /// time, matching the Kind override.
        /// </summary>
        public new const PlateKinds KindId = PlateKinds.TPlate;
        public override PlateKinds Kind => PlateKinds.TPlate;

        private readonly float _length2;
        private readonly float _width1;
        private readonly float _width2;

        public float Length2 => _length2;
        public float Width1 => _width1;
        public float Width2 => _width2;

        /// <summary>
        /// The base receives width1 * length + width2 * length2 in the slot after width. For
        /// example, width1 2, length 10, width2 3 and length2 4 give 20 + 12 = 32. The plain width
        /// argument is forwarded separately and is not part of that sum.
        /// </summary>
        public TPlate(
               MaterialKey key
            , string name
            , string description
            , string alias
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , Guid manufacturerId
            , float length
            , float length2
            , float massPerArea
            , string plateType
            , string size
            , float weight
            , float width
            , float width1
            , float width2
            , string coating
            ) : base(key, name, description, alias, applicationGroup, isObsolete, manufacturerId, length, massPerArea, plateType, size, weight, width, width1 * length + width2 * length2, coating)
        {
            _length2 = length2;
            _width1 = width1;
            _width2 = width2;
        }
    }
}
