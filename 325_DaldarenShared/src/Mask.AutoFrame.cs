namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>
        /// No switch, as part 088's auto-frame manager names it (a placeholder hit test's mask).
        /// </summary>
        public static readonly Mask NotSet = Zero;

        /// <summary>
        /// No switch, and every switch, under the names part 088's label generator and fill-gap
        /// command give them.
        /// </summary>
        public static readonly Mask Empty = Zero;

        public static readonly Mask SALL = All;
    }
}
