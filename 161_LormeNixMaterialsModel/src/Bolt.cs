/*
 * Specialises Fastener as a bolt, passing every argument straight to the base and adding only a
 * fixed kind.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class Bolt : Fastener
    {
        #region Constructors

        public Bolt(MaterialKey key, string name, string description, string alias,
            ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
            float diameter, float length, float weight)
            : base(key, name, description, alias, applicationGroup, isObsolete,
                manufacturerId, diameter, length, weight)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// KindId is a compile-time constant, so callers can compare against the bolt kind without
        /// an instance; FastenerType returns it.
        /// </summary>
        public const FastenerType KindId = FastenerType.Bolt;

        public override FastenerType FastenerType => KindId;

        #endregion
    }

}
