using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Named elements of a definition (scopes, embedded images) by their name, case kept.
    /// </summary>
    [Serializable]
    internal class NameTable<T> : Dictionary<string, T>
    {
        internal NameTable()
            : base(StringComparer.Ordinal)
        {
        }

        protected NameTable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Whether an element of the name is held.
        /// </summary>
        internal bool Contains(string name)
        {
            return name != null && ContainsKey(name);
        }
    }
}
