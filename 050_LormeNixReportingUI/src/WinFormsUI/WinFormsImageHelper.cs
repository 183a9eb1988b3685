using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace LormeNix.Reporting.UI.WinFormsUI
{
    /// <summary>
    /// Helper class that contains utility functionality for working with icon images in WinForms - specifically converting icons between WPF and GDI+.
    /// </summary>
    public static class WinFormsImageHelper
    {
        /// <summary>
        /// Generates a GDI+ image that can be used as a GalleryItem in a RibbonControl.
        /// </summary>
        /// <param name="taskDescriptor">A descriptor of the task to draw, or null to draw an empty gallery.</param>
        /// <param name="drawAsDisabled">If true then the image is drawn in a disabled state.</param>
        /// <returns>The generated GDI+ image.</returns>
        public static Image CreateTaskGalleryImage( TaskUIDescriptor taskDescriptor, bool drawAsDisabled )
        {
            return WinFormsWpfHelper.CreateTaskGalleryImage( taskDescriptor, drawAsDisabled );
        }

        /// <summary>
        /// This cache is never cleared, so every converted image stays in memory for the life of
        /// the process.
        /// </summary>
        private static Dictionary<int, Image> _imageMap = new Dictionary<int, Image>();

        private static Dictionary<int, byte[]> _imageSourceMap = new Dictionary<int, byte[]>();

        internal static Image LookupGdiImage( byte[] imageBytes )
        {
            Image retVal;
            if ( null != imageBytes )
            {
                // The key comes from the array instance's hash, not its contents. Two arrays
                // holding equal bytes get separate entries. Where hashes of different arrays
                // collide, the later array is converted afresh instead of taking the cached image.
                int imageHash = imageBytes.GetHashCode();

                if ( !_imageMap.TryGetValue( imageHash, out retVal ) )
                {
                    // A failed decode throws here, and nothing is added to the cache.
                    retVal = ConvertImageBytesToGdiImage( imageBytes );
                    _imageMap.Add( imageHash, retVal );
                    _imageSourceMap.Add( imageHash, imageBytes );
                }
                else if ( !ReferenceEquals( _imageSourceMap[imageHash], imageBytes ) )
                {
                    retVal = ConvertImageBytesToGdiImage( imageBytes );
                }
            }
            else
            {
                retVal = null;
            }

            return retVal;
        }

        private static Image ConvertImageBytesToGdiImage( byte[] imageBytes )
        {
            Image gdiImage = null;
            if ( null != imageBytes )
            {
                // The stream is disposed as soon as the image is loaded.
                using ( MemoryStream ms = new MemoryStream( imageBytes ) )
                {
                    using ( Image streamImage = Image.FromStream( ms ) )
                    {
                        gdiImage = new Bitmap( streamImage );
                    }
                }
            }
            return gdiImage;
        }
    }
}
