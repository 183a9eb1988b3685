namespace LormeNix.Foundation.Core.Validation
{
    /// <summary>
    /// The suite's data-access files import this namespace (the global settings DAC of part 258,
    /// the work-day schedule DAC of part 074) but call none of its types; validation itself is in
    /// LormeNix.Foundation.Validation. This holder only makes the namespace exist so those using
    /// directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
