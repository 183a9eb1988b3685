using System;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The kinds of member a material's engineering properties can be designed as; a set of
    /// flags, stored as a small integer with the properties.
    /// </summary>
    [Flags]
    public enum DesignableTypes : short
    {
        Brace = 1
    }
}
