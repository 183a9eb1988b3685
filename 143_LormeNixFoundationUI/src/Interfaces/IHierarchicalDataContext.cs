namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Interface for exposing POCOs that are a part of a larger family and have a "parent" that is necessary to retrieve for bindings and other purposes
    /// </summary>
    public interface IHierarchicalDataContext
    {
        /// <summary>
        /// The parent of this data context.
        /// </summary>
        IHierarchicalDataContext Parent { get; }
    }
}
