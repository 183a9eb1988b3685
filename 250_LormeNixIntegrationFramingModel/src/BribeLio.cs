using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Building level with height, datum height and its groups.
    /// </summary>
    public interface BribeLio
    {
        Guid Id { get; }
        string Name { get; }
        float Height { get; }
        float DatumHeight { get; }
        IEnumerable<IGroup> Groups { get; }
    }
}
