namespace LormeNix.Foundation.UI.Attributes
{
    /// <summary>
    /// Positions for a <see cref="FusionInjectionAttribute"/> that place a view relative to the
    /// others of its grouping: Last sorts after every numbered position.
    /// </summary>
    public static class FusionInjectionTabOrder
    {
        public const int Last = int.MaxValue;
    }
}
