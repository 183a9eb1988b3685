using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// The display path of a property, outermost name first (group, sub-group, name). A missing
    /// level (an empty sub-group) is left out.
    /// </summary>
    public sealed class PropertyPath
    {
        public PropertyPath(params string[] names)
        {
            Names = names.Where(name => !string.IsNullOrEmpty(name)).ToArray();
        }

        public IReadOnlyList<string> Names { get; }
    }
}
