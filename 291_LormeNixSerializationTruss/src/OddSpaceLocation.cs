using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Enum to define the various odd space options
    /// </summary>
    public enum OddSpaceLocation
    {
        OSL_START = 0,
        OSL_CENTER,
        OSL_END,
        OSL_START_N_END
    }
}
