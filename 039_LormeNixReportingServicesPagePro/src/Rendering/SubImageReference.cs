/*
 * Handle to one slot of a CompositeImage: it stores the parent and slot index and forwards size,
 * update state, brush and redraw calls to the parent with that index.
 */
using System.Globalization;
using System.Windows.Media;

namespace LormeNix.Reporting.Services.PageProcessingService.Rendering
{
    public class SubImageReference
    {
        private CompositeImage _parentImage;
        private int _imageIndex;

        public double Width
        {
            get { return _parentImage.Width; }
        }

        public double Height
        {
            get { return _parentImage.Height; }
        }

        public bool IsUpdating
        {
            // Reports whether any slot of the parent is being updated, not just this one.
            get { return _parentImage.IsUpdating; }
        }

        public Brush ImageFill
        {
            get { return _parentImage.GetImageBrush(_imageIndex); }
        }

        public SubImageReference(CompositeImage parentImage, int subImageIndex)
        {
            _parentImage = parentImage;
            _imageIndex = subImageIndex;
        }

        /// <summary>
        /// Returns false when another update on the same parent is running, including one for a
        /// different slot; nothing is drawn in that case.
        /// </summary>
        public bool UpdateImage(System.Windows.Media.Drawing updatedImage)
        {
            return _parentImage.UpdateImage(_imageIndex, updatedImage);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:F0}x{1:F0} (Sub-image ID {2})", Width, Height, _imageIndex);
        }
    }
}
