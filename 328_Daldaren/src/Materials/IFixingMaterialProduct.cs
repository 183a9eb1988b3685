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
    public interface IFixingMaterialProduct : IMaterialProduct, Daldaren.Interfaces.IPersist, ISerializable {
        //
        // Allows for access to the quantity of the hanger being used
        //
        byte Quantity { get;  }
        //
        // Database ID for the Inventory Version of this type of fixing.
        // for speed so we don't always have to look it up.
        //
        Guid InventoryMaterialID
        {
            // Kept with the product so the fixing's inventory material can be identified without a
            // lookup.
            get;
        }

        /// <summary>
        /// Helper accessor to indicate that this produce represents a fixing.
        /// </summary>
        bool IsFixing { get; }
    }
}
