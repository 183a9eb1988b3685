namespace LormeNix.Administration.BusinessManagers.Infrastructure
{
    /// <summary>
    /// The mobile app's peak user validation handler (part 128) imports this namespace and uses
    /// none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
