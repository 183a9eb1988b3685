namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>
        /// No switch, as part 088's auto-frame manager names it (a placeholder hit test's mask).
        /// </summary>
        public static readonly Mask NotSet = Zero;
    }
}
