using System.Collections.Generic;
using System.Drawing;
using System.Reflection;


namespace LormeNix.Utilities.Renderer
{
	/// <summary>Collection of images and methods for accessing those images.</summary>
	/// <remarks>
	/// Images are added to this library as embedded resources in the compiled assembly.
	/// The most common use for the images is as icons.  Icon images need to be PNG images for
	/// best support cross platform.  <see href="http://en.wikipedia.org/wiki/Portable_Network_Graphics">PNG</see>
	/// supports full alpha transparency.
	/// </remarks>
	public static class ImageLibrary
	{
		/// <summary>Holds cache of images that have already been loaded from resources.</summary>
		static Dictionary<ImageLibaryID, Bitmap> imageCache = new Dictionary<ImageLibaryID, Bitmap>();

		/// <summary>Returns names of image resources</summary>
		/// <param name="imageID">An ID representing the desired image</param>
		/// <returns>The resource name of the image</returns>
		private static string GetImageResourceName(ImageLibaryID imageID)
		{
			// Stays null for any ID without a case here, which makes the resource lookup in
			// GetBitmap fail.
			string resourceName = null;
			switch (imageID)
			{
				case ImageLibaryID.LormeNixLogo:
					resourceName = "LormeNix.Utilities.Renderer.Images.LormeNixLogo.png";
					break;
			}
			return resourceName;
		}


		/// <summary>
		/// Returns the embedded image for the ID, reading it from the assembly manifest the first
		/// time it is asked for.
		/// </summary>
		public static Bitmap GetBitmap(ImageLibaryID imageID)
		{
			Bitmap image = null;
			// The cache is only read here and nothing adds to it, so each call reloads the
			// resource and returns a new Bitmap.
			if (!imageCache.TryGetValue(imageID, out image))
			{
				// Get the resource name of the desired image
				string resourceName = GetImageResourceName(imageID);

				// Get the desired bitmap image
				Assembly rendererAssembly = Assembly.GetExecutingAssembly();
				System.IO.Stream imageStream = rendererAssembly.GetManifestResourceStream(resourceName);
				// The stream is closed right after the image is built from it, so the Bitmap must
				// not need the stream after this point.
				Image genericImage = Image.FromStream(imageStream);
				image = new Bitmap(genericImage);
				genericImage.Dispose();
				imageStream.Close();
			}

			// Return the image
			return image;
		}
	}
}
