using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// An image shown in the Transfer Center's grids. It is kept as PNG bytes so that it can cross
	/// the application-domain boundary.
	/// </summary>
	[Serializable]
	public sealed class ImageData
	{
		private byte[] _png;

		public BitmapSource Source
		{
			get
			{
				if (_png == null)
					return null;
				return BitmapFrame.Create(new MemoryStream(_png), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
			}
			set
			{
				if (value == null)
				{
					_png = null;
					return;
				}
				var encoder = new PngBitmapEncoder();
				encoder.Frames.Add(BitmapFrame.Create(value));
				using (var stream = new MemoryStream())
				{
					encoder.Save(stream);
					_png = stream.ToArray();
				}
			}
		}
	}
}
