using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public static partial class Types
    {
        private static Mask modifierSwitches;

        /// <summary>
        /// The switches that modify how other lines are drawn rather than show lines of their own
        /// (part 020's switch tree shows them in italics and leaves them out of the tree's state).
        /// </summary>
        public static Mask ModifierSwitches
        {
            get { return modifierSwitches; }
        }

        /// <summary>
        /// Records the lines of the mask as modifier switches.
        /// </summary>
        public static void RegisterModifierSwitches(Mask mask)
        {
            lock (defaultColorStyles)
            {
                modifierSwitches = modifierSwitches | mask;
            }
        }
    }
}

namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>
        /// Orders masks by their switch bits (part 020's switch tree sorts its nodes so).
        /// </summary>
        public int CompareTo(Mask other)
        {
            return _bits.CompareTo(other._bits);
        }
    }
}
