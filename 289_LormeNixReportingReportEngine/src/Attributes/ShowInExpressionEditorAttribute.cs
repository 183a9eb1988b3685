using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Applied to a <see cref="ReportCreator"/> decendent if the Report Creator class listed should always be displayed in the expression editor 
	/// and code coverage testing should always count the results.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ShowInExpressionEditorAttribute : Attribute
	{
		/// <summary>
		/// Creates a new ShowInExpressionEditorAttribute.
		/// </summary>
		public ShowInExpressionEditorAttribute()
		{
		}
	}
}
