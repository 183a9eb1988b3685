using System;
using System.Collections.Generic;

namespace Lormenix.Design
{
    /// <summary>
    /// The fastener of a solution, by its id, with its notes.
    /// </summary>
    public interface IFastenerInfo
    {
        Guid ID { get; }

        IEnumerable<string> Notes { get; }
    }
}
