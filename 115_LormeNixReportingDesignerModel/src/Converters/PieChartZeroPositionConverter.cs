using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	///  Converts between the selected <see cref="PieChartZeroPositionEnum"/>
	///  and its displayed String value.
	/// </summary>
	/// <remarks>
	///  We use a custom converter, instead of implementing the standard
	///  ToString and FromString methods on the enumeration so that we can
	///  easily localize the string.
	/// </remarks>
	internal class PieChartZeroPositionConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// The positions run clockwise from twelve o'clock.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {
						  PieChartZeroPositionEnum.TwelveOClock,
						  "DesignerModel_PieChartZeroPositionEnum_TwelveOClock"
					  },
					 {
						  PieChartZeroPositionEnum.ThreeOClock,
						  "DesignerModel_PieChartZeroPositionEnum_ThreeOClock"
					  },
					 {
						  PieChartZeroPositionEnum.SixOClock,
						  "DesignerModel_PieChartZeroPositionEnum_SixOClock"
					  },
					 {
						  PieChartZeroPositionEnum.NineOClock,
						  "DesignerModel_PieChartZeroPositionEnum_NineOClock"
					  }
				 });

		/// <summary>
		///  Returns a collection of standard values for the pie chart zero position enumeration.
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
			// All four positions are always offered.
			return _standardValues;
		}
	}
}
