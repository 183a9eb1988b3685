using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Dynamically specifies the DisplayName
	/// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class DynamicDisplayNameAttribute : Attribute
	{
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DynamicDisplayNameAttribute class, by
        /// providing the name of the property that provides the dynamic DisplayName
        /// information.
        /// </summary>
        /// <param name="dependencyName">The name of the property that provides the dynamic "DisplayName" information</param>
		public DynamicDisplayNameAttribute(string dependencyName)
		{
            this.dependencyName = dependencyName;
		}

        #endregion
        
        #region Properties

        private string dependencyName;

        /// <summary>
        /// Gets the name of the property that provides the dynamic display name information
        /// </summary>
        public string DependencyName
		{
            get { return dependencyName; } 
		}
              
        #endregion

        /// <summary>
        /// Determines whether two DynamicDisplayNameAttribute instances are equal.
        /// </summary>
        /// <param name="obj">The System.Object to test the value equality of.</param>
        /// <returns>True if the value of the specified instance is equal to the current System.Object.</returns>
        public override bool Equals(object obj)
        {
            //equal references
            if (this == obj)
            {
                return true;
            }

            //check if the obj is of the same type we are.
            DynamicDisplayNameAttribute attr = obj as DynamicDisplayNameAttribute;

            //do the values match
            return (attr != null) && (attr.dependencyName.Equals(dependencyName));
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // A null dependency name throws here as well.
            return 1913 + dependencyName.GetHashCode() * 13421;
        }
	}
    
}
