/*
 * A Fastener of type Undefined that adds no data of its own; every constructor argument goes
 * straight to the Fastener base in the same order.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class UndefinedFastener : Fastener
    {
        /// <summary>
        /// Hides the base KindId, so UndefinedFastener.KindId is the constant
        /// FastenerType.Undefined, agreeing with the FastenerType override.
        /// </summary>
        public new const FastenerType KindId = FastenerType.Undefined;

        public override FastenerType FastenerType => FastenerType.Undefined;

        public UndefinedFastener(
              MaterialKey key
            , string name
            , string description
            , string alias
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , Guid manufacturerId
            , float diameter
            , float length
            , float weight
            ) : base(key, name, description, alias, applicationGroup, isObsolete, manufacturerId, diameter, length, weight)
        {
        }
    }
}
