using System.Collections.Generic;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a screw: limits per member thickness and shear capacities per thickness and
    /// wood group.
    /// </summary>
    public interface IScrewProperties : IFastenerProperties
    {
        IScrewPropertyValues[] Properties { get; }

        Dictionary<float, Dictionary<int, float>> ShearCapacities { get; }
    }
}
