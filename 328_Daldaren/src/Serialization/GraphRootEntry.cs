using System;

namespace Daldaren.Serialization
{
    /// <summary>
    /// A simple wrapper that contains the root object type to be
    /// deserialized.
    /// </summary>
    [Serializable]
    public class GraphRootEntry
    {
        /// <summary>
        /// Construct a root entry that wraps the given entry.
        /// </summary>
        /// <param name="entry"></param>
        public GraphRootEntry(Object entry)
        {
            // Wrapping the root gives the graph one fixed entry type, whatever the root's type.
            // The root may be null.
            Root = entry;
        }

        /// <summary>
        /// Return the root object of the graph.
        /// </summary>
        public Object Root { get; set; }
    }
}
