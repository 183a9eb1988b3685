using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// The display path of a property, outermost name first (group, sub-group, name). A missing
    /// level (an empty sub-group) is left out.
    /// </summary>
    public sealed class PropertyPath : IEquatable<PropertyPath>
    {
        public PropertyPath(params string[] names)
        {
            Names = names.Where(name => !string.IsNullOrEmpty(name)).ToArray();
        }

        public IReadOnlyList<string> Names { get; }

        /// <summary>
        /// The names, outermost first, as the screens list them.
        /// </summary>
        public IEnumerable<string> SplitPath => Names;

        public bool Equals(PropertyPath other) => other != null && Names.SequenceEqual(other.Names);

        public override bool Equals(object obj) => Equals(obj as PropertyPath);

        public override int GetHashCode() => ToString().GetHashCode();

        /// <summary>
        /// The names joined by " > " (the form stored with exported audit records).
        /// </summary>
        public override string ToString() => string.Join(" > ", Names);
    }
}
