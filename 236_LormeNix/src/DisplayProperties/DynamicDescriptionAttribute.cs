using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Dynamically specifies the Description
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DynamicDescriptionAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DynamicDescriptionAttribute class, by
        /// providing the name of the property that provides the dynamic Description
        /// information.
        /// </summary>
        /// <param name="dependencyName">The name of the property that provides the dynamic "Description" information</param>
        public DynamicDescriptionAttribute(string dependencyName)
        {
            // Names the property that supplies the description text; it is not checked here.
            this.dependencyName = dependencyName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the name of the property that supplies the description.
        /// </summary>
        private string dependencyName;

        /// <summary>
        /// Gets the name of the property that provides the dynamic Description information
        /// </summary>
        public string DependencyName
        {
            get { return dependencyName; }
        }

        #endregion
    }

}
