namespace LormeNix.Reporting.Services.PageProcessingService.Processing.Utils
{
    /// <summary>
    /// The delivery processor's definition (IDeliveryProcessor.cs) imports this namespace and uses
    /// none of its types; this holder only makes it exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
