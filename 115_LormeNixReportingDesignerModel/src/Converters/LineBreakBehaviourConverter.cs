using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="LineBreakBehaviour"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class LineBreakBehaviourConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// The rows give the choices Keep, Remove and Replace, in that order in the editor.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  LineBreakBehaviour.Keep,
					                                                  "DesignerModel_LineBreakBehaviour_Keep"
				                                                  },
				                                                  {
					                                                  LineBreakBehaviour.Remove,
					                                                  "DesignerModel_LineBreakBehaviour_Remove"
				                                                  },
				                                                  {
					                                                  LineBreakBehaviour.Replace,
					                                                  "DesignerModel_LineBreakBehaviour_Replace"
				                                                  },
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for the line break behaviour enumeration.
		/// </summary>
		/// <param name="context">A formatter context. This object can be used
		/// to extract additional information about the environment this converter
		/// is being invoked from. This can be null, so you should always check.
		/// Also, properties on the context object may also return null.</param>
		/// <returns>Returns a <see cref="StandardValuesCollection"/> that holds a
		/// list of <see cref="NamedSelectFromValue"/> items.</returns>
		public override StandardValuesCollection GetStandardValues(
												ITypeDescriptorContext context)
		{
			// The same three choices are returned regardless of context.
			return _standardValues;
		}
	}
}
