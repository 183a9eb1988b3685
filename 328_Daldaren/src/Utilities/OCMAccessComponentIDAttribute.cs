using System;

namespace Daldaren.Utilities
{
	/// <summary>
	/// Provides the component ID to the attribute user.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple=false)]
	public sealed class OCMAccessComponentIDAttribute : Attribute
	{
		#region Members
		private string componentID;
		#endregion

		#region Properties

		/// <summary>
		/// Gets the Component ID of the component.
		/// </summary>
		public string ComponentID
		{
			get
			{
				// Read-only after construction, so a tagged assembly or class keeps one fixed ID.
				return this.componentID;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Initializes a new instance of the OCMAccessComponentIDAttribute class.
		/// </summary>
		/// <param name="componentID">The ID of the component.</param>
		public OCMAccessComponentIDAttribute (string componentID)
		{
			// The ID is stored as given; a null or empty value is not rejected.
			this.componentID = componentID;
		}
		#endregion
	}	
}
