// Stand-in for DevExpress.Utils.ImageCollectionStreamer (DevExpress.Utils.v22.1): the images of an image collection stored in a form's resources: a strip of images of one size.
using System.Drawing;
using System.IO;

namespace DevExpress.Utils
{
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(Stream stream)
        {
            Strip = Image.FromStream(stream);
        }

        public Image Strip { get; }
    }
}
