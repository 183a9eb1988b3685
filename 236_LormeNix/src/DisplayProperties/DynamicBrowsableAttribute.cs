using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Enables a property to be dynamically shown (or hidden), based upon the value
	/// of another property of the object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class DynamicBrowsableAttribute : Attribute	
	{
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DynamicBrowsableAttribute class, by
        /// providing the name of the property that controls the "Browsable" state
        /// of the property it is applied to.
        /// </summary>
        /// <param name="dependencyName">The name of the property that controls this property's browsability</param>
        public DynamicBrowsableAttribute(string dependencyName)
		{
            // The name is stored as given and is never checked against a real property here.
            this.dependencyName = dependencyName; 
		}

        /// <summary>
        /// The names given as an array, as the trace properties write them (one name each); the
        /// first name is the one read.
        /// </summary>
        public DynamicBrowsableAttribute(string[] dependencyNames) : this(dependencyNames[0])
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Names the property whose value decides whether this property is shown.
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
