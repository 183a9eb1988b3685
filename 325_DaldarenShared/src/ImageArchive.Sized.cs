using System.Drawing;

namespace Daldaren.Shared
{
    public static partial class ImageArchive
    {
        /// <summary>
        /// A common image at the size asked for (part 020's print session tool bar): an icon file
        /// gives its image of that size, any other image is scaled to it (see
        /// ImageArchiveCustom.GetCustomImage); an empty size gives the image as stored.
        /// </summary>
        public static Image GetImage(string imageName, Size size)
        {
            return size.IsEmpty ? GetImage(imageName) : ImageArchiveCustom.GetCustomImage(imageName, size);
        }
    }
}
