using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// What the shell associates with a file.
    /// </summary>
    public static partial class ShellHelper
    {
        /// <summary>
        /// The icon of the program associated with the file, as an image; null when the file has
        /// none or cannot be read.
        /// </summary>
        public static BitmapSource GetAssociatedImage(string fileName)
        {
            try
            {
                using (Icon icon = Icon.ExtractAssociatedIcon(fileName))
                {
                    if (icon == null)
                        return null;
                    return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is System.IO.IOException || ex is UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
