/*
 * A sealed StripBracing reported as MaterialType.WallBracing that adds no fields. The constructor
 * forwards every argument, including gauge, strap shape and series, to StripBracing in the same
 * order.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public sealed class WallBracing : StripBracing
    {
        /// <summary>
        /// This override is the only thing this class adds beyond what StripBracing provides.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.WallBracing;

        public WallBracing(
              MaterialKey key
            , string name
            , string description
            , string alias
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , Guid manufacturerId
            , float gauge
            , float length
            , float massPerLength
            , StrapShapeType strapShape
            , float thickness
            , float width
            , string series
            ) : base(key, name, description, alias, applicationGroup, isObsolete, manufacturerId, gauge, length, massPerLength, strapShape, thickness, width, series)
        { }
    }
}
