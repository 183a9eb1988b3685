using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	///  Converts between the selected <see cref="AxisTickMarksEnum"/>
	///  and its displayed String value.
	/// </summary>
	/// <remarks>
	///  We use a custom converter, instead of implementing the standard
	///  ToString and FromString methods on the enumeration so that we can
	///  easily localize the string.
	/// </remarks>
	internal class AxisTickMarkConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// All four tick mark placements are listed, in the order shown in the editor: None,
		/// Inside, Outside, Cross.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  AxisTickMarksEnum.None,
					                                                  "DesignerModel_AxisTickMarksEnum_None"
				                                                  },
				                                                  {
					                                                  AxisTickMarksEnum.Inside,
					                                                  "DesignerModel_AxisTickMarksEnum_Inside"
				                                                  },
				                                                  {
					                                                  AxisTickMarksEnum.Outside,
					                                                  "DesignerModel_AxisTickMarksEnum_Outside"
				                                                  },
				                                                  {
					                                                  AxisTickMarksEnum.Cross,
					                                                  "DesignerModel_AxisTickMarksEnum_Cross"
				                                                  }
			                                                  });

		/// <summary>
		///  Returns a collection of standard values for the axis tick mark enumeration.
		/// </summary>
		/// <param name="context">A formatter context. This object can be used
		///  to extract additional information about the environment this converter
		///  is being invoked from. This can be null, so you should always check.
		///  Also, properties on the context object may also return null.</param>
		/// <returns>Returns a <see cref="StandardValuesCollection"/> that holds a
		///  list of <see cref="NamedSelectFromValue"/> items.</returns>
		public override StandardValuesCollection GetStandardValues(
			 ITypeDescriptorContext context)
		{
			// This is independent of the element being edited.
			return _standardValues;
		}
	}
}
