using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="LegendLayoutEnum"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class LegendLayoutConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// There are three layouts, shown in the order Column, Row, Table.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  LegendLayoutEnum.Column,
					                                                  "DesignerModel_LegendLayoutEnum_Column"
				                                                  },
				                                                  {
					                                                  LegendLayoutEnum.Row,
					                                                  "DesignerModel_LegendLayoutEnum_Row"
				                                                  },
				                                                  {
					                                                  LegendLayoutEnum.Table,
					                                                  "DesignerModel_LegendLayoutEnum_Table"
				                                                  }
		                                                  });
		/// <summary>
		/// Returns a collection of standard values for the legend layout enumeration.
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
			// The context is ignored.
			return _standardValues;
		}
	}
}
