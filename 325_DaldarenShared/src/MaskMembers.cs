// The mask values and tests that part 190's input and selection read (written from their callers;
// no part declares them).
namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>
        /// Every switch.
        /// </summary>
        public static readonly Mask ALL = MinusOne;

        public static readonly Mask eAll = MinusOne;

        /// <summary>
        /// Every switch (part 324's repair ghost geometry hit tests with it).
        /// </summary>
        public static readonly Mask Everything = MinusOne;

        /// <summary>
        /// The switches of every entity.
        /// </summary>
        public static readonly Mask ALL_ENTITIES = MinusOne;

        /// <summary>
        /// The switches of lines drawn in X, Y and Z (all of them).
        /// </summary>
        public static readonly Mask XYZEnabled = MinusOne;

        /// <summary>
        /// No switch.
        /// </summary>
        public static readonly Mask None = Zero;

        public static readonly Mask EmptyMask = Zero;

        public bool IsZero
        {
            get { return _bits == 0 && _more == null; }
        }

        public static explicit operator Mask(long bits)
        {
            return new Mask(bits);
        }
    }
}
