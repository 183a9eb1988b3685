using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Enables the hiding of existing properties when marked as browsable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class OverrideBrowsableAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the OverrideBrowsableAttribute class, by
        /// providing the name of the property that controls this properties 
        /// overridden browse state.
        /// </summary>
        /// <param name="dependencyName">The name of the property that controls this properties browse state</param>
        public OverrideBrowsableAttribute(string dependencyName)
        {
            // The name is stored as given and is never checked against a real property here.
            this.dependencyName = dependencyName;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Names the property that controls the overridden browse state.
        /// </summary>
        private string dependencyName;

        /// <summary>
        /// Gets the name of the property that controls the current properties Browsability
        /// </summary>
        public string DependencyName
        {
            get { return dependencyName; }
        }
        #endregion

    }
}
