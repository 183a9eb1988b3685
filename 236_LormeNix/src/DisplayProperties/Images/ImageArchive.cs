/*
 * Loads images embedded as assembly resources and caches them by file name in a static table, so
 * each name is loaded only once.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

namespace LormeNix.DisplayProperties.Images
{
	public class ImageArchive
	{
		private static Hashtable commonImages = new Hashtable();

		public static Image GetCommonImage(string fileName)
		{
			Image image = commonImages[fileName] as Image;

			if (image != null)
			{
				return image;
			}

			Stream imageStream = null;

			imageStream = GetImageStream(fileName);

			if (imageStream != null)
			{
				image = Image.FromStream(imageStream);
				commonImages.Add(fileName, image);
				return image;
			}

			Image newImage = new Bitmap(16, 16);
			commonImages.Add(fileName, newImage);
			return newImage;
		}

		private static Stream GetImageStream(string fileName)
		{
			Stream stream = null;
			if (fileName != null)
			{
				string genericFilePath = "LormeNix.DisplayProperties.Images.";
				// Anything up to the first colon is dropped, so "x:Open.png" looks up
				// "LormeNix.DisplayProperties.Images.Open.png". With no colon, IndexOf gives -1
				// and the whole name is kept.
				int fileNameIndex = fileName.IndexOf(":");
				string lookupFilename = fileName.Substring(fileNameIndex + 1);

				if (stream == null)
				{
					stream = typeof(ImageArchive).Assembly.GetManifestResourceStream(genericFilePath + lookupFilename);
				}
			}
			return stream;
		}
	}
}
