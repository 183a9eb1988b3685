/*
 * Turns an entity type Guid into its image, large when the string parameter is "Large" in any case
 * and small for any other string. Images come from EntityTypeManager as PNG streams, are decoded
 * to a frozen first frame and kept in a per-converter cache keyed by id that also records which
 * size it holds. A value that isn't a Guid or a parameter that isn't a string gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Converters
{
    public sealed class EntityTypeIdToImageSourceConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource imageSource = null;

            if (value is Guid && parameter is string)
            {
                var id = (Guid)value;
                var useLargeImage = ((string)parameter).Equals("Large", StringComparison.InvariantCultureIgnoreCase);
                imageSource = GetEntityTypeImage(id, useLargeImage);
            }
            
            return imageSource;
        }

        private ImageSource GetEntityTypeImage(Guid id, bool useLargeImage)
        {
            Tuple<ImageSource, bool> sourceAndSize;
            // One size is held per id, so asking for an id small, then large, then small reloads
            // and replaces the entry each time. If no stream comes back, a cached image of the
            // other size is still returned; with nothing cached the result is null.
            if (!_imageCache.TryGetValue(id, out sourceAndSize) || (sourceAndSize.Item2 != useLargeImage))
            {
                var memoryStream = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeImage(id, useLargeImage);
                if (memoryStream != null)
                {
                    var bitmapDecoder = new PngBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                    var bitmapFrame = bitmapDecoder.Frames[0];
                    // Freezing makes the frame immutable so every binding reusing the cached entry
                    // can share it.
                    bitmapFrame.Freeze();
                    sourceAndSize = Tuple.Create((ImageSource)bitmapFrame, useLargeImage);
                    _imageCache[id] = sourceAndSize;
                }
            }

            return sourceAndSize == null ? null : sourceAndSize.Item1;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void AssertParameterIsValid(object parameter)
        {
            string[] validParameters = new string[] { "Large", "Small" };
            if (parameter != null)
            {
                foreach (var validParameter in validParameters)
                {
                    if (parameter.ToString().Equals(validParameter, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return;
                    }
                }
            }
            System.Diagnostics.Debug.Assert(false, "Please specify one of the following parameters: " + string.Join(", ", validParameters) + ". Instead you used: " + (parameter == null ? "null" : parameter.ToString()));
        }

        private readonly Dictionary<Guid, Tuple<ImageSource, bool>> _imageCache = new Dictionary<Guid,Tuple<ImageSource,bool>>();
    }
}
