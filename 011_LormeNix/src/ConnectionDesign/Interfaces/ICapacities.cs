/*
 * Read-only upward and downward capacity values that can be cloned.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface ICapacities : ICloneable
    {
        Single Up { get; }
        Single Down { get; }
    }
}
