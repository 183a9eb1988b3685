using System;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// What a set of design values is complete enough to design, stored beside its XML.
    /// </summary>
    [Flags]
    public enum DesignableTypes : short
    {
        None = 0,
        I_Joist = 1 << 0,
        DesignableArray = 1 << 1,
        Brace = 1 << 2,
    }
}
