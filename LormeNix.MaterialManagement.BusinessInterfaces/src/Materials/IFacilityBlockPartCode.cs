using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material's entry of a facility's part codes, as the older materials API (part 079) reads it.
    /// </summary>
    public interface IFacilityBlockPartCode
    {
        Guid MaterialId { get; }
    }
}
