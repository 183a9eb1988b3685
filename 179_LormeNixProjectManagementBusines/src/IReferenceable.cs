namespace LormeNix.ProjectManagement.BusinessEntities
{
    /// <summary>
    /// Provides an unique reference identifier.
    /// </summary>
    public interface IReferenceable
    {
        /// <summary>
        /// The reference for the implementing-entity. This is a unique string or number system identifier.
        /// </summary>
        string Reference { get; }
    }
}
