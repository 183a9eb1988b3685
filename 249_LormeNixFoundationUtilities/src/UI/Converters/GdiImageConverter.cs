/*
 * Turns a System.Drawing image into a frozen WPF BitmapImage by saving it to memory and decoding
 * that stream, with an optional width limit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(System.Drawing.Image), typeof(System.Windows.Media.ImageSource))]
	public class GdiImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var image = value as System.Drawing.Image;

			if (image == null) return null;

			var source = new BitmapImage();
			source.BeginInit();

			var memoryStream = new MemoryStream();

			// Saving with RawFormat keeps the image's original encoding, such as PNG or JPEG.
			image.Save(memoryStream, image.RawFormat);

			// Rewinding is needed because Save leaves the position at the end, where the decoder
			// would find no data.
			memoryStream.Seek(0, SeekOrigin.Begin);

			source.StreamSource = memoryStream;
			// OnLoad makes EndInit read the whole stream, so the bitmap no longer depends on it
			// afterwards.
			source.CacheOption = BitmapCacheOption.OnLoad;

			if (parameter != null)
				{
					// The parameter caps the decoded width: a parameter of 200 decodes an
					// 800-pixel image at 200, and never above the image's own width.
					source.DecodePixelWidth =
						Math.Min(image.Width, System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture));
				}

			source.EndInit();

			// A frozen bitmap can be shared across threads and is not tracked for changes.
			if (source.CanFreeze) source.Freeze();

			return source;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
