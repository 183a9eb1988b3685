using System;

namespace LormeNix.Defaults.Utilities
{
    /// <summary>
    /// A loading item is an object containing a description and a value that can be display in a combobox
    /// </summary>
    public class LoadingItem<T>
    {
        /// <summary>
        /// Gets or sets the description
        /// </summary>
        public String Description
        {
            // The class does not override ToString, so a ComboBox needs DisplayMember set to
            // "Description" to show this text rather than the type name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public T Value
        {
            get;
            set;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="description">Description displayed</param>
        /// <param name="value">Value object</param>
        public LoadingItem(String description, T value)
        {
            // Neither argument is checked, so a null description or a default value is stored as
            // given.
            this.Description = description;
            this.Value = value;
        }
    }
}
