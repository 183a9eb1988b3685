namespace LormeNix.Infrastructure.BusinessEntities.AuditTracking
{
    /// <summary>
    /// Choices for requiring change reason.
    /// </summary>
    public enum AuditReasonSelections
    {
        /// <summary>
        /// None means no reason is asked for. Required and Optional decide whether a reason must be
        /// given.
        /// </summary>
        None = 0,
        Required = 1,
        Optional = 2
    }

    /// <summary>
    /// Indicates if the object (or object with some properties) was deleted or added.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// The numeric values are stated explicitly, so keep them fixed.
        /// </summary>
        Add = 0,
        Delete = 1
    }
}
