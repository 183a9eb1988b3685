/*
 * Adds top and bottom dead and live loads as doubles, and a RemoveDragLoads flag, to
 * ILoadingOptions with cloning.
 */
using System;

namespace LormeNix.Defaults
{
    public interface IAlmedexLoadingOptions : ILoadingOptions, ICloneable
    {
        double BotDead { get; set; }
        double BotLive { get; set; }
        double TopDead { get; set; }
        double TopLive { get; set; }
        bool RemoveDragLoads { get; set; }
    }
}
