using System;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Steel capacities of a connector plate.
    /// </summary>
    public interface IPlateSteelProperties : ICloneable
    {
    }
}
