using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// The display switches a primitive belongs to, as bits; a drawing shows a primitive when its
    /// mask shares a bit with the switches turned on.
    /// </summary>
    [Serializable]
    public partial struct Mask : IEquatable<Mask>
    {
        private readonly long _bits;

        public Mask(long bits)
        {
            _bits = bits;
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
            return (_bits & other._bits) != 0;
        }

        /// <summary>
        /// Whether every switch of this mask is one of the other's.
        /// </summary>
        internal bool IsWithin(Mask other)
        {
            return (_bits & other._bits) == _bits;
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
            return _bits == other._bits;
        }

        public override bool Equals(object obj)
        {
            return obj is Mask && Equals((Mask)obj);
        }

        public override int GetHashCode()
        {
            return _bits.GetHashCode();
        }

        public static bool operator ==(Mask a, Mask b)
        {
            return a._bits == b._bits;
        }

        public static bool operator !=(Mask a, Mask b)
        {
            return a._bits != b._bits;
        }
    }
}
