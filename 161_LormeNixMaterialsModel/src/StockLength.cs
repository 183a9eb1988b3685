using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A stock length of a material and the usage it is stocked for.
    /// </summary>
    public class StockLength
    {
        /// <summary>
        /// Counts two stock lengths of one usage as the same when their lengths differ by no more
        /// than the tolerance. Equal items must share a hash, and lengths within tolerance may hash
        /// apart, so only the usage is hashed.
        /// </summary>
        public sealed class EqualityComparer : IEqualityComparer<StockLength>
        {
            private readonly float _tolerance;

            public EqualityComparer(float tolerance)
            {
                _tolerance = tolerance;
            }

            public bool Equals(StockLength x, StockLength y)
            {
                if (ReferenceEquals(x, y))
                    return true;
                if (x == null || y == null)
                    return false;
                return x._usage == y._usage && Math.Abs(x._length - y._length) <= _tolerance;
            }

            public int GetHashCode(StockLength obj) => obj._usage.GetHashCode();
        }

        /// <summary>
        /// Orders stock lengths by length, lengths within the tolerance counting as equal, then by usage.
        /// </summary>
        public sealed class Comparer : IComparer<StockLength>
        {
            private readonly float _tolerance;

            public Comparer(float tolerance)
            {
                _tolerance = tolerance;
            }

            public int Compare(StockLength x, StockLength y)
            {
                if (ReferenceEquals(x, y))
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;
                if (Math.Abs(x._length - y._length) > _tolerance)
                    return x._length.CompareTo(y._length);
                return x._usage.CompareTo(y._usage);
            }
        }

        private readonly float _length;
        private readonly StockLengthUsageTypes _usage;

        public float Length => _length;
        public StockLengthUsageTypes Usage => _usage;

        /// <summary>
        /// The same usage and a length within the tolerance.
        /// </summary>
        public bool IsMatch(StockLength other, float tolerance) => new EqualityComparer(tolerance).Equals(this, other);

        public StockLength(float length, StockLengthUsageTypes usage)
        {
            _length = length;
            _usage = usage;
        }

        /// <summary>
        /// Whether item has the same length and usage.
        /// </summary>
        public bool Same(StockLength item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _length == item._length
                && _usage == item._usage;
        }

        /// <summary>
        /// Whether the stock length has an actual length; a zero length stands for no particular length.
        /// </summary>
        public bool IsDefinedLength => _length > 0f;
    }
}
