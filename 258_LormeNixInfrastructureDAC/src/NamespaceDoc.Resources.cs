namespace LormeNix.Infrastructure.DAC.Resources
{
    /// <summary>
    /// The work-day schedules' data access (part 074) imports this namespace and calls none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
