namespace Daldaren.Shared
{
    // The report drawings' visibility (part 186's truss display and WPF renderer): a checker whose
    // switches are the complement of a renderer's hidden mask, made and given its mask after; and
    // part 020's drawing views' checker, which their switches give its mask after their first drawing.
    public partial struct Mask
    {
        /// <summary>
        /// The switches the mask does not hold (every bit flipped).
        /// </summary>
        public static Mask OnesComplement(Mask mask)
        {
            return ~mask;
        }
    }

    public partial class VisibilityChecker
    {
        /// <summary>
        /// A checker that shows every switch until its OverallMask is set (as a view's mask starts
        /// with all switches on, less those its switches turn off).
        /// </summary>
        public VisibilityChecker()
            : this(Mask.MinusOne)
        {
        }
    }
}
