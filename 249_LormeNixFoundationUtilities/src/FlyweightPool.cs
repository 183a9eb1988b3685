using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Keeps one shared instance of each value of <typeparamref name="T"/> (flyweights): interning
    /// a value returns the instance first interned with an equal value, as the comparer decides.
    /// </summary>
    public class FlyweightPool<T> : IFlyweightPool, IEnumerable<T> where T : class
    {
        private readonly Dictionary<T, T> _instances;
        private readonly bool _threadSafe;

        /// <param name="comparer">Decides which values are equal.</param>
        /// <param name="threadSafe">Whether each call takes the pool's lock.</param>
        public FlyweightPool(IEqualityComparer<T> comparer, bool threadSafe)
        {
            _instances = new Dictionary<T, T>(comparer);
            _threadSafe = threadSafe;
        }

        /// <summary>
        /// The pooled instance equal to <paramref name="instance"/>; <paramref name="instance"/>
        /// itself, now pooled, where the pool held no equal value.
        /// </summary>
        public T Intern(T instance)
        {
            if (!_threadSafe)
                return InternUnlocked(instance);
            lock (_instances)
                return InternUnlocked(instance);
        }

        private T InternUnlocked(T instance)
        {
            T pooled;
            if (_instances.TryGetValue(instance, out pooled))
                return pooled;
            _instances.Add(instance, instance);
            return instance;
        }

        public void Clear()
        {
            _instances.Clear();
        }

        /// <summary>
        /// The pooled instances, as they stand when the enumeration starts (the materials refresh
        /// of part 328 updates them while it walks the pool).
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            T[] instances;
            if (_threadSafe)
            {
                lock (_instances)
                    instances = _instances.Values.ToArray();
            }
            else
                instances = _instances.Values.ToArray();
            return ((IEnumerable<T>)instances).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
