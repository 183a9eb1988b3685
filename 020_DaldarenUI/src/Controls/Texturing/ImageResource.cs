using System;
using System.Drawing;
using System.IO;
using Daldaren.Configuration;

namespace Daldaren.UI.Controls.Texturing
{
    /// <summary>
    /// A texture's image file (a texture definition's ImageResourcePath: a full path, or one under
    /// the program's folder, such as \Textures\brick.png).
    /// </summary>
    public class ImageResource
    {
        public ImageResource(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        /// <summary>
        /// The image read from the file (a new bitmap each time, which the caller owns).
        /// </summary>
        public Bitmap GetImage()
        {
            using (Image image = Image.FromFile(FilePath))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// The image file of the path: the path itself when the file is there, else the path under
        /// the program's folder; null when neither file is there.
        /// </summary>
        internal static ImageResource Find(string imageResourcePath)
        {
            if (string.IsNullOrWhiteSpace(imageResourcePath))
                return null;
            if (Path.IsPathRooted(imageResourcePath) && File.Exists(imageResourcePath) && !imageResourcePath.StartsWith("\\", StringComparison.Ordinal))
                return new ImageResource(imageResourcePath);
            string underProgram = Path.Combine(ConfigPathInfo.ProgramPath, imageResourcePath.TrimStart('\\', '/'));
            return File.Exists(underProgram) ? new ImageResource(underProgram) : null;
        }
    }
}
