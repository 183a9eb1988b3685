using System;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Provides additional functionality for working with the garbage collector.
    /// </summary>
    public static class GarbageCollectorHelper
    {
        /// <summary>
        /// Explicitly request garbage collection.
        /// </summary>
        public static void ExplicitlyRequestGarbageCollection()
        {
            // This forces a collection of all generations. It does not wait for pending finalizers
            // to run.
            GC.Collect();
        }
    }
}
