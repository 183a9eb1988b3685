using System.Collections.Generic;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Sums load objects, each scaled by a factor, into one: a load combination's result.
    /// </summary>
    public interface ILoadObjectBuilder<T>
    {
        void Add(IEnumerable<T> loadObject, float scale);

        void Add(IEnumerable<T> loadObject);

        /// <summary>Hands over the sum of everything added since the last Create and starts afresh.</summary>
        T Create();

        /// <summary>A new, empty builder of the same kind.</summary>
        ILoadObjectBuilder<T> Copy();
    }
}
