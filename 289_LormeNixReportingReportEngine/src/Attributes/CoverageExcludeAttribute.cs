using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Applied to methods of a <see cref="ReportCreator"/> decendent that should not be counted during code coverage testing.
	/// </summary>
	/// <remarks>These classes cannot have their code testable and the attribute can only be implemented on methods.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CoverageExcludeAttribute : Attribute
	{
		/// <summary>
		/// Creates a new CoverageExcludeAttribute.
		/// </summary>
		public CoverageExcludeAttribute()
		{
		}
	}
}
