using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="ImageSizingEnum"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class ImageSizingConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// The drop-down order is AutoSize, Fit, FitProportional, ShrinkOnly, ShrinkProportional,
		/// Clip. Adding a value to ImageSizingEnum without adding a row here leaves it unselectable
		/// in the editor.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  ImageSizingEnum.AutoSize,
					                                                  "DesignerModel_ImageSizingEnum_AutoSize"
				                                                  },
				                                                  {
					                                                  ImageSizingEnum.Fit,
					                                                  "DesignerModel_ImageSizingEnum_Fit"
				                                                  },
				                                                  {
					                                                  ImageSizingEnum.FitProportional,
					                                                  "DesignerModel_ImageSizingEnum_FitProportional"
				                                                  },
				                                                  {
					                                                  ImageSizingEnum.ShrinkOnly,
					                                                  "DesignerModel_ImageSizingEnum_ShrinkOnly"
				                                                  },
				                                                  {
					                                                  ImageSizingEnum.ShrinkProportional,
					                                                  "DesignerModel_ImageSizingEnum_ShrinkProportional"
				                                                  },
				                                                  {
					                                                  ImageSizingEnum.Clip,
					                                                  "DesignerModel_ImageSizingEnum_Clip"
				                                                  },
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for the image sizing enumeration.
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
			// The context is ignored, so all six sizing modes are always offered.
			return _standardValues;
		}
	}
}
