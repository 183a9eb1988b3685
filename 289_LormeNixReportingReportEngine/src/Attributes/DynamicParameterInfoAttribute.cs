using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Provides the implementing <see cref="ReportCreator"/> (attributed with the <see cref="QueryParameterAttribute"/>) 
	/// with a means to store dynamic parameter information, and specifies the Method having this attribute will be want to receive it.
	/// </summary>
	/// <remarks>
	/// In a <see cref="ReportCreator"/>, that implements this attribute, it must also implement the <see cref="ISecondaryCreator"/> interface.
	///</remarks>
	[AttributeUsageAttribute(AttributeTargets.Method)]
	public sealed class DynamicParameterInfoAttribute : Attribute
	{
		/// <summary>
		/// Constructs DynamicParameterInfoAttribute.
		/// </summary>
		public DynamicParameterInfoAttribute()
		{
		}
	}
}
