using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// What a wood material is designed for, which picks the design values it is edited with.
    /// </summary>
    [Flags]
    public enum DesignUsage
    {
        None = 0,
        RotationalStiffness = 1 << 0,
        CalculateEminX = 1 << 1,
    }
}
