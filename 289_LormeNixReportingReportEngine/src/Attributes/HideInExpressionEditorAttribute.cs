using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Applied to available methods on a <see cref="ReportCreator"/> that is supplied or to the <see cref="ReportCreator"/> class itself 
	/// should be hidden from being displayed in the Expression Editor.  The only exception is if the class or method is also tagged with the 
	/// ShowInExpressionEditorAttribute and is counted.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class HideInExpressionEditorAttribute : Attribute
	{
		/// <summary>
		/// Creates a new HideInExpressionEditorAttribute.
		/// </summary>
		public HideInExpressionEditorAttribute()
		{
		}
	}
}
