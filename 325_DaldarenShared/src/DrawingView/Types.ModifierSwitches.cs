using System;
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
        /// Orders masks by their switch bits, as numbers (part 020's switch tree sorts its nodes so).
        /// </summary>
        public int CompareTo(Mask other)
        {
            int count = Math.Max(WordCount, other.WordCount);
            long sign = Word(count), otherSign = other.Word(count);
            if (sign != otherSign)
                return sign.CompareTo(otherSign);
            for (int i = count - 1; i >= 0; i--)
            {
                if (Word(i) != other.Word(i))
                    return ((ulong)Word(i)).CompareTo((ulong)other.Word(i));
            }
            return 0;
        }
    }
}
