using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	///  Converts between the selected <see cref="DataElementStyleEnum"/>
	///  and its displayed String value.
	/// </summary>
	/// <remarks>
	///  We use a custom converter, instead of implementing the standard
	///  ToString and FromString methods on the enumeration so that we can
	///  easily localize the string.
	/// </remarks>
	internal class DataElementStyleConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// The report-level set leaves out Auto and ElementValue.
		/// </summary>
		private static readonly StandardValuesCollection _standardValuesForReport =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {
						  DataElementStyleEnum.AttributeNormal,
						  "DesignerModel_DataElementStyleEnum_AttributeNormal"
					  },
					 {DataElementStyleEnum.ElementNormal, "DesignerModel_DataElementStyleEnum_ElementNormal"}
				 });

		/// <summary>
		/// The textbox set has all four styles and is also the fallback.
		/// </summary>
		private static readonly StandardValuesCollection _standardValuesForTextbox =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {DataElementStyleEnum.Auto, "DesignerModel_DataElementStyleEnum_Auto"},
					 {
						  DataElementStyleEnum.AttributeNormal,
						  "DesignerModel_DataElementStyleEnum_AttributeNormal"
					  },
					 {DataElementStyleEnum.ElementNormal, "DesignerModel_DataElementStyleEnum_ElementNormal"},
					 {DataElementStyleEnum.ElementValue, "DesignerModel_DataElementStyleEnum_ElementValue"},
				 });

		/// <summary>
		///  Returns a collection of standard values for the data element style enumeration.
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
			// With a null context or instance, the textbox set is returned.
			if (context != null && context.Instance != null)
			{
				// This compares exact types, so subclasses of DesignTextbox or DesignReport fall
				// through to the fallback below.
				if (context.Instance.GetType() ==
				    typeof (Layout.DesignTextbox))
				{
					return _standardValuesForTextbox;
				}

				if (context.Instance.GetType() == typeof (Layout.DesignReport))
				{
					return _standardValuesForReport;
				}
			}
			// Every other element type, and a missing context, gets the full textbox set.
			return _standardValuesForTextbox;
		}
	}
}
