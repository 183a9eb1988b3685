namespace LormeNix.Foundation.UI.Attributes
{
    /// <summary>
    /// Where a view that a <see cref="FusionInjectionAttribute"/> marks is injected.
    /// </summary>
    public enum FusionInjectionScope
    {
        Everywhere,
        LocalOnly
    }
}
