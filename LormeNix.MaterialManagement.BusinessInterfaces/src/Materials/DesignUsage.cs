using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// What a wood material is designed for, which picks the design values it is edited with.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    [Flags]
    public enum DesignUsage
    {
        None = 0,
        RotationalStiffness = 1 << 0,
        CalculateEminX = 1 << 1,
        // The uses a material type designs its members for.
        Top = 1 << 2,
        Chord = 1 << 3,
        InternalOnly = 1 << 4,
        Auto = 1 << 5,
        TrussAndFrameUse = 1 << 6,
        DefaultUsage = 1 << 7,
    }
}
