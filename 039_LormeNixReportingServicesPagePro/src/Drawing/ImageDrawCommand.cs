using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Draws an image.
    /// </summary>
    public class ImageDrawCommand : DrawCommand
    {
        /// <summary>
        /// This static cache is shared by all instances and has no locking or eviction, so it keeps
        /// every distinct image for the life of the process.
        /// </summary>
        private static Dictionary<ImageKey, BitmapImage> _imageCache = new Dictionary<ImageKey, BitmapImage>();

        private BitmapImage _imageSource;
        private Rect _rect;
        private Rect _clipRect;
        private Geometry _clipGeom;
        private double _angle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDrawCommand"/> class.
        /// </summary>
        /// <param name="imageData">The image data.</param>
        /// <param name="rect">The rect.</param>
        /// <param name="clipRect">The clip rect.</param>
        /// <param name="parentOrg">The parent org.</param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        public ImageDrawCommand(byte[] imageData, Rect rect, Rect clipRect, Point parentOrg, double scaleX, double scaleY)
            : this(imageData, rect, clipRect, parentOrg, scaleX, scaleY, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDrawCommand"/> class.
        /// </summary>
        /// <param name="imageData">The image data.</param>
        /// <param name="rect">The rect.</param>
        /// <param name="clipRect">The clip rect.</param>
        /// <param name="parentOrg">The parent org.</param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="angle">The angle to rotate the image.</param>
        public ImageDrawCommand(byte[] imageData, Rect rect, Rect clipRect, Point parentOrg, double scaleX, double scaleY, double angle)
            : base(parentOrg, scaleX, scaleY)
        {
            InitialiseFields(imageData, rect, angle);
            // create a cached geometry
            _clipGeom = clipRect.IsEmpty == true ? null : new RectangleGeometry(clipRect);
            _clipRect = clipRect.IsEmpty == true ? _rect : clipRect;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDrawCommand"/> class.
        /// </summary>
        /// <param name="imageData">The image data.</param>
        /// <param name="rect">The rect.</param>
        /// <param name="clip">A pre-created geometry to use for clipping.</param>
        /// <param name="parentOrg">The parent org.</param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="angle">The angle to rotate the image.</param>
        public ImageDrawCommand(byte[] imageData, Rect rect, Geometry clip, Point parentOrg, double scaleX, double scaleY, double angle)
            : base(parentOrg, scaleX, scaleY)
        {
            InitialiseFields(imageData, rect, angle);
            _clipGeom = clip;
            // backwards compat where a clip is not specified.
            _clipRect = _rect;
        }

        /// <summary>
        /// Finds the cached image for the given bytes, creating and caching it when it is not found.
        /// </summary>
        /// <param name="imageBytes">The bytes of the image to look for.</param>
        /// <returns>The cached BitmapImage for the bytes.</returns>
        private static BitmapImage FindCachedImage(byte[] imageBytes)
        {
            BitmapImage imageSource = null;

            ImageKey imageKey = new ImageKey(imageBytes);

            // create the image
            if (_imageCache.TryGetValue(imageKey, out imageSource) == false)
            {
                imageSource = new BitmapImage();
                imageSource.BeginInit();
                // The bitmap is frozen after EndInit, so it can be shared across threads and
                // across the cached instances.
                imageSource.StreamSource = new System.IO.MemoryStream(imageBytes);
                imageSource.EndInit();
                imageSource.Freeze();
                _imageCache.Add(imageKey, imageSource);
            }

            return imageSource;
        }

        private void InitialiseFields(byte[] imageData, Rect rect, double angle)
        {
            _imageSource = FindCachedImage(imageData);
            _rect = rect;
            _angle = angle;
            // This default is overwritten by the Rect-clip constructor when its clip is not empty, so
            // rotation then pivots on the clip rectangle's corner.
            _clipRect = _rect;
        }

        protected override void ProcessDrawing(DrawingContext context)
        {
            // are there any images.
            if (_imageSource != null)
            {
                if (_angle != 0)
                {
                    // The image rotates about the top-left corner of _clipRect, not about _rect.
                    RotateTransform rotate = new RotateTransform(_angle, _clipRect.X, _clipRect.Y);
                    // now we rotate the context.
                    context.PushTransform(rotate);
                }
                if (_clipGeom != null)
                {
                    context.PushClip(_clipGeom);
                }

                // draw... what we want.
                context.DrawImage(_imageSource, _rect);

                if (_clipGeom != null)
                {
                    context.Pop();
                }

                if (_angle != 0)
                {
                    context.Pop();
                }
            }
        }
    }
}
