using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessExceptions.ImageLibrary;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessLogic.ImageLibrary
{
	/// <summary>
	/// Builds full-size and thumbnail bytes from images. JPEG input stays JPEG and every other
	/// format is saved as PNG.
	/// </summary>
	public static class SharedImageHelper
	{
		/// <summary>
		/// Returns null when the bytes are not a valid image; GDI+ reports that as
		/// OutOfMemoryException.
		/// </summary>
		public static byte[] GetThumbnailBytesFromImageBytes(byte[] imageBytes)
		{
			Size maxThumbnailSize = new Size((int)SharedImage.MaxThumbnailWidth, (int)SharedImage.MaxThumbnailHeight);

			try
			{
				using (Stream memoryStream = new MemoryStream(imageBytes))
				using (Image inputImage = Image.FromStream(memoryStream, true))
				{
					// get the scaled image bounds using the max thumbnail size
					Size imageSize = CalculateThumbnailActualSize(maxThumbnailSize, inputImage);

					// get the imageformat to use when saving the image
					ImageFormat imageFormat = GetBestSaveFormat(inputImage);

					//Create and bitmap and resize it
					using (Bitmap outputBitmap = new Bitmap(imageSize.Width, imageSize.Height,
															PixelFormat.Format32bppArgb))
					{
						//Always use the same resolution
						outputBitmap.SetResolution(96, 96);

						// The 32bpp ARGB target with fixed 96 DPI gives every thumbnail the same
						// pixel format and resolution, and keeps transparency for PNG output.
						using (Graphics graphic = Graphics.FromImage(outputBitmap))
						{
							//Set self high resolution and anti alias rendering.
							graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
							graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

							//Create a bitmap representing the thumbnail size.
							graphic.DrawImage(inputImage, 0, 0, outputBitmap.Width, outputBitmap.Height);
						}

						// Return bytes for the final thumbnail stream
						return ImageToByteArray(outputBitmap, imageFormat);
					}
				}
			}
			catch (OutOfMemoryException)
			{
				// ignore out of memory exception - invalid image
			}
			catch (Exception e)
			{
				// Other errors go to the shared exception handler, and the method then returns
				// null.
				ExceptionHelper.Instance.ProcessException(e);
			}

			return null;
		}

		/// <summary>
		/// Unlike the overload below, this one throws SharedImageDataNotLoadedException for a
		/// missing or invalid file instead of returning false.
		/// </summary>
		internal static byte[] LoadImageFromFile(string imagePath)
		{
			if (string.IsNullOrEmpty(imagePath))
			{
				// The path is passed as the ParamName argument rather than the parameter name.
				throw new ArgumentException("Image path not specified.", imagePath);
			}
			
			try
			{
				using (Image inputImage = Image.FromFile(imagePath, true))
				{
					return ImageToByteArray(inputImage);
				}
			}
			catch (FileNotFoundException e)
			{
				throw new SharedImageDataNotLoadedException(string.Format(ReportingResourceHelper.GetResourceString("SharedImage_ImageFileNotFound"), imagePath), e);
			}
			catch (OutOfMemoryException e)
			{
				throw new SharedImageDataNotLoadedException(
					ReportingResourceHelper.GetResourceString("SharedImage_InvalidFormat"), e);
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
			}

			return null;
		}

		/// <summary>
		/// Reads the file once and produces both the thumbnail and the full image in the same
		/// format. On failure both outputs are null and the result is false.
		/// </summary>
		internal static bool LoadImageFromFile(string imagePath, uint maxThumbnailWidth, uint maxThumbnailHeight, out byte[] imageBytes, out byte[] thumbnailBytes)
		{
			Size maxThumbnailSize = new Size((int)maxThumbnailWidth, (int)maxThumbnailHeight);

			try
			{
				using (Image inputImage = Image.FromFile(imagePath, true))
				{
					// get the scaled image bounds using the max thumbnail size
					Size imageSize = CalculateThumbnailActualSize(maxThumbnailSize, inputImage);

					// get the imageformat to use when saving the image
					ImageFormat imageFormat = GetBestSaveFormat(inputImage);

					//Create and bitmap and resize it
					using (Bitmap outputBitmap = new Bitmap(imageSize.Width, imageSize.Height,
					                                        PixelFormat.Format32bppArgb))
					{
						//Always use the same resolution
						outputBitmap.SetResolution(96, 96);

						using (Graphics graphic = Graphics.FromImage(outputBitmap))
						{
							//Set self high resolution and anti alias rendering.
							graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
							graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

							//Create a bitmap representing the thumbnail size.
							graphic.DrawImage(inputImage, 0, 0, outputBitmap.Width, outputBitmap.Height);
						}

						// Return bytes for the final thumbnail stream
						thumbnailBytes = ImageToByteArray(outputBitmap, imageFormat);
					}

					// Return bytes for the full image
					imageBytes = ImageToByteArray(inputImage, imageFormat);

					return true;
				}
			}
			catch (FileNotFoundException)
			{
				// ignore exception and return false
			}
			catch (OutOfMemoryException)
			{
				// ignore exception and return false
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
			}

			imageBytes = thumbnailBytes = null;
			return false;
		}

		private static byte[] ImageToByteArray(Image inputImage)
		{
			return ImageToByteArray(inputImage, GetBestSaveFormat(inputImage));
		}

		private static byte[] ImageToByteArray(Image inputImage, ImageFormat imageFormat)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				inputImage.Save(ms, imageFormat);
				// ToArray still works after Close, so the bytes are read out after the stream is
				// closed.
				ms.Close();

				return ms.ToArray();
			}
		}

		/// <summary>
		/// Calculates the thumbnail actual size.
		/// Maintains aspect ratio
		/// </summary>
		/// <param name="maxThumbnailSize">Size of the max thumbnail.</param>
		/// <param name="inputImage">The input image.</param>
		/// <returns></returns>
		private static Size CalculateThumbnailActualSize(Size maxThumbnailSize, Image inputImage)
		{
			// Example: a 1000x500 image with a 200x200 maximum gives ratios 0.2 and 0.4. The
			// smaller, 0.2, is used, giving 200x100.
			Size actualThumbnailSize = new Size();

			// If the input is smaller than max thumbnail do not resize.
			if (inputImage.Height <= maxThumbnailSize.Height && inputImage.Width <= maxThumbnailSize.Width)
			{
				actualThumbnailSize.Width = inputImage.Width;
				actualThumbnailSize.Height = inputImage.Height;
			}
			else
			{
				//Compute the correct aspect ratio.
				double xRatio = (double) maxThumbnailSize.Width/inputImage.Width;
				double yRatio = (double) maxThumbnailSize.Height/inputImage.Height;
				double ratio = Math.Min(xRatio, yRatio);

				//Use the computed aspect ratio to calculate the thumbnail size.
				actualThumbnailSize.Width = Math.Max(1, (int) Math.Round(ratio*inputImage.Width));
				actualThumbnailSize.Height = Math.Max(1, (int) Math.Round(ratio*inputImage.Height));
			}

			return actualThumbnailSize;
		}

		/// <summary>
		/// Gets the best save format.
		/// </summary>
		/// <param name="inputImage">The input image.</param>
		/// <returns></returns>
		private static ImageFormat GetBestSaveFormat(Image inputImage)
		{
			ImageFormat imageFormat;
			// Compared by Guid because RawFormat is a separate instance from ImageFormat.Jpeg.
			if (inputImage.RawFormat.Guid == ImageFormat.Jpeg.Guid)
			{
				// save jpegs as jpegs
				imageFormat = ImageFormat.Jpeg;
			}
			else
			{
				// save all other image formats as pngs
				imageFormat = ImageFormat.Png;
			}

			return imageFormat;
		}
	}
}
