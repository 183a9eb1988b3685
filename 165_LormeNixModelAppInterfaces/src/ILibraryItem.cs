namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// Holds information about an individual library element
    /// </summary>
    public interface ILibraryItem
    {
        /// <summary>
        /// The name of the element being presented.
        /// </summary>
        string Name { get; }
    }
}
