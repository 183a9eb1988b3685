using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FileMode = System.IO.FileMode;
using FileStream = System.IO.FileStream;
using Color = System.Drawing.Color;
using Application = System.Windows.Application;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Class for performing operation on images.
    /// </summary>  
    public class ImageHelper
    {
        #region Public Constants

        /// <summary>
        /// Each filter is a label|pattern pair, with patterns separated by ';'. Keep it in step
        /// with ExtensionOfImage.
        /// </summary>
        public const string ImageFilter =
            "Bitmap Files (*.bmp)|*.bmp|GIF (*.gif)|*.gif|JPEG Files (*.jpg,*.jpeg)|*.jpg;*.jpeg|EXIF (*.exif)|*.exif|PNG (*.png)|*.png|ICO (*.ico)|*.ico|TIFF (*.tif,*.tiff)|*.tif;*.tiff|All files (*.*)|*.*";
        /// <summary>
        /// This is a byte count, compared inclusively when passed to IsValidMaxSize.
        /// </summary>
        public const int MaxSizeForLogo = 2000000;
        #endregion

        #region Private Constants

        #endregion

        #region Private Static Variables

        /// <summary>
        /// The entries are upper case with a leading dot, because IsValidImageExtension upper-cases
        /// the extension before comparing.
        /// </summary>
        private static readonly string[] ExtensionOfImage = new[] { ".BMP", ".GIF", ".JPEG", ".JPG", ".EXIF", ".PNG", ".ICO", ".TIFF", ".TIF" };
       #endregion


        #region Public Methods

        /// <summary>
        /// Method used to show the File browse dialog and user selects an Image file
        /// </summary>       
        /// <returns>Returns file name</returns>        
        public static string GetImageName()
        {
            OpenFileDialog ImageBrowseDialog = new OpenFileDialog();

            ImageBrowseDialog.Multiselect = false;

            ImageBrowseDialog.Filter = ImageFilter;           

            // The dialog result is not checked. If the user cancels, FileName stays empty and an
            // empty string is returned.
            ImageBrowseDialog.ShowDialog();
            
            return ImageBrowseDialog.FileName;            
        }


        /// <summary>
        /// Method used to conver image to binary array.
        /// </summary>
        /// <param name="fileName">file with full path</param>
        /// <returns>returns array of bytes</returns>
        public static byte[] ConvertImageToByteArray(string fileName)
        {
            // Open file for reading
            System.IO.FileStream fileStream
                = new FileStream(fileName, FileMode.Open, System.IO.FileAccess.Read);

            //get total byte length of the file
            int totalBytes = System.Convert.ToInt32(fileStream.Length);

            //read entire file into buffer
            byte[] bytes = new byte[totalBytes];
            // Length goes through Convert.ToInt32, so a file over int.MaxValue bytes throws
            // OverflowException before this read.
            fileStream.Read(bytes, 0, totalBytes);

            // close file reader
            fileStream.Close();

            return bytes;
        }


        /// <summary>
        /// Any source is re-encoded as a single-frame, non-interlaced PNG, whatever its original
        /// format.
        /// </summary>
        public static byte[] ConvertImageToByteArray(BitmapSource image)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Interlace = PngInterlaceOption.Off;
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            encoder.Save(stream);
            // ToArray returns only the bytes written, not the stream's spare capacity.
            return stream.ToArray();
        }



        /// <summary>
        /// Method used to scale image for feasible display on UI.
        /// </summary>
        /// <param name="fileName">file with full path</param>
        /// <param name="width">required width</param>
        /// <param name="height">required height</param>
        /// <returns>returns array of bytes(scaled image)</returns>
        public static byte[] ScaleImage(string fileName, int width, int height)
        {
            // The image is loaded in full only to read its size. fileName must be an absolute
            // path, or the Uri constructor throws.
            BitmapImage bitImage = new BitmapImage();
            bitImage.BeginInit();          
            bitImage.UriSource = new Uri(fileName);
            bitImage.EndInit();
            // Width and Height are in device-independent units (1/96 inch), not pixels. The clamp
            // never asks for more than the original size. Example: a 3000x2000 image in an 800x600
            // box requests 800x600.
            int scaleWidth = bitImage.Width > width
                             ? width
                             : (int)bitImage.Width;
            int scaleHeight = bitImage.Height > height
                              ? height
                              : (int)bitImage.Height;
            byte[] imageInBytes;
            BitmapImage bitMap = ThumbnailBitmap(fileName, scaleWidth, scaleHeight);
            imageInBytes = ConvertImageToByteArray(bitMap);
            return imageInBytes; ;
        }


        /// <summary>
        /// Method used to convert object from resource to System.Drawing.Image.
        /// </summary>
        /// <param name="resourceUrl">image resource string</param>
        public static System.Drawing.Image DrawingImageFromResource(string resourceUrl)
        {
            System.Drawing.Image image = null;

            try
            {
                System.IO.Stream stream;                

                // Without a pack resource URI, or when the resource is missing, this throws and
                // the catch returns null. The stream stays open because Image.FromStream needs it
                // for the image's lifetime.
                stream = Application.GetResourceStream(new System.Uri(resourceUrl)).Stream;

                image = System.Drawing.Image.FromStream(stream);
            }
            catch
            {
                // Any failure, including an unreadable image, yields null rather than an
                // exception.
                image = null;
            }

            return image;
        }


        /// <summary>
        /// Method used to Convert Icon to Image.
        /// </summary>
        /// <param name="icon">Icon</param>
        /// <returns>image source</returns>
        public static ImageSource DrawingIconToImageSource(Icon icon)
        {
            if (icon == null)
            {
                return null;
            }

            // Int32Rect.Empty takes the whole icon, and the empty size options keep its native
            // size. The Icon stays owned by the caller.
            return Imaging.CreateBitmapSourceFromHIcon(
                        icon.Handle,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }


        /// <summary>
        /// Method used to check extension of the image.
        /// </summary>
        public static bool IsValidImageExtension(string fileName)
        {
            //get the image extension
            string ImageExtn
                = fileName.Substring(fileName.LastIndexOf("."), fileName.Length - fileName.LastIndexOf(".")).ToUpper();

            // check whether image extn matches any of the predefined extn
            foreach (string strExtn in ExtensionOfImage)
            {
                // fileName must contain a dot, or Substring throws. ImageExtn keeps the dot and is
                // upper case, e.g. "logo.Png" gives ".PNG".
                if (strExtn.Equals(ImageExtn))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Method used to check size of the image.
        /// </summary>
        /// <param name="fileName">image file name</param>
        /// <param name="maxSize">maximun size allowed</param>
        /// <returns>Boolean indicating whether the size of the file is greater than maximum size</returns>
        public static bool IsValidMaxSize(string fileName, int maxSize)
        {
            // The limit is inclusive, so a file of exactly maxSize bytes passes. A missing file
            // throws FileNotFoundException when Length is read.
            bool isValidMaxSize = false;

            // Open file for reading
            System.IO.FileInfo info
                = new System.IO.FileInfo(fileName);

            // check file lenght
            if (info.Length <= maxSize)
            {
                isValidMaxSize = true;
            }

            return isValidMaxSize;
        }


        /// <summary>
        /// method used to get scaled image from bitmap
        /// </summary>
        /// <param name="filename">file name</param>
        /// <param name="maxWidth">scaled image width</param>
        /// <param name="maxHeight">scaled image height</param>
        /// <returns>bitmap image scaled</returns>
        public static BitmapImage ThumbnailBitmap(string filename, int maxWidth, int maxHeight)
        {
            var input = new BitmapImage(new Uri(filename));

            // Scales are taken against pixel sizes. Example: 1600x1200 into 800x800 gives
            // widthScale 0.5 and heightScale 0.667, so the scale is 0.5 and the result is 800x600.
            var widthScale = (double)maxWidth / input.PixelWidth;
            var heightScale = (double)maxHeight / input.PixelHeight;

            double scale = 0d;

            if (widthScale < heightScale)
            {
                if (input.PixelHeight * widthScale > maxHeight)
                {
                    heightScale = (maxHeight * widthScale) / input.PixelHeight;
                    scale = widthScale * heightScale;
                }
                else
                    scale = widthScale;
            }
            else
            {
                if (input.PixelWidth * heightScale > maxWidth)
                {
                    widthScale = (maxWidth * heightScale) / input.PixelWidth;
                    scale = widthScale * heightScale;
                }
                else
                    scale = heightScale;
            }

            // The casts truncate, so the result can be one pixel short of the box.
            int h = (int)(scale * input.PixelHeight);
            int w = (int)(scale * input.PixelWidth);

            // The file is decoded again at the target size rather than resampling the loaded
            // image.
            return ScaleBitmap(filename, w, h);
        }


        /// <summary>
        /// method to get scaled image from bitmap image
        /// </summary>
        /// <param name="filename">full path fe file name</param>
        /// <param name="width">scaled image width</param> 
        /// <param name="height">scaled image height</param>
        public static BitmapImage ScaleBitmap(string filename, int width, int height)
        {
            var input = new BitmapImage();
            input.BeginInit();
            input.UriSource = new Uri(filename);
            // With both decode sizes set, the image is stretched to exactly width x height. The
            // aspect ratio holds only because ThumbnailBitmap computes the two sizes
            // proportionally.
            input.DecodePixelHeight = height;
            input.DecodePixelWidth = width;
            // Embedded color profiles are not applied when decoding.
            input.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            input.EndInit();

            return input;
        }

        #endregion
    }
}
