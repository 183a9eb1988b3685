using System;

namespace LormeNix.Reporting.ReportEngine.Constants
{
	public static class DeliveryConstants
	{
		/// <summary>
		/// String representation of the tab character
		/// </summary>
		public const string TabDelimiter = "\\t";

		/// <summary>
		/// String representation of the non-delimiter
		/// </summary>
		public const string NoDelimiter = "";

		/// <summary>
		/// Character separator between tokens in context symbol expressions.  
		/// </summary>
		public const char ContextSymbolTokenDelimiter = '%';

		public const int PdfHighImageQualityLevel = 100;
		public const int PdfMediumImageQualityLevel = 80;
		public const int PdfLowImageQualityLevel = 50;

		/// <summary>
		/// Converts the Pdf ImageCompression option to a specific GIF quality level.
		/// </summary>
		/// <remarks>High results in more image compression resulting in lower file sizes.
		/// Low results in the minimum amount of image compression, resulting in higher file sizes.
		/// High level is the default for PdfSharp.</remarks>
		/// <param name="compressionLevel">Compression level specified by user to determine quality output.</param>
		/// <returns>Int value corresponding to the quality of the image.</returns>
		public static int GetImageQualityLevel(ImageCompression compressionLevel)
		{
			// The mapping is inverse: Low compression gives the highest quality (100) and High
			// gives the lowest (50).
			switch (compressionLevel)
			{
				case ImageCompression.Medium:
				// Any value outside the enum falls back to medium quality, 80.
				default:
					return PdfMediumImageQualityLevel;
				case ImageCompression.Low:
					return PdfHighImageQualityLevel;
				case ImageCompression.High:
					return PdfLowImageQualityLevel;
			}
		}
	}
}
