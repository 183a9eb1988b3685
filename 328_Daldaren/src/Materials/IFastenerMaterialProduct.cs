using System;
using System.Runtime.Serialization;

using Daldaren.Serialization.Surrogates;
using static Daldaren.Serialization.SerializeHelper;
using Daldaren.Persistence;

namespace Daldaren.Materials
{
    /// <summary>
    /// deprecated, superceded by MaterialProduct.  Normally
    /// I use that for references, but I'm using this for
    /// regression testing.
    /// </summary>
    public interface IFastenerMaterialProduct : IMaterialProduct, Daldaren.Interfaces.IPersist, ISerializable
    {
        //
        // Allows for access to the quantity of the fastener being used
        //
        byte Quantity { get; }

        //
        // Inventory material id of the fastener
        // for speed so we don't have to call Database
        // later.
        // 
        Guid FastenerId
        {
            // Kept with the product so the fastener can be identified without a database lookup.
            get;
        }

        /// <summary>
        /// Helper accessor to indicate that this produce represents a fastener.
        /// </summary>
        bool IsFastener { get; }
    }
}
