using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="ImageSourceEnum"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class ImageSourceConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// None is listed last, after the four real sources. NotNoneImageSourceConverter holds the
		/// same rows without None, so the two lists must be kept in step.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  ImageSourceEnum.Shared,
					                                                  "DesignerModel_ImageSourceEnum_Shared"
				                                                  },
				                                                  {
					                                                  ImageSourceEnum.External,
					                                                  "DesignerModel_ImageSourceEnum_External"
				                                                  },
				                                                  {
					                                                  ImageSourceEnum.Embedded,
					                                                  "DesignerModel_ImageSourceEnum_Embedded"
				                                                  },
				                                                  {
					                                                  ImageSourceEnum.Database,
					                                                  "DesignerModel_ImageSourceEnum_Database"
				                                                  },
				                                                  {
					                                                  ImageSourceEnum.None,
					                                                  "DesignerModel_ImageSourceEnum_None"
				                                                  },
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for the image source enumeration.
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
			// The same five choices are offered for every element.
			return _standardValues;
		}
	}
}
