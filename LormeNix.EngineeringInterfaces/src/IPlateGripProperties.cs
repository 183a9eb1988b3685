using System;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Grip values of a connector plate for one load/grain and load/plate angle stepping.
    /// </summary>
    public interface IPlateGripProperties : ICloneable
    {
    }
}
