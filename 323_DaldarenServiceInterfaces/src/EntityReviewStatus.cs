namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Where an entity stands in the engineering review (IReviewable's ReviewStatus): never
    /// reviewed, due for review, reviewed then put back to unreviewed by a change that affects
    /// engineering, changed since review, or reviewed. Part 204's wall starts at NeedsReview;
    /// part 134's engineering process keeps a review only when the entity was reviewed before.
    /// </summary>
    public enum EntityReviewStatus
    {
        NeverReviewed,
        NeedsReview,
        Unreviewed,
        Changed,
        Reviewed
    }
}
