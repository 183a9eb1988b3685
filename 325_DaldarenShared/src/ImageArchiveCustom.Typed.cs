using System;
using System.Drawing;
using System.IO;

namespace Daldaren.Shared
{
    public static partial class ImageArchiveCustom
    {
        /// <summary>
        /// An image the given type's assembly holds under its namespace, the folder and the file
        /// name (e.g. "Properties.Images", "worklines.inputWorkline.ico"); a name that none holds
        /// gives a blank 16x16 image.
        /// </summary>
        public static Image GetImage(string folder, Type type, string fileName)
        {
            using (Stream stream = type.Assembly.GetManifestResourceStream(type.Namespace + "." + folder + "." + fileName))
            {
                return stream != null ? new Bitmap(Image.FromStream(stream)) : new Bitmap(16, 16);
            }
        }
    }
}
