namespace Daldaren.Shared
{
    // The report drawings' visibility (part 186's truss display and WPF renderer): a checker whose
    // switches are the complement of a renderer's hidden mask, made empty and given its mask after.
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
        /// A checker that shows no switch until its OverallMask is set.
        /// </summary>
        public VisibilityChecker()
            : this(Mask.Zero)
        {
        }
    }
}
