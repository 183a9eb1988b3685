using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// A rounding and wastage scheme.
    /// </summary>
    public interface IRoundingWastageScheme
    {
        Guid ID { get; }
    }
}
