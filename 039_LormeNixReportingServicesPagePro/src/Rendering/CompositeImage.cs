/*
 * Packs a fixed number of equally sized sub-images into one tall RenderTargetBitmap, stacked
 * vertically with a whole-pixel row pitch of ceil(subImageHeight). Each slot gets its own
 * ImageBrush whose relative Viewbox selects that slot's band, so a slot is shown through its brush
 * while UpdateImage redraws only its band. TryAllocateImage hands out slots in order as
 * SubImageReference objects. When an update is already running, a concurrent update is skipped and
 * reports false rather than waiting.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LormeNix.Reporting.Services.PageProcessingService.Rendering
{
    public class CompositeImage
    {
        private RenderTargetBitmap _image;
        private double _subImageWidth;
        private double _subImageHeight;
        /// <summary>
        /// Row pitch between slots: slot i starts at row i times this value.
        /// </summary>
        private double _subImageScanLines;
        private int _subImageCount;
        private int _maxSubImages;
        /// <summary>
        /// Number of UpdateImage calls currently in progress, changed only through Interlocked.
        /// </summary>
        private int _isUpdating;

        private Brush[] _imageBrushes;

        public double Width
        {
            get { return _subImageWidth; }
        }

        public double Height
        {
            get { return _subImageHeight; }
        }

        public bool IsUpdating
        {
            get { return _isUpdating > 0; }
        }

        public CompositeImage(double subImageWidth, double subImageHeight, int imageCount)
        {
            _subImageWidth = subImageWidth;
            _subImageHeight = subImageHeight;
            _subImageScanLines = Math.Ceiling(subImageHeight);
            _maxSubImages = imageCount;
            _subImageCount = 0;

            _imageBrushes = new Brush[imageCount];
            _isUpdating = 0;

            // Width is rounded up, height is pitch times slot count: height 30.4 with 5 slots
            // gives a pitch of 31 and 155 rows.
            _image = new RenderTargetBitmap(
                (int)Math.Ceiling(subImageWidth),
                (int)(_subImageScanLines * _maxSubImages),
                96.0, 96.0,
                PixelFormats.Pbgra32);

            double imageScanLines = (_subImageScanLines * _maxSubImages);
            double subImageScanlimeRatio = _subImageScanLines / imageScanLines;

            // Create a brush for each image, which only displays part of the image
            for (int iImage = 0; iImage < _maxSubImages; iImage++)
            {
                // Relative units: with the numbers above, slot i's top is i*31/155 = i/5 and its
                // height is 30.4/155, so the brush shows the true sub-image height without the
                // padding row.
                Rect viewBox = new Rect(0, subImageScanlimeRatio * iImage, 1, _subImageHeight / imageScanLines);
                ImageBrush brush = new ImageBrush(_image);
                brush.Viewbox = viewBox;
                brush.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
                brush.Stretch = Stretch.Fill;

                _imageBrushes[iImage] = brush;
            }
        }

        internal Brush GetImageBrush(int index)
        {
            return _imageBrushes[index];
        }

        internal bool UpdateImage(int index, System.Windows.Media.Drawing drawing)
        {
            bool rendered = false;

            try
            {
                // Only the caller that raises the counter from 0 to 1 draws; any overlapping
                // caller returns false, and the finally block keeps the counter balanced either
                // way.
                if (Interlocked.Increment(ref _isUpdating) == 1)
                {
                    DrawingVisual drawingVisual = new DrawingVisual();

                    using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                    {
                        Rect clipRect = new Rect(0, 0, _subImageWidth, _subImageHeight);

                        // The translation is pushed before the clip, so the clip rectangle in
                        // slot-local coordinates lands on this slot's band and nothing is drawn
                        // into neighbouring slots.
                        drawingContext.PushTransform(new TranslateTransform(0, index * _subImageScanLines));
                        drawingContext.PushClip(new RectangleGeometry(clipRect));
                        // Silver fills the slot first so earlier content in the band is covered.
                        drawingContext.DrawRectangle(Brushes.Silver, null, clipRect);
                        drawingContext.DrawDrawing(drawing);

                        drawingContext.Pop();
                        drawingContext.Pop();

                        drawingContext.Close();
                    }

                    _image.Render(drawingVisual);

                    rendered = true;
                }
            }
            finally
            {
                Interlocked.Decrement(ref _isUpdating);
            }

            return rendered;
        }

        /// <summary>
        /// Slots are never returned; once all are handed out this yields null and false.
        /// </summary>
        public bool TryAllocateImage(out SubImageReference subImage)
        {
            if (_subImageCount < _maxSubImages)
            {
                subImage = new SubImageReference(this, _subImageCount++);
                return true;
            }
            else
            {
                subImage = null;
                return false;
            }
        }

        /// <summary>
        /// Afterwards the brushes and bitmap are gone, so GetImageBrush, UpdateImage and FreezeAll
        /// can no longer be used on this instance.
        /// </summary>
        internal void Clear()
        {
            _imageBrushes = null;
            _image = null;
        }

        /// <summary>
        /// Once frozen, the bitmap and brushes can be shared across threads but can no longer be
        /// rendered into.
        /// </summary>
        public void FreezeAll()
        {
            _image.Freeze();
            for (int iBrush = 0; iBrush < _imageBrushes.Length; iBrush++)
            {
                _imageBrushes[iBrush].Freeze();
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:F0}x{1:F0} ({2} sub-images, {3} allocated)", _subImageWidth, _subImageHeight, _maxSubImages, _subImageCount);
        }
    }
}
