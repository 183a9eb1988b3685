using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Specifies whether a <see cref="ReportCreator"/> supports external filtering.
	/// </summary>
	/// <remarks>This attribute is placed on a <see cref="ReportCreator"/>
	/// at implementation time to specify if the ReportCreator has the ability to 
	/// work with exclude filters supplied externally.  If this is specified in 
	/// a <see cref="ReportCreator"/>, the report designer must make an explicit 
	/// instance of the ReportCreator in the report to recognize any exclude filters specified in the 
	/// report instructions.</remarks>
	public sealed class SupportsExternalFilteringAttribute: Attribute
	{
		/// <summary>
		/// Creates a new SupportsExternalFilteringAttribute.
		/// </summary>
		public SupportsExternalFilteringAttribute()
		{
		}
	}
}
