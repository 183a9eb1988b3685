/*
 * Hands out sub-image slots grouped by size rounded up to whole pixels, filling the newest
 * CompositeImage of a size before creating another. Each new composite gets as many slots as fit
 * within the configured maximum height, with at least one.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Reporting.Services.PageProcessingService.Rendering
{
    public class CompositeImageCache
    {
        private int _maxSubImageHeight;

        private Dictionary<Size, List<CompositeImage>> _images;

        public CompositeImageCache(int maxImageHeight)
        {
            // A negative maximum becomes 0, which gives one slot per composite.
            _maxSubImageHeight = Math.Max(maxImageHeight, 0);
            _images = new Dictionary<Size, List<CompositeImage>>();
        }

        public SubImageReference AllocateImage(double width, double height)
        {
            SubImageReference image;
            Size key = new Size(Math.Ceiling(width), Math.Ceiling(height));

            List<CompositeImage> imagesOfThisSize;
            if (!(_images.TryGetValue(key, out imagesOfThisSize)))
            {
                imagesOfThisSize = new List<CompositeImage>();
                _images[key] = imagesOfThisSize;
            }

            // Only the last composite of a size is tried, since earlier ones are already full.
            if (((imagesOfThisSize.Count > 0) && (imagesOfThisSize[(imagesOfThisSize.Count - 1)].TryAllocateImage(out image))))
            {
                return image;
            }

            int imageScanLines = ((int)(Math.Ceiling(key.Height)));
            // Maximum 1000 and height 30.4: 31 scan lines, 1000 / 31 = 32 slots; a sub-image
            // taller than the maximum still gets one slot.
            int imageCount = Math.Max((_maxSubImageHeight / imageScanLines), 1);

            CompositeImage compositeImage = new CompositeImage(key.Width, key.Height, imageCount);
            imagesOfThisSize.Add(compositeImage);
            compositeImage.TryAllocateImage(out image);
            return image;
        }

        /// <summary>
        /// References handed out earlier still point at the cleared composites.
        /// </summary>
        public void Clear()
        {
            foreach (List<CompositeImage> compositeImages in _images.Values)
            {
                foreach (CompositeImage compositeImage in compositeImages)
                {
                    compositeImage.Clear();
                }
                compositeImages.Clear();
            }
            _images.Clear();
        }
    }
}
