/*
 * Places a slice of a rich-text flow document on a page. The document is kept as its source string
 * and is rebuilt and styled from the item's style information on each read of Document. Output
 * renders the part between StartIndex and EndIndex at the content width minus padding, converted
 * from points to WPF units. For test output it can also render that drawing to a PNG on a white
 * background and record the file name beside the text.
 */
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.SystemHelper;
using System.Windows.Media;
using System.Windows.Controls;
using WPFDocs = System.Windows.Documents;
using System.Windows;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public class PageRichText : PageText
    {
        private string _flowDocumentSource;
        /// <summary>
        /// The range starts at zero to int.MaxValue until code in this assembly sets it through the
        /// internal setters.
        /// </summary>
        private int _endIndex = int.MaxValue;
        private int _startIndex;

        public PageRichText(string primitiveText, ReportItem sourceItem, string documentSource)
            : base(primitiveText, sourceItem)
        {
            _flowDocumentSource = documentSource;
        }

        #region Properties
        public WPFDocs.FlowDocument Document
        {
            get
            {
                // The result of TryGetFlowDocument is not checked. Each read parses the source
                // afresh and passes the document straight on to styling.
                FlowDocumentHelper.TryGetFlowDocument(_flowDocumentSource, out WPFDocs.FlowDocument flowDocument);
                WpfHelper.ApplyStyleToFlowDocument(this.SI, flowDocument);
                return flowDocument;
            }
        }

        public int StartIndex
        {
            get { return _startIndex; }
            internal set { _startIndex = value; }
        }

        public int EndIndex
        {
            get
            {
                return _endIndex;
            }
            internal set { _endIndex = value; }
        }

        public System.Windows.Media.Drawing Output
        {
            get
            {
                WPFDocs.FlowDocument document = this.Document;
                double maxWidth;
                // When the content is rotated, the width comes from the rotated content extent
                // rather than the item width. Padding is subtracted in points before the
                // conversion.
                if (ContentAngle.HasValue)
                    maxWidth = RSize.ConvertDouble(this.ContentExtent.Width - this.SI.PaddingLeft - this.SI.PaddingRight, RSizeUnit.Points, RSizeUnit.WpfUnits);
                else
                    maxWidth = RSize.ConvertDouble(this.W - this.SI.PaddingLeft - this.SI.PaddingRight, RSizeUnit.Points, RSizeUnit.WpfUnits);
                return FlowDocumentHelper.RenderFlowDocumentPart(document, maxWidth, this.StartIndex, this.EndIndex);
            }
        }
        #endregion

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            WriteTestDataRichTextImage(resultWriter, out string imageFileName);
            this.WriteTestData(resultWriter, isRootItem, "RichTextItem", imageFileName);
        }

        private void WriteTestDataRichTextImage(ITestOutputSummaryWriter resultWriter, out string imageFileName)
        {
            // With this option off, the out value is null, which the text writer treats as no
            // image to record.
            if (resultWriter.Options.WriteRichTextImages)
            {
                var dv = new DrawingVisual();
                using (var dc = dv.RenderOpen())
                    dc.DrawDrawing(this.Output);

                // The bitmap size is the real size converted from points to pixels with
                // truncation, so fractional pixels are dropped.
                int width = RSize.ConvertTruncate(this.RealWidth, RSizeUnit.Points, RSizeUnit.Pixels);
                int height = RSize.ConvertTruncate(this.RealHeight, RSizeUnit.Points, RSizeUnit.Pixels);
                using (var bitmapTemp = new Bitmap(width, height))
                {
                    using (var g = Graphics.FromImage(bitmapTemp))
                    {
                        //Fill with entire background
                        g.Clear(System.Drawing.Color.White);

                        //Embed an image render of the contained WPF graphics
                        using (var bitmap = CustomReportItemHelper.ConvertVisualToGdiBitmap(dv, width, height, bitmapTemp.HorizontalResolution, bitmapTemp.VerticalResolution))
                            g.DrawImage(bitmap, 0, 0, bitmapTemp.Width, bitmapTemp.Height);
                    }
                    // The full path is used for saving, and then only the file name is kept for
                    // the ImageFile entry written beside the text.
                    imageFileName = resultWriter.MakeRichTextFilePath(this.SourceItem.Name.Nm);
                    bitmapTemp.Save(imageFileName, ImageFormat.Png);
                    imageFileName = Path.GetFileName(imageFileName);
                }
            }
            else
                imageFileName = null;
        }
    }
}
