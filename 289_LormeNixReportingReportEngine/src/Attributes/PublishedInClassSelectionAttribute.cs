using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Applied to <see cref="ReportCreator"/> and indicates that it will be counted during code coverage testing
	///  and should be displayed in the <see cref="WindowsReport"/> Type selection drop downs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PublishedInClassSelectionAttribute : Attribute
	{
		/// <summary>
		/// Creates a new PublishedInClassSelectionAttribute.
		/// </summary>
		public PublishedInClassSelectionAttribute()
		{
		}
	}
}
