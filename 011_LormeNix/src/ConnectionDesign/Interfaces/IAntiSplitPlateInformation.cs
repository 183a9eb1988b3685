/*
 * Read-only anti-split plate limits: depths, dimension ratios, an edge distance and an offset.
 * Implementers must also support ICloneable.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IAntiSplitPlateInformation : ICloneable
    {
        Single MinCriticalDepth { get; }
        Single MinPerpPlateDimRatio { get; }
        Single MaxPlateMemberEdgeDist { get; }
        Single MinParallelPlateDimRatio { get; }
        Single MinParallelPlateDim { get; }
        Single PlateOffset { get; }
    }
}
