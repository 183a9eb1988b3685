using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Enables a property to by marked as readonly when it normally would not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class OverrideReadOnlyAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the OverrideReadOnlyAttribute class, by
        /// providing the name of the property that controls the read only state
        /// of the property that it is applied to.
        /// </summary>
        /// <param name="dependencyName">The name of the property that controls the current properties read only state.</param>
        public OverrideReadOnlyAttribute(string dependencyName)
        {
            // The name is stored as given and is never checked against a real property here.
            this.dependencyName = dependencyName;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Names the property that controls the forced read-only state.
        /// </summary>
        private string dependencyName;

        /// <summary>
        /// Gets the name of the property that controls the current properties read only state.
        /// </summary>
        public string DependencyName
        {
            get { return dependencyName; }
        }
        #endregion
    }
}
