using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Daldaren.Geometry;
using Daldaren.Plugins;
using Daldaren.Services;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Properties;

namespace Daldaren.Shared.DrawingPrimitives
{
	/// <summary>
	/// Provides a wrapper around a bitmap that can be used to store the result of drawing primitives.
	/// </summary>
	public class DiagnosticImage
	{
		#region Public Properties

		/// <summary>
		/// The name of the diagnostic image.  This also determines the name of the file(s) that the diagnostic image
		/// is saved to.
		/// </summary>
		public string ImageName
		{
			// Fixed at construction; the file name is built from it in SaveImage.
			get
			{
				return imageName;
			}
		}

		public bool IncludeTimeStamp
		{
			get
			{
				return includeTimeStamp;
			}

			set
			{
				includeTimeStamp = value;
			}
		}

		public string SaveFolderPath
		{
			get { return saveFolderPath; }
			set { saveFolderPath = value; }
		}

		public Bitmap Image
		{
			get { return image; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Size ImageSize
		{
			get { return image.Size; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagnosticImage"/> class
		/// with the specified parameters.
		/// </summary>
		/// <param name="baseImageName">The base name of the image.  This is different from the final name when
		/// the 'IncludeTimeStamp' property is true.</param>
		/// <param name="baseImageSize">The size of the image.</param>
		/// <exception cref="System.ArgumentException">Must specify valid job image name.;baseImageName or Must specify not zero area image size.;baseImageSize</exception>
		public DiagnosticImage(string baseImageName, Size baseImageSize)
		{
			if (string.IsNullOrWhiteSpace(baseImageName))
			{
				throw new ArgumentException("Must specify valid job image name.", nameof(baseImageName));
			}
			// Only a zero width or height is rejected here; negative sizes are left to the Bitmap
			// constructor.
			if (baseImageSize.Width == 0 || baseImageSize.Height == 0)
			{
				throw new ArgumentException("Must specify not zero area image size.", nameof(baseImageSize));
			}

			imageName = baseImageName;
			image = new Bitmap(baseImageSize.Width, baseImageSize.Height);
			backColor = Color.White;					// Default to white
			// Used by the parameterless SaveImage; callers can change it or pass a folder
			// directly.
			saveFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);	// Default to the desktop.
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Saves the image.
		/// </summary>
		public void SaveImage(string customFolderPath)
		{
			// Create the full output file path.
			string fileName = CreateFileName(imageName, includeTimeStamp);
			// Any extension already present in the image name is replaced, so the file is always
			// written as .png.
			fileName = Path.ChangeExtension(fileName, ".png");
			string filePath = Path.Combine(customFolderPath, fileName);

			// Make sure the output directory exists.
			string directory = Path.GetDirectoryName(filePath);
			// Creates missing folders, including the folder part of an image name containing a
			// path separator.
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}

			// Save the image in a png file.
			image.Save(filePath, ImageFormat.Png);
		}

		public void SaveImage()
		{
			SaveImage(saveFolderPath);
		}

		/// <summary>
		/// Draws the primitives.
		/// </summary>
		/// <param name="drawingBuffer">The drawing buffer.</param>
		/// <param name="visibilityChecker">The visibility checker.</param>
		public void DrawPrimitives(DrawingBuffer drawingBuffer, VisibilityChecker visibilityChecker = null)
		{
			// Check if we need the visibility checker
			bool useVisibilitySettings = visibilityChecker != null && visibilityChecker.OverallMask != Mask.Zero;

			// Now create a default primitives painter.
			PrimitivesPainter primitivesPainter = new PrimitivesPainter(backColor, ImageSize, useVisibilitySettings, visibilityChecker?.OverallMask ?? Mask.MinusOne, drawingBuffer);

			// Now that we have the primitives painter, now make a default draw info object.
			Graphics graphics = Graphics.FromImage(image);
			// Visibility masking is used only when a checker with a non-zero overall mask is
			// given; otherwise all primitives are drawn with the all-bits mask.
			DrawingInfo drawInfo = primitivesPainter.CreateDefaultDrawInfo(graphics);
			drawInfo.OverrideSelectedWith = false;

			// Now draw the primitives into the graphics object we have.
			primitivesPainter.Draw(drawInfo, true);

			// The Graphics is released only after a successful draw; an exception from Draw leaves
			// it for the finalizer.
			graphics.Dispose();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Creates the name of the file based on the specified parameters.
		/// </summary>
		/// <param name="imageFileName">Name of the image file.</param>
		/// <param name="includeTimeStamp">if set to <c>true</c> it will append the timestamp to the file name.</param>
		/// <returns>System.String.</returns>
		private string CreateFileName(string imageFileName, bool includeTimeStamp)
		{
			// Example result with the stamp: "Job_20240102-0930_15_42" style, to hundredths of a
			// second, so saves within the same hundredth overwrite each other.
			var timestamp = DateTime.Now.ToString("yyyyMMdd-HHmm_ss_ff");
			if (!includeTimeStamp)
			{
				return imageFileName;
			}

			return imageFileName + "_" + timestamp;
		}

		#endregion

		#region Fields

		/// <summary>
		/// The image name.
		/// </summary>
		private string imageName;

		/// <summary>
		/// Boolean flag that determines whether to append the timestamp at the end of the file name.
		/// </summary>
		private bool includeTimeStamp;

		/// <summary>
		/// Determines the path of the folder to save the image files.
		/// </summary>
		private string saveFolderPath;

		/// <summary>
		/// The actual image object.
		/// </summary>
		private Bitmap image;

		/// <summary>
		/// The background color of the image.
		/// </summary>
		private Color backColor;

		#endregion Fields
	}
}
