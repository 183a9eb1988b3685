using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="NestedRowsBehaviour"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class NestedRowsBehaviourConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// The choices widen in scope from the parent's single row, to the parent's rows, to all
		/// rows of the data set, and they are shown in that order.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  NestedRowsBehaviour.
						                                                  ParentDataRegionRow,
					                                                  "DesignerModel_NestedRowsBehaviour_ParentDataRegionRow"
				                                                  },
				                                                  {
					                                                  NestedRowsBehaviour.
						                                                  ParentDataRegionRows,
					                                                  "DesignerModel_NestedRowsBehaviour_ParentDataRegionRows"
				                                                  },
				                                                  {
					                                                  NestedRowsBehaviour.
						                                                  AllDataSetRows,
					                                                  "DesignerModel_NestedRowsBehaviour_AllDataSetRows"
				                                                  },
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for the nested rows behaviour enumeration.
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
			// One shared collection serves every caller.
			return _standardValues;
		}
	}
}
