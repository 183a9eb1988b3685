using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace LanvaNor
{
    /// <summary>
    /// The tables were written for MigraDoc 1.x, which adds an image by its file name.
    /// MigraDocCore, the served port, takes an image source: these overloads read the file
    /// through ImageSharp, which also serves PdfSharpCore's XImage.FromFile.
    /// </summary>
    internal static class MigraDocImageOverloads
    {
        static MigraDocImageOverloads()
        {
            Init();
        }

        /// <summary>
        /// Sets ImageSharp as the reader of image files once, before the first image is read.
        /// </summary>
        public static void Init()
        {
            if (ImageSource.ImageSourceImpl == null)
                ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
        }

        public static Image AddImage(this Cell cell, string fileName)
        {
            return cell.AddImage(ImageSource.FromFile(fileName));
        }

        public static Image AddImage(this Paragraph paragraph, string fileName)
        {
            return paragraph.AddImage(ImageSource.FromFile(fileName));
        }

        public static Image AddImage(this TextFrame frame, string fileName)
        {
            return frame.AddImage(ImageSource.FromFile(fileName));
        }
    }
}
