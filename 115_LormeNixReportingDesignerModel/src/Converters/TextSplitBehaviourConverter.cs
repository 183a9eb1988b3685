using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="TextSplitBehaviour"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class TextSplitBehaviourConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// The row order NoSplit, AtEndOfFullPage, AtEndOfCurrentPage is the order shown in the
		/// drop-down. Each resource key must exist in the localized resources.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  TextSplitBehaviour.NoSplit,
					                                                  "DesignerModel_TextSplitBehaviour_NoSplit"
				                                                  },
				                                                  {
					                                                  TextSplitBehaviour.
						                                                  AtEndOfFullPage,
					                                                  "DesignerModel_TextSplitBehaviour_AtEndOfFullPage"
				                                                  },
				                                                  {
					                                                  TextSplitBehaviour.
						                                                  AtEndOfCurrentPage,
					                                                  "DesignerModel_TextSplitBehaviour_AtEndOfCurrentPage"
				                                                  },
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for the text split behaviour enumeration.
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
			// The context is ignored, so all three behaviours are always offered.
			return _standardValues;
		}
	}
}
