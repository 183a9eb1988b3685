using System;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// Holds information about an individual job property element
    /// </summary>
    public interface IJobProperty
    {
        /// <summary>
        /// The name of the element being presented.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name of the element being presented
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the value of the property
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets or sets the data type of the property (Unset, String, Integer, DateTime)
        /// </summary>
        Type DataType { get; set; }

        /// <summary>
        /// Gets or sets the description of the property
        /// </summary>
        string Description { get; set; }


        /// <summary>
        /// Gets or sets category of the property
        /// </summary>
        string Category { get; set; }


    }
}
