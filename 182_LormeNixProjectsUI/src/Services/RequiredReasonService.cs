namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The required reason service that asks the user each time a change needs a reason, keeping
    /// no answer (the management integration's editable API, part 153, registers it); it asks
    /// through the same dialog as <see cref="CachingRequiredReasonService"/> with caching off.
    /// </summary>
    public class RequiredReasonService : IRequiredReasonService
    {
        public string GetRequiredReason(bool isReasonRequired, bool canCancel)
        {
            return new CachingRequiredReasonService { CacheReasons = false }.GetRequiredReason(isReasonRequired, canCancel);
        }
    }
}
