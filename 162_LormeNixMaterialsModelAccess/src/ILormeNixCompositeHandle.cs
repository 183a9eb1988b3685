using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The ILormeNixCompositeHandle interface.
    /// </summary>
    public interface ILormeNixCompositeHandle
    {
        /// <summary>
        /// Gets the composite member ids.  This is a GUID of each of the member packages in the composite.
        /// </summary>
        IEnumerable<Guid> CompositeMemberIDs { get; }

        /// <summary>
        /// The key of the composite material itself (its handle's key).
        /// </summary>
        LormeNix.Materials.Common.MaterialKey Key { get; }
    }
}
