using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Daldaren.Shared
{
    // The icons, sized images and grayed images UI.exe reads from the common images (part 020's
    // main frame, print session, tab strip and runtime resource manager).
    public static partial class ImageArchiveCustom
    {
        private static readonly Dictionary<string, Icon> commonIcons = new Dictionary<string, Icon>();

        /// <summary>
        /// A common icon file with all the sizes it holds, so a window shows the small one in its
        /// caption and the large one in the task switcher. A name that no .ico resource holds
        /// gives the common image (see GetCommonImage) as an icon. Each icon is read once.
        /// </summary>
        public static Icon GetMultiSizeIcon(string fileName)
        {
            lock (commonIcons)
            {
                Icon icon;
                if (commonIcons.TryGetValue(fileName, out icon))
                    return icon;
                using (Stream stream = typeof(ImageArchiveCustom).Assembly.GetManifestResourceStream(ResourcePrefix + fileName))
                {
                    icon = stream != null && fileName.EndsWith(".ico", System.StringComparison.OrdinalIgnoreCase)
                        ? new Icon(stream)
                        : GetCommonIcon(fileName);
                }
                commonIcons.Add(fileName, icon);
                return icon;
            }
        }

        /// <summary>
        /// A common image at the requested size: an icon file gives its image of that size (or the
        /// nearest it holds), any other image is scaled to it.
        /// </summary>
        public static Image GetCustomImage(string fileName, Size requestedSize)
        {
            if (fileName.EndsWith(".ico", System.StringComparison.OrdinalIgnoreCase))
            {
                using (Stream stream = typeof(ImageArchiveCustom).Assembly.GetManifestResourceStream(ResourcePrefix + fileName))
                {
                    if (stream != null)
                    {
                        using (Icon icon = new Icon(stream, requestedSize))
                        {
                            if (icon.Size == requestedSize)
                                return icon.ToBitmap();
                        }
                    }
                }
            }

            Image source = GetCommonImage(fileName);
            Bitmap sized = new Bitmap(requestedSize.Width, requestedSize.Height);
            using (Graphics graphics = Graphics.FromImage(sized))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(source, new Rectangle(Point.Empty, requestedSize));
            }
            return sized;
        }

        /// <summary>
        /// A gray copy of the image (a disabled command's look): each pixel takes the luminance of
        /// its colour and keeps its transparency. The given image is not changed.
        /// </summary>
        public static Image MakeGrayScale(Image original)
        {
            Bitmap gray = new Bitmap(original.Width, original.Height);
            using (Graphics graphics = Graphics.FromImage(gray))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                ColorMatrix matrix = new ColorMatrix(new float[][]
                {
                    new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                    new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                    new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                    new float[] { 0, 0, 0, 1, 0 },
                    new float[] { 0, 0, 0, 0, 1 }
                });
                attributes.SetColorMatrix(matrix);
                graphics.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                    0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            }
            return gray;
        }

        /// <summary>
        /// Every common icon (.ico resource) by its file name, in resource order (part 020's ribbon
        /// icon picker).
        /// </summary>
        public static IEnumerable<KeyValuePair<string, Icon>> GetAllCommonIcons()
        {
            foreach (string resourceName in typeof(ImageArchiveCustom).Assembly.GetManifestResourceNames())
            {
                if (resourceName.StartsWith(ResourcePrefix) && resourceName.EndsWith(".ico", System.StringComparison.OrdinalIgnoreCase))
                {
                    string fileName = resourceName.Substring(ResourcePrefix.Length);
                    yield return new KeyValuePair<string, Icon>(fileName, GetMultiSizeIcon(fileName));
                }
            }
        }
    }
}
