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

        /// <summary>The level's groups, to add to (the same list as Groups; part 185 adds its truss type groups).</summary>
        IList<IGroup> GroupList { get; }
    }
}
