using System.Collections.Generic;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// This is a collection of library items separated by category for display in a combo box or data template
    /// </summary>
    public interface ILibraryGroup
    {
        /// <summary>
        /// The group name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The list of properties in this library group
        /// </summary>
        IEnumerable<ILibraryItem> Items { get; }
    }
}
