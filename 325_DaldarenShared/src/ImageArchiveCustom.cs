using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Daldaren.Shared
{
    /// <summary>
    /// The suite's common images (icons of settings and commands), read from this assembly's
    /// resources under Daldaren.Shared.Images. A name that none holds gives a blank 16x16 image.
    /// Each image is read once.
    /// </summary>
    public static partial class ImageArchiveCustom
    {
        private const string ResourcePrefix = "Daldaren.Shared.Images.";
        private static readonly Dictionary<string, Image> commonImages = new Dictionary<string, Image>();

        /// <summary>A common image by its name (part 318's truss icons).</summary>
        public static Image GetImage(string fileName)
        {
            return GetCommonImage(fileName);
        }

        public static Image GetCommonImage(string fileName)
        {
            lock (commonImages)
            {
                Image image;
                if (commonImages.TryGetValue(fileName, out image))
                    return image;
                using (Stream stream = typeof(ImageArchiveCustom).Assembly.GetManifestResourceStream(ResourcePrefix + fileName))
                {
                    image = stream != null ? new Bitmap(Image.FromStream(stream)) : new Bitmap(16, 16);
                }
                commonImages.Add(fileName, image);
                return image;
            }
        }
    }
}
