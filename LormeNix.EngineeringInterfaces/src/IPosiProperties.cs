using System.Collections.Generic;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a metal web.
    /// </summary>
    public interface IPosiProperties : IDesignValues
    {
        float Flange { get; }

        float Grip { get; }

        Dictionary<int, IPosiAllowableForces> AllowableForces { get; }
    }
}
