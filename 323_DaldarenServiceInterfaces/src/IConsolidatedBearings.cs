using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The bearings of one element by role: where it carries other elements and where it rests
    /// on them (part 134's load checks).
    /// </summary>
    public interface IConsolidatedBearings
    {
        List<IBearing> AsSupporter { get; }

        List<IBearing> AsSupported { get; }
    }
}
