using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Applied to a ReportCreator specifies the Message in the Report Creator resource file that is used to localize 
	/// the report display name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
	public sealed class DisplayNameResourceKeyAttribute : Attribute
	{
		#region Constants

		/// <summary>
		/// A key to a resource string that has the localized text for the class message
		/// </summary>
		readonly string _resourceKey;
		#endregion //Constants

		/// <summary>
		/// Constructs a DisplayNameResourceKeyAttribute using the specified key as the resourceKey.
		/// </summary>
		/// <param name="resourceKey">
		/// A key to a resource string that has the localized text for the display name.
		/// </param>
		public DisplayNameResourceKeyAttribute(string resourceKey)
		{
			// The key is stored as given; null or empty is neither checked nor replaced.
			_resourceKey = resourceKey;
		}

		/// <summary>
		/// Gets the resource key specified in the class constructor.
		/// </summary>
		/// <value>The resource key specified in the class constructor.</value>
		public string ResourceKey
		{
			// Read-only, so the key cannot change after the attribute has been applied.
			get { return _resourceKey; }
		}

	}
}
