using System.Collections.Generic;

namespace Lormenix.Design
{
    /// <summary>
    /// A fastener pattern: its name, fastener count, notes and the dimensions that lay it out.
    /// </summary>
    public interface IPatternInfo
    {
        string Name { get; }

        int FastenerQuantity { get; }

        IEnumerable<string> Notes { get; }

        IEnumerable<IDimension> Dimensions { get; }
    }
}
