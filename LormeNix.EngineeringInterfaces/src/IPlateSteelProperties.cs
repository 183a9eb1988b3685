using System;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Steel capacities of a connector plate.
    /// </summary>
    public interface IPlateSteelProperties : ICloneable
    {
        float Fu { get; }

        float Fy { get; }

        float[] Rt { get; }

        float[] Shear { get; }

        float[] TensionSlotted { get; }

        float[] TensionSolid { get; }

        float[] Compression { get; }

        short Application { get; }
    }
}
