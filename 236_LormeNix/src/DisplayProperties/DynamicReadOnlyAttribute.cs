using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Enables a property to be dynamically marked as read-only, based upon the value
	/// of another property of the object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class DynamicReadOnlyAttribute : Attribute	
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the DynamicReadOnlyAttribute class, by
		/// providing the name of the property that controls the "Read-Only" state
		/// of the property this attribute is applied to.
		/// </summary>
		/// <param name="dependencyName">The name of the property that controls this propertie's "Read-Only" state.</param>
		public DynamicReadOnlyAttribute(string dependencyName)
		{
			// The name is stored as given and is never checked against a real property here.
			this.dependencyName = dependencyName; 
		}

		#endregion

		#region Properties
        /// <summary>
        /// Names the property whose value decides whether this property is read-only.
        /// </summary>
        private string dependencyName;

        /// <summary>
        /// Gets the name of the property that controls the "Read-Only" state of
        /// the property this attribute is applied to.
        /// </summary>
        public string DependencyName
		{
			get { return dependencyName; } 
		}
		#endregion
	}
}
