using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Enables a property to be dynamically indented based upon a dependency.
	/// </summary>
	public class DynamicNameIndentAttribute : Attribute
	{
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DynamicNameIndentAttribute class.
        /// </summary>
        /// <param name="indentSizePropName">The name of another property that provides this current property's indent size</param>
        public DynamicNameIndentAttribute(string indentSizePropName)
        {
            // The dependency holds the name of the property that supplies the indent size.
            this.dependencyName = indentSizePropName; 
        }

        #endregion

        #region Properties

        private string dependencyName;

        /// <summary>
        /// Gets the name of the dependency where Indent information is located
        /// </summary>
        public string DependencyName
        {
            get { return dependencyName; } 
        }

        #endregion

	}
}
