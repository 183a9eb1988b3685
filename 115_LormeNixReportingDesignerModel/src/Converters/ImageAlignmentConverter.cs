using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="ImageAlignment"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class ImageAlignmentConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// These keys have no DesignerModel_ prefix, unlike the other converters. MiddleCentre uses
		/// the key ImageAlignment_Centre, so the keys cannot be derived from the enum names. The
		/// nine rows follow a 3x3 grid, read row by row from top-left to bottom-right.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  ImageAlignment.TopLeft,
					                                                	"ImageAlignment_TopLeft"
				                                                  },
				                                                  {
					                                                  ImageAlignment.TopCentre,
					                                                	"ImageAlignment_TopCentre"
				                                                  },
				                                                  {
					                                                  ImageAlignment.TopRight,
					                                                	"ImageAlignment_TopRight"
				                                                  },
				                                                  {
					                                                  ImageAlignment.MiddleLeft,
					                                                  "ImageAlignment_MiddleLeft"
				                                                  },
				                                                  {
					                                                  ImageAlignment.Centre,
					                                                    "ImageAlignment_Centre"
				                                                  },
				                                                  {
					                                                  ImageAlignment.MiddleRight,
					                                                    "ImageAlignment_MiddleRight"
				                                                  },
																  {
					                                                  ImageAlignment.BottomLeft,
					                                                    "ImageAlignment_BottomLeft"
				                                                  },
																  {
					                                                  ImageAlignment.BottomCentre,
					                                                    "ImageAlignment_BottomCentre"
				                                                  },
																  {
					                                                  ImageAlignment.BottomRight,
					                                                    "ImageAlignment_BottomRight"
				                                                  },
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for the image alignment enumeration.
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
			// All nine alignments are always offered.
			return _standardValues;
		}
	}
}
