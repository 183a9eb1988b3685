using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	///  Converts between the selected <see cref="DataInstanceElementOutputEnum"/>
	///  and its displayed String value.
	/// </summary>
	/// <remarks>
	///  We use a custom converter, instead of implementing the standard
	///  ToString and FromString methods on the enumeration so that we can
	///  easily localize the string.
	/// </remarks>
	internal class DataInstanceElementOutputConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// Only two choices are offered. There is no Auto entry here.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {
						  DataInstanceElementOutputEnum.Output,
						  "DesignerModel_DataInstanceElementOutputEnum_Output"
					  },
					 {
						  DataInstanceElementOutputEnum.NoOutput,
						  "DesignerModel_DataInstanceElementOutputEnum_NoOutput"
					  }
				 });

		/// <summary>
		///  Returns a collection of standard values for the data instance element output enumeration.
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
			// The same shared collection is returned on every call, and the context is ignored.
			return _standardValues;
		}
	}
}
