using System;
using System.Drawing.Imaging;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// An image on a page: its bytes in a GDI format, or a WPF drawing, with its size in
    /// samples and how it is sized, repeated and aligned in its box.
    /// </summary>
    public class PageImage : PageItem, ICloneable
    {
        private ImageFormat _imageFormat;
        private object _imageObject;
        private int _samplesW;
        private int _samplesH;

        internal PageImage(ImageFormat imageFormat, object imageObject, int samplesW, int samplesH, ReportItem sourceItem)
            : base(sourceItem)
        {
            _imageFormat = imageFormat;
            _imageObject = imageObject;
            _samplesW = samplesW;
            _samplesH = samplesH;
            Sizing = ImageSizingEnum.AutoSize;
            Repeat = ImageRepeat.NoRepeat;
            Alignment = ImageAlignment.TopLeft;
        }

        public ImageFormat ImgFormat { get { return _imageFormat; } }

        /// <summary>
        /// The image: its bytes, or a System.Windows.Media.Drawing for a WPF drawing.
        /// </summary>
        public object ImageObject { get { return _imageObject; } }

        public byte[] ImageData { get { return _imageObject as byte[]; } }

        public int SamplesW { get { return _samplesW; } }

        /// <summary>
        /// Puts another image in this one's place (the designer redraws an image it changed).
        /// </summary>
        internal void ReplaceImageData(ImageFormat imageFormat, object imageObject, int samplesW, int samplesH)
        {
            _imageFormat = imageFormat;
            _imageObject = imageObject;
            _samplesW = samplesW;
            _samplesH = samplesH;
        }

        public int SamplesH { get { return _samplesH; } }

        public ImageSizingEnum Sizing { get; set; }

        public ImageRepeat Repeat { get; set; }

        public ImageAlignment Alignment { get; set; }

        public bool DisplayWholeTiles { get; set; }

        /// <summary>
        /// The address an external image was read from, which HTML refers to instead of
        /// embedding the bytes.
        /// </summary>
        public string EvaluatedURL { get; set; }

        /// <summary>
        /// The environment of the interactive custom report item that drew the image, if any.
        /// </summary>
        public CriEnvironment Environment { get; set; }

        /// <summary>True for the image of a custom report item that the user can work with in active preview.</summary>
        public bool IsInteractive { get { return Environment != null && Environment.IsInteractive; } }

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            using (resultWriter.CreateContainerElement("ImageItem"))
            {
                WriteTestDataCommonAttributes(resultWriter);
                resultWriter.WriteAttributeOrElement("Sizing", Sizing.ToString());
                resultWriter.WriteAttributeOrElement("SamplesW", _samplesW.ToString(System.Globalization.CultureInfo.InvariantCulture));
                resultWriter.WriteAttributeOrElement("SamplesH", _samplesH.ToString(System.Globalization.CultureInfo.InvariantCulture));
                WriteTestDataSource(resultWriter, isRootItem, string.Empty, false);
            }
        }

        public new object Clone()
        {
            return MemberwiseClone();
        }
    }
}
