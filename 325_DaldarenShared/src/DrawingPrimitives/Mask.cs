using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared
{
    /// <summary>
    /// The display switches a primitive belongs to, as bits; a drawing shows a primitive when its
    /// mask shares a bit with the switches turned on. Each registered line has a switch of its own
    /// (Types.MaskDetail), so a mask holds as many switches as the lines need: switches 0 to 63 in
    /// one word, the rest in more words; past the last word every switch is as the last word's top
    /// bit, so that -1 is every switch and ~ of a mask turns every other switch on.
    /// </summary>
    [Serializable]
    public partial struct Mask : IEquatable<Mask>
    {
        private readonly long _bits;

        // Switches 64 on, 64 to a word; null when they are all as _bits's top bit (a job written
        // before masks had more than 64 switches reads so).
        [OptionalField]
        private readonly long[] _more;

        public Mask(long bits)
        {
            _bits = bits;
            _more = null;
        }

        // The words from switch 0 on; the last words that repeat the one before them are dropped,
        // so that equal masks hold equal words.
        private Mask(long[] words)
        {
            int count = words.Length;
            while (count > 1 && words[count - 1] == (words[count - 2] < 0 ? -1L : 0L))
                count--;
            _bits = words[0];
            _more = null;
            if (count > 1)
            {
                _more = new long[count - 1];
                Array.Copy(words, 1, _more, 0, count - 1);
            }
        }

        /// <summary>
        /// The mask of one switch alone (Types gives each registered line its own).
        /// </summary>
        internal static Mask Switch(int index)
        {
            long[] words = new long[index / 64 + 2];
            words[index / 64] = 1L << (index % 64);
            return new Mask(words);
        }

        private int WordCount
        {
            get { return _more == null ? 1 : _more.Length + 1; }
        }

        private long Word(int index)
        {
            if (index == 0)
                return _bits;
            if (_more != null && index <= _more.Length)
                return _more[index - 1];
            return (_more == null ? _bits : _more[_more.Length - 1]) < 0 ? -1L : 0L;
        }

        private static Mask Combine(Mask a, Mask b, Func<long, long, long> operation)
        {
            if (a._more == null && b._more == null)
                return new Mask(operation(a._bits, b._bits));
            long[] words = new long[Math.Max(a.WordCount, b.WordCount)];
            for (int i = 0; i < words.Length; i++)
                words[i] = operation(a.Word(i), b.Word(i));
            return new Mask(words);
        }

        /// <summary>
        /// No switch.
        /// </summary>
        public static readonly Mask Zero = new Mask(0);

        /// <summary>
        /// Every switch (all bits set).
        /// </summary>
        public static readonly Mask MinusOne = new Mask(-1);

        /// <summary>
        /// Every switch, as part 318's attic plan view names it.
        /// </summary>
        public static readonly Mask All = MinusOne;

        internal bool Intersects(Mask other)
        {
            int count = Math.Max(WordCount, other.WordCount);
            for (int i = 0; i < count; i++)
            {
                if ((Word(i) & other.Word(i)) != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Whether every switch of this mask is one of the other's.
        /// </summary>
        internal bool IsWithin(Mask other)
        {
            int count = Math.Max(WordCount, other.WordCount);
            for (int i = 0; i < count; i++)
            {
                if ((Word(i) & other.Word(i)) != Word(i))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Whether this mask shares a switch with the other.
        /// </summary>
        public bool ContainsMaskBits(Mask other)
        {
            return Intersects(other);
        }

        public bool Equals(Mask other)
        {
            if (_bits != other._bits || WordCount != other.WordCount)
                return false;
            for (int i = 1; i < WordCount; i++)
            {
                if (Word(i) != other.Word(i))
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is Mask && Equals((Mask)obj);
        }

        public override int GetHashCode()
        {
            int hash = _bits.GetHashCode();
            for (int i = 1; i < WordCount; i++)
                hash = hash * 31 + Word(i).GetHashCode();
            return hash;
        }

        public static bool operator ==(Mask a, Mask b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Mask a, Mask b)
        {
            return !a.Equals(b);
        }
    }
}
