using System.Collections.Generic;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// This is a collection of job properties separated by category for display in a grid or data template
    /// </summary>
    public interface IJobPropertyGroup
    {
        /// <summary>
        /// The group name
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// The list of job properties in this library group
        /// </summary>
        IList<IJobProperty> Properties { get; }
    }
}
