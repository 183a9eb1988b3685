using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	///  Converts between the selected <see cref="ImageSourceEnum"/>, other than none,
	///  and its displayed String value.
	/// </summary>
	/// <remarks>
	///  We use a custom converter, instead of implementing the standard
	///  ToString and FromString methods on the enumeration so that we can
	///  easily localize the string.
	/// </remarks>
	public class NotNoneImageSourceConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// This is the same list as ImageSourceConverter but without the None entry. It is meant
		/// for properties where an image source must be chosen.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {ImageSourceEnum.Shared, "DesignerModel_ImageSourceEnum_Shared"},
					 {
						  ImageSourceEnum.External,
						  "DesignerModel_ImageSourceEnum_External"
					  },
					 {ImageSourceEnum.Embedded, "DesignerModel_ImageSourceEnum_Embedded"},
					 {
						  ImageSourceEnum.Database,
						  "DesignerModel_ImageSourceEnum_Database"
					  },
				 });

		/// <summary>
		///  Returns a collection of standard values for the not none image source enumeration.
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
			// None never appears in this list.
			return _standardValues;
		}
	}
}
