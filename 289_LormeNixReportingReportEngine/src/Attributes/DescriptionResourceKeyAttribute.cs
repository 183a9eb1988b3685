using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Applied to a ReportCreator specifies the Message in the Report Creator resx that is used to localize the report description
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Parameter)]
	public sealed class DescriptionResourceKeyAttribute : Attribute
	{

		#region Constants

		/// <summary>
		/// A key to a resource string that has the localized text for the class description
		/// </summary>
		readonly string _resourceKey;
		#endregion  //Constants

		/// <summary>
		/// Constructs a DescriptionResourceKeyAttribute using the specified key as the resourceKey.
		/// </summary>
		/// <param name="resourceKey">
		/// A key to a resource string that has the localized text for the class description.
		/// </param>
		public DescriptionResourceKeyAttribute(string resourceKey)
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
