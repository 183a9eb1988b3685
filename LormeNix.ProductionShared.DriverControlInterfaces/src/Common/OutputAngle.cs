// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>An angle carried by a record, in radians.</summary>
    [Serializable]
    public class OutputAngle
    {
        public OutputAngle()
        {
        }

        public OutputAngle(OutputAngle angle)
        {
            Radians = angle.Radians;
        }

        public double Radians { get; set; }
    }
}
