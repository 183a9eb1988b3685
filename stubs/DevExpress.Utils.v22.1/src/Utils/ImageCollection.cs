// Stand-in for DevExpress.Utils.ImageCollection (DevExpress.Utils.v22.1): the images an editor takes its images from, by index.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly List<Image> _images = new List<Image>();

        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container?.Add(this);
        }

        public IList<Image> Images => _images;

        public Size ImageSize { get; set; } = new Size(16, 16);

        public Color TransparentColor { get; set; }

        /// <summary>Setting a streamer cuts its strip into images of ImageSize; null leaves the collection empty.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get => null;
            set
            {
                _images.Clear();
                if (value?.Strip == null)
                    return;
                for (int x = 0; x + ImageSize.Width <= value.Strip.Width; x += ImageSize.Width)
                {
                    var image = new Bitmap(ImageSize.Width, ImageSize.Height);
                    using (var g = Graphics.FromImage(image))
                        g.DrawImage(value.Strip, new Rectangle(Point.Empty, ImageSize), new Rectangle(x, 0, ImageSize.Width, ImageSize.Height), GraphicsUnit.Pixel);
                    _images.Add(image);
                }
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
