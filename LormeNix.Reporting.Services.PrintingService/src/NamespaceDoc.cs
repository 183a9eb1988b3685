namespace LormeNix.Reporting.Services.PrintingService
{
    /// <summary>
    /// The delivery processor's definition of the page processing service (part 039) imports this
    /// namespace and uses none of its types; this holder only makes it exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
