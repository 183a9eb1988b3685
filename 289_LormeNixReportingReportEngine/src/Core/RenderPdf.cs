/*
 * Turns laid-out report pages into a PDF document with PdfSharpCore. A caller picks the output
 * with SetStream or SetFullPath, then calls ProcessPageSets. That opens or creates the document
 * through Start, copies imported page sets as they are, and draws every other page through
 * RunPages, then saves through End. For each drawn page, ProcessPage adds an optional diagonal
 * watermark, an optional shrink-to-fit transform and a page bookmark. ProcessItems then walks the
 * page items, applying each item's scale and rotation and sending backgrounds, borders, text and
 * images to a PdfElements wrapper for that page. Backslash-separated bookmark paths become a
 * nested PDF outline tree.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Of the IPresent members, only Report, IsPagingNeeded, Start, End and RunPages do work here;
    /// the other callbacks are empty and the bool ones return true, so rendering depends entirely
    /// on the page sets passed to ProcessPageSets.
    /// </summary>
    internal class RenderPdf : IPresent, IDisposable
    {
        /// <summary>
        /// Set only by the report constructor; when it is null, Start takes the PDF title and
        /// subject from _title and _subject instead.
        /// </summary>
        private Report _report;                 // Report
        private string _title;
        private string _subject;

        /// <summary>
        /// Null until Start runs, so CopyImportedPages, RunPages and the bookmark code must only be
        /// reached after Start; End saves it and Dispose releases it.
        /// </summary>
        private PdfDocument _pdfDocument;       // PDF document used to generate the report        

        private Stream _stream;                 // Output stream
        private string _fullPath;               // Full path to write the content

        /// <summary>
        /// True after SetFullPath and false after SetStream, so the last of the two calls wins;
        /// Start and End both branch on it to choose between modifying an existing file and writing
        /// a new document to _stream.
        /// </summary>
        private bool _isAppending;
        /// <summary>
        /// Copied onto every PdfElements created in ProcessPage; both constructors start it at -1,
        /// and this class never interprets the value itself.
        /// </summary>
        private int _imageQualityLevel;
        private int _horizontalMargin;
        private int _verticalMargin;
        private string _author;
        private string _creator;
        /// <summary>
        /// When non-empty, ProcessPage draws this text in light grey across the page diagonal
        /// before any report item, so items draw over it.
        /// </summary>
        private string _watermark;
        /// <summary>
        /// When true, ProcessPage scales a page's content down if its items spill outside the page
        /// rectangle.
        /// </summary>
        private bool _shrinkToFit;

        /// <summary>
        /// Scale factors within 0.01 of 1 count as unscaled, both when drawing items and when
        /// measuring extents, so a ScaleX of 0.995 adds no transform.
        /// </summary>
        private static double _tolerance = 0.01;

        /// <summary>
        /// A backslash splits a bookmark into outline levels; two backslashes in a row stand for
        /// one literal backslash inside a part.
        /// </summary>
        private static char _bookmarkPartDelimiter = '\\';

        /// <summary>
        /// Document metadata will come from the report's Name and Description.
        /// </summary>
        public RenderPdf(Report report)
        {
            _report = report;
            _imageQualityLevel = -1;
        }

        /// <summary>
        /// Used when there is no Report; the title and subject go straight into the PDF metadata.
        /// </summary>
        public RenderPdf(string title, string subject)
        {
            _title = title;
            _subject = subject;
            _imageQualityLevel = -1;
        }

        /// <summary>
        /// Passed through to each page's PdfElements; -1 is the value both constructors set.
        /// </summary>
        public int ImageQualityLevel
        {
            get { return _imageQualityLevel; }
            set { _imageQualityLevel = value; }
        }

        public int HorizontalMargin
        {
            get { return _horizontalMargin; }
            set { _horizontalMargin = value; }
        }

        public int VerticalMargin
        {
            get { return _verticalMargin; }
            set { _verticalMargin = value; }
        }

        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }
        
        public string WaterMark
        {
             get { return _watermark; }
             set { _watermark = value; }
        }

        public bool ShrinkToFit
        {
            get { return _shrinkToFit; }
            set { _shrinkToFit = value; }
        }

        /// <summary>
        /// The stream is fetched from the generator here, once, and End later saves the whole
        /// document into it.
        /// </summary>
        internal void SetStream(IStreamGen streamGenerator)
        {
            _stream = streamGenerator.GetStream();
            _isAppending = false;
        }

        /// <summary>
        /// The file at this path must already be a PDF, because Start opens it with PdfReader in
        /// Modify mode; End saves the result back over the same path.
        /// </summary>
        internal void SetFullPath(string fullPath)
        {
            _fullPath = fullPath;
            _isAppending = true;
        }

        /// <summary>
        /// Start must succeed before any page set is handled; each set is then either copied or
        /// drawn, and the cleanup callback, when given, runs once per set right after that set is
        /// written.
        /// </summary>
        internal void ProcessPageSets(IList<Pages> pageSets, Action<Pages> cleanupPagesAction)
        {
            // Lets the finally block call End only when Start succeeded, so a failed open does not
            // try to save a document that does not exist.
            bool started = false;
            try
            {
                Start();
                started = true;

                foreach (Pages pages in pageSets)
                {
                    if (pages.IsImported)
                    {
                        CopyImportedPages(pages);
                    }
                    else
                    {
                        RunPages(pages);
                    }

                    // clean-up
                    if (cleanupPagesAction != null)
                        cleanupPagesAction(pages);
                }
            }
            finally
            {
                // End runs even when a page set throws part-way, so the pages added up to that
                // point are still saved before the exception continues.
                if (started)
                    End();
            }
        }

        /// <summary>
        /// Adds each prepared PdfPage to the output as it is, with no drawing, watermark or
        /// bookmarks; PdfSharp imports a page that belongs to another document when it is added.
        /// </summary>
        internal void CopyImportedPages(Pages pages)
        {
            foreach (PdfPage pdfPageFromReport in pages.ImportedPages)
            {
                _pdfDocument.AddPage(pdfPageFromReport);
            }
        }

        /// <summary>
        /// Draws one laid-out Page onto a new PdfPage: the watermark first, then the optional
        /// shrink transform, the page bookmark and finally all items, inside one saved graphics
        /// state.
        /// </summary>
        private void ProcessPage(Pages pages, Page page, PdfPage pdfPage)
        {
            IEnumerable pageItems = page;
            PdfElements pdfElements = new PdfElements(pdfPage);
            pdfElements.ImageQualityLevel = _imageQualityLevel;

            XGraphics xGraphics = pdfElements.Graphics;
            // Restored at the end of the method, which removes the shrink-to-fit transform and any
            // other state pushed while drawing this page.
            XGraphicsState initialState = xGraphics.Save();
            // Raises the document to at least 14, PdfSharp's number for PDF 1.4; higher versions
            // are left as they are.
            if (_pdfDocument.Version < 14)
            {
                _pdfDocument.Version = 14;
            }
            if (string.IsNullOrEmpty(_watermark) == false)
            {
                // calculate best font size:
                var measure = xGraphics.MeasureString(_watermark, new XFont("Arial", 10));
                // The watermark is first measured at 10 points, and the scale makes its width plus
                // a quarter fit the page diagonal, capped at 15. For a 595 x 842 page the diagonal
                // is about 1031; text 100 wide gives 1031 / 125, about 8.25, so the font becomes
                // about 82.5 points.
                var scale = (float)Math.Min((float)Math.Sqrt(Math.Pow(pdfPage.Width, 2) + Math.Pow(pdfPage.Height, 2)) / (measure.Width * (5.0 / 4.0)), 15);
                var font = new XFont("Arial", scale * 10);
                // This Save pairs with the parameterless Restore after DrawString, so the rotation
                // applies to the watermark only.
                xGraphics.Save();
                xGraphics.TranslateTransform(pdfPage.Width / 2, pdfPage.Height / 2);
                // Rotates about the page centre, set by the translations on each side, by the
                // diagonal's angle; for 595 x 842 that is about -54.7 degrees, so the text runs
                // from lower left to upper right.
                xGraphics.RotateTransform(-Math.Atan(pdfPage.Height/pdfPage.Width) * 180 / Math.PI);
                xGraphics.TranslateTransform(-pdfPage.Width / 2, -pdfPage.Height / 2);
                var format = new XStringFormat();
                format.Alignment = XStringAlignment.Near;
                format.LineAlignment = XLineAlignment.Near;
                XBrush brush = new XSolidBrush(XColors.LightGray);
                // The scaled text size is centred on the page before the rotation maps it onto the
                // diagonal.
                xGraphics.DrawString(_watermark, font, brush, new XPoint((pdfPage.Width - measure.Width*scale) / 2, ((pdfPage.Height - measure.Height*scale) / 2)), format);
                xGraphics.Restore();
            }
            // TryCalculateExtents returns false when no item has measurable extents, such as a
            // page holding only subreports, and then no shrinking is tried.
            if (_shrinkToFit && TryCalculateExtents(pageItems, out RectangleF extents))
            {
                RectangleF pdfPageRect = new RectangleF(0, 0, (float)pdfPage.Width.Point, (float)pdfPage.Height.Point);
                // Pages whose items already fit are drawn at their own size; only content that
                // spills past any edge gets the scale and translation.
                if (pdfPageRect.Contains(extents) == false)
                {
                    XMatrix transform = CalculateShrinkToFitTransform(pdfPageRect.Width, pdfPageRect.Height, extents);
                    xGraphics.MultiplyTransform(transform);
                }
            }

            // The page bookmark points at x 1 and y equal to the page height, the top edge,
            // matching the pageHeight - Y conversion used for item bookmarks.
            if (string.IsNullOrEmpty(page.Bookmark) == false)
            {
                AddBookmark(page.Bookmark, pdfPage, 1, (float)pdfPage.Height.Point);
            }
            // The page itself is passed as the item list, and the page height is passed down so
            // nested calls can turn item Y values into bookmark positions.
            ProcessItems(pageItems, pdfPage, pdfElements, xGraphics, (float)pdfPage.Height.Point);
            xGraphics.Restore(initialState);
        }

        /// <summary>
        /// Draws a sequence of page items, recursing into HTML text items, whose children are drawn
        /// the same way. Each item may push one scaling state that stays on the graphics stack
        /// until the next item starts or the loop ends.
        /// </summary>
        private void ProcessItems(IEnumerable items, PdfPage pdfPage, PdfElements elements, XGraphics xGraphics, float pageHeight)
        {
            // True while the previous item's scaling state is still saved; it is popped before the
            // next item's scale is decided.
            bool scaleStarted = false;
            foreach (PageItem pageItem in items)
            {
                // A zero or negative scale from the item means unscaled.
                double scaleX = pageItem.ScaleX > 0 ? pageItem.ScaleX : 1;
                double scaleY = pageItem.ScaleY > 0 ? pageItem.ScaleY : 1;

                // Pops the previous item's scale so scales never build on each other from one item
                // to the next.
                if (scaleStarted)
                {
                    xGraphics.Restore();
                }

                bool scalingRequiredOnX = LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(scaleX, 1, _tolerance) == false;
                bool scalingRequiredOnY = LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(scaleY, 1, _tolerance) == false;

                // Translating by pivot times (1 - scale) and then scaling keeps the pivot fixed.
                // With pivot X 100 and scale 0.5, a point at 100 stays at 100 and a point at 200
                // moves to 150.
                if (scalingRequiredOnX || scalingRequiredOnY)
                {
                    xGraphics.Save();

                    // Items inside a PageScalingPanel scale around the panel's corner, so the
                    // panel's children shrink together; other items scale around their own
                    // top-left corner.
                    if (pageItem.Container is PageScalingPanel)
                    {
                        PageScalingPanel pageScalingPanel = pageItem.Container as PageScalingPanel;
                        xGraphics.TranslateTransform(pageScalingPanel.X * (1 - scaleX), pageScalingPanel.Y * (1 - scaleY));
                    }
                    else
                    {
                        xGraphics.TranslateTransform(pageItem.X * (1 - scaleX), pageItem.Y * (1 - scaleY));
                    }

                    xGraphics.ScaleTransform(scaleX, scaleY);
                    scaleStarted = true;
                }
                else
                {
                    scaleStarted = false;
                }

                // An HTML text item gets no background or border of its own: Build is called
                // first, then its content is drawn through the recursive call, and only its
                // bookmark is added here.
                if (pageItem is PageTextHtml pageTextHtml)
                {
                    pageTextHtml.Build();
                    this.ProcessItems(pageTextHtml, pdfPage, elements, xGraphics, pageHeight);
                    AddBookmark(pageItem.Bookmark, pdfPage, (float)pageItem.X, pageHeight - (float)pageItem.Y);
                }
                else
                {
                    // Background colour or shape first, then any background image, then the
                    // rectangle border, so a border is drawn over the background image; text or
                    // image content follows on top.
                    FillBackground(pageItem, elements);
                    DrawBackgroundImage(pageItem, elements);
                    DrawBorder(pageItem, elements);

                    if (pageItem is PageText pageText)
                    {
                        float contentX = pageItem.X;
                        float contentY = pageItem.Y;
                        float contentW;
                        float contentH;
                        XPoint origin;
                        RectangleF containerRect;
                        double angle = 0;

                        StyleInfo si = pageItem.SI;

                        // A rotated item draws its text at ContentOrigin from the item's corner,
                        // within ContentExtent, and always left to right, since the rotation is
                        // applied to the graphics instead.
                        if (pageItem.ContentAngle != null)
                        {
                            si.WritingMode = WritingModeEnum.lr_tb;
                            contentX += pageItem.ContentOrigin.X;
                            contentY += pageItem.ContentOrigin.Y;
                            contentW = pageItem.ContentExtent.Width;
                            contentH = pageItem.ContentExtent.Height;
                            // When only the content rotates, the border keeps the item's unrotated
                            // box and angle stays 0; otherwise the border follows the rotated
                            // content box and angle.
                            if (pageItem.IsOnlyContentRotated)
                            {
                                origin = new XPoint(pageItem.X, pageItem.Y);
                                containerRect = new RectangleF(pageItem.X, pageItem.Y, pageItem.W, pageItem.H);
                            }
                            else
                            {
                                angle = pageItem.ContentAngle.Value;
                                origin = new XPoint(contentX, contentY);
                                containerRect = new RectangleF(contentX, contentY, contentW, contentH);
                            }
                        }
                        else
                        {
                            contentW = pageItem.W;
                            contentH = pageItem.H;
                            origin = new XPoint(contentX, contentY);
                            containerRect = new RectangleF(contentX, contentY, contentW, contentH);

                            // Inherited is resolved to left-to-right here, before the style is
                            // handed to AddText.
                            if (si.WritingMode == WritingModeEnum.Inherited)
                                si.WritingMode = WritingModeEnum.lr_tb;
                        }

                        // The rotation is held in its own saved state so it can be undone before
                        // AddBorder, which gets the angle as an argument.
                        XGraphicsState state = null;
                        if (pageItem.ContentAngle != null)
                        {
                            state = elements.Graphics.Save();
                            elements.Graphics.RotateAtTransform(pageItem.ContentAngle.Value, new XPoint(contentX, contentY));
                        }

                        // Plain text is measured and split into lines; rich text arrives as a
                        // ready WPF drawing and is placed as an image.
                        if (!(pageText is PageRichText richText))
                        {
                            // Null, empty or whitespace-only text produces no text call, while its
                            // background and border are still drawn.
                            if (string.IsNullOrWhiteSpace(pageText.Text) == false)
                            {
                                // Gives the split lines and their lengths, plus a flag passed to
                                // AddText, which decides how the text is laid out.
                                bool measurableText = WpfHelper.MeasureAndSplitString(pageText, out string[] textSplit, out float[] textLength);
                                elements.AddText(contentX, contentY, contentH, contentW, textSplit, pageText.SI, textLength, pageText.Hyperlink, measurableText, pageText.Angle);
                            }
                        }
                        else
                        {
                            // A missing drawing or one with empty bounds adds nothing, leaving
                            // only the background and border.
                            var wpfDrawing = richText.Output;
                            if (wpfDrawing != null)
                            {
                                if (!wpfDrawing.Bounds.IsEmpty)
                                {
                                    // The box the drawing is placed in is the content box minus
                                    // the four padding values from the style.
                                    var containerWithPaddingRect = new RectangleF(contentX + si.PaddingLeft, contentY + si.PaddingTop, contentW - si.PaddingLeft - si.PaddingRight, contentH - si.PaddingTop - si.PaddingBottom);
                                    var drawingRect = wpfDrawing.Bounds;

                                    // Right and Bottom, not Width and Height, are used, so any gap
                                    // between the drawing's origin and its bounds is counted in
                                    // the size.
                                    float drawingW = RSize.Convert(drawingRect.Right, RSizeUnit.WpfUnits, RSizeUnit.Points);
                                    float drawingH = RSize.Convert(drawingRect.Bottom, RSizeUnit.WpfUnits, RSizeUnit.Points);

                                    float adjY = 0;
                                    // Top alignment leaves adjY at 0. With a padded height of 100
                                    // and a drawing 40 high, Middle moves it down 30 and Bottom
                                    // moves it down 60; a drawing taller than the box gives a
                                    // negative shift.
                                    if (si.VerticalAlign == VerticalAlignEnum.Middle)
                                    {
                                        adjY = (containerWithPaddingRect.Height - drawingH) * 0.5f;
                                    }
                                    else if (si.VerticalAlign == VerticalAlignEnum.Bottom)
                                    {
                                        adjY = containerWithPaddingRect.Height - drawingH;
                                    }

                                    // These stay in WPF units and are passed as the drawing's
                                    // source size, while imageRect holds the same size in points.
                                    double imageW = drawingRect.Right;
                                    double imageH = drawingRect.Bottom;

                                    var imageRect = new RectangleF(containerWithPaddingRect.X, containerWithPaddingRect.Y + adjY, drawingW, drawingH);
                                    // The justified-text flag of the source document is passed
                                    // along with the drawing to AddImage.
                                    bool containsJustifiedText = FlowDocumentHelper.ContainsJustifiedText(richText.Document);
                                    elements.AddImage(si, LormeNixImageFormats.WpfDrawing, imageRect, containerWithPaddingRect, RectangleF.Empty, wpfDrawing, (float)imageW, (float)imageH, richText.Hyperlink, containsJustifiedText);
                                }
                            }
                        }
                        // Undoing the rotation here means AddBorder alone applies the angle, so
                        // the border is not rotated twice.
                        if (state != null)
                        {
                            elements.Graphics.Restore(state);
                            state = null;
                        }
                        elements.AddBorder(si, containerRect, origin, angle);
                        // The bookmark uses the item's own corner, with Y turned into a distance
                        // from the bottom of the page.
                        AddBookmark(pageItem.Bookmark, pdfPage, (float)pageItem.X, pageHeight - (float)pageItem.Y);
                    }
                    else
                    {
                        if (pageItem is PageImage pageImage)
                        {
                            // Image sizing works inside the item box minus its padding.
                            RectangleF container = new RectangleF(pageImage.X + pageImage.SI.PaddingLeft, pageImage.Y + pageImage.SI.PaddingTop, pageImage.W - pageImage.SI.PaddingLeft - pageImage.SI.PaddingRight, pageImage.H - pageImage.SI.PaddingTop - pageImage.SI.PaddingBottom);
                            RectangleF imageRectangle;
                            RectangleF clipRect = RectangleF.Empty;
                            RectangleF imageContainerRect = RectangleF.Empty;
                            // The full box, padding included, is passed as a separate argument to
                            // AddImage.
                            RectangleF containerRectIncludingPadding= new RectangleF(pageImage.X, pageImage.Y, pageImage.W,pageImage.H);

                            // Fit skips the natural-size work; every other mode starts from the
                            // image's pixel samples converted to points.
                            if (pageImage.Sizing != ImageSizingEnum.Fit)
                            {
                                float originalWidth = RSize.Convert(pageImage.SamplesW, RSizeUnit.Pixels, RSizeUnit.Points);
                                float originalHeight = RSize.Convert(pageImage.SamplesH, RSizeUnit.Pixels, RSizeUnit.Points);

                                switch (pageImage.Sizing)
                                {
                                    // The image keeps its natural size, even when that runs past
                                    // the padded box.
                                    case ImageSizingEnum.AutoSize:
                                        imageRectangle = new RectangleF(container.Left, container.Top, originalWidth, originalHeight);
                                        break;
                                    // Natural size as for AutoSize, with the padded box given as
                                    // the clip rectangle.
                                    case ImageSizingEnum.Clip:
                                        imageRectangle = new RectangleF(container.Left, container.Top, originalWidth, originalHeight);
                                        clipRect = new RectangleF(container.Left, container.Top, container.Width, container.Height);
                                        break;
                                    case ImageSizingEnum.FitProportional:
                                    case ImageSizingEnum.ShrinkProportional:
                                        // FitProportional always scales; ShrinkProportional scales
                                        // only when the image reaches or passes the box in either
                                        // direction, within 0.001. Box 200 x 100 (aspect 0.5) and
                                        // image 100 x 100 (aspect 1): the image is relatively
                                        // taller, so the width becomes 100 x 1 = 100 and the
                                        // result is 100 x 100.
                                        if (pageImage.Sizing == ImageSizingEnum.FitProportional
                                            || LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsGreaterThanOrNearEqual(originalHeight, container.Height, 0.001)
                                            || LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsGreaterThanOrNearEqual(originalWidth, container.Width, 0.001))
                                        {
                                            // fit inside or enlarge to fit, keeping same aspect
                                            float newHeight = container.Height;
                                            float newWidth = container.Width;
                                            float containerAspect = newHeight / newWidth;
                                            float imageAspect = originalHeight / originalWidth;
                                            if (imageAspect > containerAspect)
                                            {
                                                // calc new width from image aspect
                                                newWidth = newHeight * (1 / imageAspect);
                                            }
                                            else if (imageAspect < containerAspect)
                                            {
                                                // calc new height from image aspect
                                                newHeight = newWidth * imageAspect;
                                            }
                                            imageRectangle = new RectangleF(container.X, container.Y, newWidth, newHeight);
                                        }
                                        else
                                        {
                                            //original size
                                            imageRectangle = new RectangleF(container.Left, container.Top, originalWidth, originalHeight);
                                        }
                                        break;
                                    case ImageSizingEnum.ShrinkOnly:
                                        // Each side is clamped on its own, so the aspect ratio can
                                        // change; an image of 300 x 50 in a 200 x 100 box becomes
                                        // 200 x 50.
                                        imageRectangle = new RectangleF(container.Left, container.Top, Math.Min(container.Width, originalWidth), Math.Min(container.Height, originalHeight));
                                        break;
                                    // Any other sizing value stretches the image to the padded
                                    // box.
                                    default:
                                        // unknown
                                        imageRectangle = container;
                                        break;
                                }
                                // The sized image is then placed by its alignment inside the
                                // padded box.
                                imageContainerRect = CalculateImagePosition(imageRectangle.Left,
                                    imageRectangle.Top,
                                    imageRectangle.Width,
                                    imageRectangle.Height,
                                    container.Width,
                                    container.Height,
                                    pageImage.Alignment);
                            }
                            else
                            {
                                // auto fit
                                imageRectangle = container;
                                // Fit stretches the image over the whole padded box, so alignment
                                // does not matter here.
                                imageContainerRect = new RectangleF(container.Left, container.Top, imageRectangle.Width, imageRectangle.Height);
                            }

                            // The pixel sample counts go along as the source size; clipRect stays
                            // empty unless the sizing was Clip.
                            elements.AddImage(pageImage.SI,
                                pageImage.ImgFormat,
                                imageContainerRect,
                                clipRect,
                                containerRectIncludingPadding,
                                pageImage.ImageObject,
                                pageImage.SamplesW,
                                pageImage.SamplesH,
                                pageImage.Hyperlink,
                                false);
                        }
                        AddBookmark(pageItem.Bookmark, pdfPage, (float)pageItem.X, pageHeight - (float)pageItem.Y);
                    }
                }
            }
            if (scaleStarted)
            {
                xGraphics.Restore();
            }
        }

        /// <summary>
        /// Adds one outline entry pointing at the given position. A blank bookmark or one accepted
        /// by PageItem.IsBookmarkForEtp adds nothing, and a bookmark that splits into no parts,
        /// such as a lone delimiter, adds nothing too.
        /// </summary>
        private void AddBookmark(string bookmark, PdfPage pdfPage, float x, float y)
        {
            if (string.IsNullOrWhiteSpace(bookmark))
                return;

            if (PageItem.IsBookmarkForEtp(bookmark))
                return;

            var parts = SplitBookmark(bookmark);
            if (parts.Count > 0)
            {
                // A bookmark without hierarchy goes straight onto the top level of the outline, so
                // repeated titles give repeated entries.
                if (parts.Count == 1)
                {
                    var pdfOutline = new PdfOutline(parts[0], pdfPage);
                    pdfOutline.Top = y;
                    pdfOutline.Left = x;
                    _pdfDocument.Outlines.Add(pdfOutline);
                }
                else
                {
                    // Leading parts reuse an existing outline with the same title at that level,
                    // and the last part is always created. Adding a path "Sales" then "Q1", and
                    // later "Sales" then "Q2", puts both quarters under one Sales entry; adding
                    // the same full path twice gives two leaf entries.
                    PdfOutlineCollection parentOutlines = null;
                    var lastIndex = parts.Count - 1;
                    for (int index = 0; index < parts.Count; index++)
                    {
                        bool createBookmarkPart;
                        if (index == lastIndex)
                        {
                            createBookmarkPart = true;
                        }
                        else
                        {
                            createBookmarkPart = FindParentPart(ref parentOutlines, parts[index]);
                        }
                        if (createBookmarkPart)
                        {
                            var outline = new PdfOutline(parts[index], pdfPage, true);
                            outline.Top = y;
                            outline.Left = x;
                            // parentOutlines is never null here, because index 0 always goes
                            // through FindParentPart, which sets it to the document's top-level
                            // outlines at least.
                            parentOutlines.Add(outline);
                            // drill-down
                            parentOutlines = outline.Outlines;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a part title among the current level's outlines, starting at the top level
        /// when the ref is null. On a match it moves the ref down to that outline's children and
        /// returns false; with no match it returns true, leaving the ref on the level that should
        /// receive the new part.
        /// </summary>
        private bool FindParentPart(ref PdfOutlineCollection parentOutlines, string bookmakePart)
        {
            if (parentOutlines == null)
            {
                parentOutlines = _pdfDocument.Outlines;
            }
            foreach (PdfOutline outline in parentOutlines)
            {
                // Titles are compared with ordinal ==, so the match is case-sensitive and exact.
                if (outline.Title == bookmakePart)
                {
                    // bookmark part already exists, drill-down
                    parentOutlines = outline.Outlines;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Splits a bookmark on single backslashes, turning a doubled backslash into one literal
        /// backslash inside the current part. A path like "A", backslash, "B" gives two parts; two
        /// backslashes between them give the single part "A\B".
        /// </summary>
        private List<string> SplitBookmark(string bookmark)
        {
            var returnList = new List<string>();
            var chars = bookmark.ToCharArray();
            if (chars.Contains(_bookmarkPartDelimiter))
            {
                var part = new StringBuilder();
                for (int i = 0; i < chars.Length; i++)
                {
                    if (chars[i] == _bookmarkPartDelimiter)
                    {
                        // A backslash that is the last character is simply dropped.
                        if (i != chars.Length - 1)
                        {
                            if (chars[i + 1] == _bookmarkPartDelimiter)
                            {
                                // escaped a delimiter by adding 2 delimiters
                                part.Append(chars[i]);
                                i++;
                            }
                            else
                            {
                                // delimiter, add the current bookmak part
                                if (part.Length > 0)
                                {
                                    returnList.Add(part.ToString());
                                    part.Clear();
                                }
                            }
                        }
                    }
                    else
                    {
                        // normal char 
                        part.Append(chars[i]);
                    }
                }
                if (part.Length > 0)
                {
                    returnList.Add(part.ToString());
                }
            }
            else
            {
                // no parts
                returnList.Add(bookmark);
            }

            return returnList;
        }

        /// <summary>
        /// returns the extents of all report items on a page
        /// </summary>
        private static bool TryCalculateExtents(IEnumerable items, out RectangleF extents)
        {
            // Builds the union of item boxes; the first measurable item seeds all four bounds, so
            // the zero start values never enlarge the result.
            bool foundAtLeastOne = false;
            float minX = 0;
            float minY = 0;
            float maxX = 0;
            float maxY = 0;
            foreach (PageItem pageItem in items)
            {
                if (TryCalculateItemExtents(pageItem, out RectangleF itemExtents))
                {
                    if (foundAtLeastOne)
                    {
                        minX = Math.Min(minX, itemExtents.X);
                        minY = Math.Min(minY, itemExtents.Y);
                        maxX = Math.Max(maxX, itemExtents.Right);
                        maxY = Math.Max(maxY, itemExtents.Bottom);
                    }
                    else
                    {
                        minX = itemExtents.X;
                        minY = itemExtents.Y;
                        maxX = itemExtents.Right;
                        maxY = itemExtents.Bottom;
                        foundAtLeastOne = true;
                    }
                }
            }
            // extents is Empty and the result false when no item could be measured.
            if (foundAtLeastOne)
            {
                extents = new RectangleF(minX, minY, maxX - minX, maxY - minY);
                return true;
            }
            extents = RectangleF.Empty;
            return false;
        }

        /// <summary>
        /// Calculates the extents of a page item taking into account the rendering scale.
        /// </summary>
        private static bool TryCalculateItemExtents(PageItem pageItem, out RectangleF extents)
        {
            if (pageItem is PageSubreport)
            {
                // creating a PdfPage instance for sub-report is deferred until content is generated
                // don't try and calculate extents here
                extents = RectangleF.Empty;
                return false;
            }

            RectangleF itemExtents;
            if (pageItem is PageLine pageLine)
            {
                // ordered X,Y extents
                float x = Math.Min(pageLine.X, pageLine.X2);
                float y = Math.Min(pageLine.Y, pageLine.Y2);
                // A line's box spans its two endpoints whatever their order, so a line drawn right
                // to left still has a positive width and height.
                itemExtents = new RectangleF(x, y, Math.Max(pageLine.X, pageLine.X2) - x, Math.Max(pageLine.Y, pageLine.Y2) - y);
            }
            else
            {
                itemExtents = new RectangleF(pageItem.X, pageItem.Y, pageItem.W, pageItem.H);
            }

            // Items without a container keep their box unscaled even when ScaleX or ScaleY is set.
            if (pageItem.Container != null)
            {
                // apply parent scale transforms
                var scaleX = pageItem.ScaleX > 0 ? (float) pageItem.ScaleX : 1f;
                var scaleY = pageItem.ScaleY > 0 ? (float) pageItem.ScaleY : 1f;
                var container = pageItem.Container;
                if (LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(scaleX, 1, _tolerance) && LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(scaleY, 1, _tolerance))
                {
                    extents = itemExtents;
                }
                else
                {
                    // Matches the translate-then-scale used when drawing, with the container
                    // corner as pivot. Item X 100, container X 40, scale 0.5: 100 x 0.5 + 40 x 0.5
                    // = 70, and the width halves.
                    float x = itemExtents.X * scaleX + container.X * (1 - scaleX);
                    float y = itemExtents.Y * scaleY + container.Y * (1 - scaleY);

                    extents = new RectangleF(x, y, itemExtents.Width * scaleX, itemExtents.Height * scaleY);
                }
            }
            else
            {
                extents = itemExtents;
            }
            return true;
        }

        /// <summary>
        /// Builds a transform that moves content past the left or top edge back onto the page and
        /// shrinks it uniformly to fit. Page 600 x 800 with extents at 50, 20 and size 700 x 500:
        /// the usable width is 550, the x scale 550 / 700 is about 0.786, the y scale is 1, so both
        /// axes use about 0.786.
        /// </summary>
        private static XMatrix CalculateShrinkToFitTransform(float pageWidth, float pageHeight, RectangleF extents)
        {
            // the amount that has to be moved on the page
            float xOffsetLeft = 0f;
            float xOffset = 0f;
            float yOffset = 0f;
            // the width that can be used on the page
            float pageMovableWidth = pageWidth;
            // Content left of the page is shifted right by the overhang, and the whole page width
            // stays usable; content to the right of 0 keeps its left margin, which reduces the
            // usable width and becomes the pivot.
            if (extents.X < 0)
            {
                xOffsetLeft = 0 - extents.X;
            }
            else
            {
                // white space on left hand side
                pageMovableWidth -= extents.X - 0;
                xOffset = extents.X;
            }
            // the height that can be used on the page
            float yOffsetBottom = 0f;
            float pageMovableHeight = pageHeight;
            // The vertical handling mirrors the horizontal one: a negative top shifts content
            // down, otherwise the top margin reduces the usable height and becomes the pivot.
            if (extents.Y < 0)
            {
                yOffsetBottom = 0 - extents.Y;
            }
            else
            {
                // white space at the top
                pageMovableHeight -= extents.Y - 0;
                yOffset = extents.Y;

            }
            // round-up added because clipping was seen on the right-hand side when the parent was scaled and this
            // was just enough to prevent it
            float requiredWidth = (float)Math.Ceiling(extents.Width);
            float requiredHeight = (float)Math.Ceiling(extents.Height);

            // Whichever is larger of the needed and the usable size is the divisor, so the scale
            // never goes above 1 and content that already fits is never enlarged.
            float actualWidth = Math.Max(requiredWidth, pageMovableWidth);
            float actualHeight = Math.Max(requiredHeight, pageMovableHeight);

            float xScale = Math.Min(pageMovableWidth / actualWidth, 1f);
            float yScale = Math.Min(pageMovableHeight / actualHeight, 1f);

            // The smaller factor is used on both axes so text and shapes keep their proportions.
            float smallestOfBoth = Math.Min(xScale, yScale);
            
            XMatrix translate;
            if (xOffsetLeft != 0 || yOffsetBottom != 0)
            {
                translate = new XMatrix(1, 0, 0, 1, xOffsetLeft, yOffsetBottom);
            }
            else
            {
                translate = XMatrix.Identity;
            }
            XMatrix scale;
            if (smallestOfBoth != 1f)
            {
                // Scaling about the content's top-left offset keeps that corner in place: with
                // offset 50 and scale 0.786 the translation is about 10.7, so 50 stays 50 and the
                // right edge 750 lands on 600.
                scale = new XMatrix(smallestOfBoth, 0, 0, smallestOfBoth, xOffset * (1 - smallestOfBoth), yOffset * (1 - smallestOfBoth));
            }
            else
            {
                scale = XMatrix.Identity;
            }

            // The result combines the scale with the edge-correcting translation; when neither is
            // needed it is the identity.
            return XMatrix.Multiply(scale, translate);
        }

        /// <summary>
        /// Calculate the position that a image should be placed
        /// </summary>
        /// <param name="left">The left X position of the container.</param>
        /// <param name="top">The top Y position of the container.</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        /// <param name="containerWidth">Width of the container.</param>
        /// <param name="containerHeight">Height of the container.</param>
        /// <param name="alignment">The alignment.</param>
        /// <returns>Top left x and y along with image width and height</returns>
        private RectangleF CalculateImagePosition(float left, float top, float imageWidth, float imageHeight, float containerWidth, float containerHeight, ImageAlignment alignment)
        {
            // translate origin to centre of container.
            float imageX = left;
            float imageY = top;
            float translateAdjX = left + containerWidth / 2f;
            float translateAdjY = top + containerHeight / 2f;
            // TopLeft and any value not listed keep the given corner. With left 10, container
            // width 100 and image width 40: TopCentre puts the image at 10 + 50 - 20 = 40, and the
            // Right cases at 10 + 100 - 40 = 70. An image larger than the container gets a
            // position before the container's start.
            switch (alignment)
            {
                case ImageAlignment.TopCentre:
                    imageX = translateAdjX - imageWidth / 2;
                    break;
                case ImageAlignment.TopRight:
                    imageX = left + containerWidth - imageWidth;
                    break;
                case ImageAlignment.MiddleLeft:
                    imageY = translateAdjY - imageHeight / 2;
                    break;
                case ImageAlignment.Centre:
                    imageY = translateAdjY - imageHeight / 2;
                    imageX = translateAdjX - imageWidth / 2;
                    break;
                case ImageAlignment.MiddleRight:
                    imageX = left + containerWidth - imageWidth;
                    imageY = translateAdjY - imageHeight / 2;
                    break;
                case ImageAlignment.BottomLeft:
                    imageY = top + containerHeight - imageHeight;
                    break;
                case ImageAlignment.BottomCentre:
                    imageX = translateAdjX - imageWidth / 2;
                    imageY = top + containerHeight - imageHeight;
                    break;
                case ImageAlignment.BottomRight:
                    imageX = left + containerWidth - imageWidth;
                    imageY = top + containerHeight - imageHeight;
                    break;
            }
            return new RectangleF(imageX, imageY, imageWidth, imageHeight);
        }

        /// <summary>
        /// Draws the filled shape or background for one item. Text items get only a colour or
        /// gradient fill; other shapes are sent to the matching PdfElements method, with rotation
        /// applied when the whole item, not just its content, is rotated.
        /// </summary>
        private void FillBackground( PageItem pageItem, PdfElements elements)
        {
            float contentX = pageItem.X;
            float contentY = pageItem.Y;
            float contentW = pageItem.W;
            float contentH = pageItem.H;
            XGraphicsState state = null;
            // When only the content is rotated, the background keeps the unrotated item box;
            // otherwise it is drawn in the rotated content box around ContentOrigin.
            if (pageItem.IsOnlyContentRotated == false)
            {
                if (pageItem.ContentAngle != null)
                {
                    contentX += pageItem.ContentOrigin.X;
                    contentY += pageItem.ContentOrigin.Y;
                    contentW = pageItem.ContentExtent.Width;
                    contentH = pageItem.ContentExtent.Height;

                    var origin = new XPoint(contentX, contentY);
                    state = elements.Graphics.Save();
                    elements.Graphics.RotateAtTransform(pageItem.ContentAngle.Value, origin);
                }
            }
            if (!(pageItem is PageText))
            {
                if (pageItem is PageLine pageLine)
                {
                    // Lines are drawn from their own endpoints and ignore the content box worked
                    // out above.
                    elements.AddLine(pageLine.X, pageLine.Y, pageLine.X2, pageLine.Y2, pageLine.SI);
                }
                else if (pageItem is PageImage pageImage)
                {
                    // An image item draws its style background as a plain rectangle with no
                    // hyperlink; the picture itself comes later in ProcessItems.
                    elements.AddRectangle(contentX, contentY, contentW, contentH, pageImage.SI, null);
                }
                else if (pageItem is PageRectangle)
                {
                    // Types derived from PageRectangle use the plain rectangle call, and only an
                    // exact PageRectangle passes its corner style and offset.
                    if (IsSubclassOfPageRectangle(pageItem))
                    {
                        elements.AddRectangle(contentX, contentY, contentW, contentH, pageItem.SI, pageItem.Hyperlink);
                    }
                    else
                    {
                        PageRectangle pageRectangle = pageItem as PageRectangle;
                        elements.AddRectangle(contentX, contentY, contentW, contentH, pageRectangle.CornerStyle,
                            pageRectangle.CornerOffsetPoints, pageItem.SI, pageItem.Hyperlink);
                    }
                }
                else if (pageItem is PageEllipse)
                {
                    elements.AddEllipse(contentX, contentY, contentW, contentH, pageItem.SI);
                }
                else if (pageItem is PagePie pagePie)
                {
                    // only PdfSharp support for pie with sweep angle 360 draws and empty circle with a border, no sector of a circle at 360
                    if (LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(pagePie.SweepAngle, 360, 0.1))
                    {
                        elements.AddEllipse(contentX, contentY, contentW, contentH, pagePie.SI);
                    }
                    else
                    {
                        elements.AddPie(contentX, contentY, contentW, contentH, pagePie.StartAngle, pagePie.SweepAngle, pagePie.SI);
                    }
                }
                else if (pageItem is PagePolygon pagePolygon)
                {
                    elements.AddFillPolygon(pagePolygon.Points, pagePolygon.SI);
                }
                else if (pageItem is PageCurve pageCurve)
                {
                    elements.AddCurve(pageCurve.Points, pageCurve.Offset, pageCurve.Tension, pageCurve.SI);
                }
            }
            else
            {
                // A text background is filled only when a colour is set; a gradient is used only
                // when its type is not None and an end colour exists.
                if (!pageItem.SI.BackgroundColor.IsEmpty)
                {
                    if (pageItem.SI.BackgroundGradientType != BackgroundGradientTypeEnum.None && !pageItem.SI.BackgroundGradientEndColor.IsEmpty)
                    {
                        elements.AddFillGradientRect(contentX, contentY, contentW, contentH, pageItem.SI.BackgroundColor, pageItem.SI.BackgroundGradientEndColor, pageItem.SI.BackgroundGradientType);
                    }
                    else
                    {
                        elements.AddFillRect(contentX, contentY, contentW, contentH, pageItem.SI.BackgroundColor);
                    }
                }

            }

            // Undoes the rotation before the next drawing step.
            if (state != null)
            {
                elements.Graphics.Restore(state);
            }
        }

        /// <summary>
        /// Draws a border only for PageRectangle and its subclasses, with the same rotation rules
        /// as FillBackground; borders of text items are added later in ProcessItems.
        /// </summary>
        private void DrawBorder(PageItem pageItem, PdfElements elements)
        {
            float contentX = pageItem.X;
            float contentY = pageItem.Y;
            float contentW = pageItem.W;
            float contentH = pageItem.H;
            XGraphicsState state = null;

            if (pageItem.IsOnlyContentRotated == false)
            {
                if (pageItem.ContentAngle != null)
                {
                    contentX += pageItem.ContentOrigin.X;
                    contentY += pageItem.ContentOrigin.Y;
                    contentW = pageItem.ContentExtent.Width;
                    contentH = pageItem.ContentExtent.Height;

                    var origin = new XPoint(contentX, contentY);
                    state = elements.Graphics.Save();
                    elements.Graphics.RotateAtTransform(pageItem.ContentAngle.Value, origin);
                }
            }
            if (pageItem is PageRectangle)
            {
                if (IsSubclassOfPageRectangle(pageItem))
                {
                    elements.AddBorder(pageItem.SI, contentX, contentY, contentW, contentH);
                }
                else
                {
                    PageRectangle pageRectangle = pageItem as PageRectangle;
                    elements.AddBorder(pageItem.SI, contentX, contentY, contentW, contentH, pageRectangle.CornerStyle,
                        pageRectangle.CornerOffsetPoints);
                }
            }
            if (state != null)
            {
                elements.Graphics.Restore(state);
            }
        }

        /// <summary>
        /// Draws the style's background image, tiled or placed once, inside the item box, or inside
        /// the rotated content box when the whole item is rotated. Only an exact PageRectangle
        /// passes its rounded corner settings; all other items use regular corners with no offset.
        /// </summary>
        private void DrawBackgroundImage(PageItem pageItem, PdfElements elements)
        {
            if (pageItem.SI.BackgroundImage != null)
            {
                CornerStyle cornerStyle;
                float cornerOffsetPoints;

                if (pageItem is PageRectangle && !IsSubclassOfPageRectangle(pageItem))
                {
                    PageRectangle pageRectangle = pageItem as PageRectangle;
                    cornerStyle = pageRectangle.CornerStyle;
                    cornerOffsetPoints = (float)pageRectangle.CornerOffsetPoints;
                }
                else
                {
                    cornerStyle = CornerStyle.Regular;
                    cornerOffsetPoints = 0;
                }

                PageImage pageImage = pageItem.SI.BackgroundImage;

                // This sets the sizing on the background image object itself, so it stays Clip
                // after this call.
                pageImage.Sizing = ImageSizingEnum.Clip;

                // pre-calculating width in pixels has been removed as it was causing a layout issue in row and column groups
                // it would not be reset for each row/column and squash following pages into page one
                var width = RSize.Convert(pageImage.SamplesW, RSizeUnit.Pixels, RSizeUnit.Points);
                var height = RSize.Convert(pageImage.SamplesH, RSizeUnit.Pixels, RSizeUnit.Points);
                int xTotal = 0;
                int yTotal = 0;

                float containerW = pageItem.W;
                float containerH = pageItem.H;

                // unless only whole tiles are to be drawn, add one to allow for over-spill
                int wholeTiles = pageImage.DisplayWholeTiles ? 0 : 1;
                float contentX = pageItem.X;
                float contentY = pageItem.Y;
                XGraphicsState state = null;
                if (pageItem.IsOnlyContentRotated == false)
                {
                    if (pageItem.ContentAngle != null)
                    {
                        contentX += pageItem.ContentOrigin.X;
                        contentY += pageItem.ContentOrigin.Y;
                        containerW = pageItem.ContentExtent.Width;
                        containerH = pageItem.ContentExtent.Height;
                        var origin = new XPoint(contentX, contentY);
                        state = elements.Graphics.Save();
                        elements.Graphics.RotateAtTransform(pageItem.ContentAngle.Value, origin);
                    }
                }
                var x = contentX;
                var y = contentY;
                var containerRect = new RectangleF(x, y, containerW, containerH);
                // calculate destination rectangle size

                if (pageImage.Repeat != ImageRepeat.NoRepeat)
                {
                    // work out how many times to repeat pattern from width and height
                    switch (pageImage.Repeat)
                    {
                        case ImageRepeat.Repeat:
                            // Tiles run from the box corner. A box 250 wide with tiles 100 wide
                            // gives floor(2.5) = 2 tiles, plus 1 unless DisplayWholeTiles is set,
                            // so 3 tiles with the last spilling past the box, or 2 with 50 left
                            // empty.
                            xTotal = (int)Math.Floor(containerW / width) + wholeTiles;
                            yTotal = (int)Math.Floor(containerH / height) + wholeTiles;
                            break;

                        case ImageRepeat.RepeatX:
                            xTotal = (int)Math.Floor(containerW / width) + wholeTiles;
                            yTotal = 1;
                            break;

                        case ImageRepeat.RepeatY:
                            yTotal = (int)Math.Floor(containerH / height) + wholeTiles;
                            xTotal = 1;
                            break;

                        default:
                            // Any other repeat value draws one tile.
                            xTotal = yTotal = 1;
                            break;
                    }

                    // must have at least one tile
                    xTotal = Math.Max(xTotal, 1);
                    yTotal = Math.Max(yTotal, 1);

                    // draw the tiles
                    for (int x1 = 0; x1 < xTotal; ++x1)
                    {
                        for (int y1 = 0; y1 < yTotal; ++y1)
                        {
                            // calculate where we are using full tiles
                            x = contentX + (x1 * width);
                            y = contentY + (y1 * height);
                            var actualImageRect = new RectangleF(x, y, width, height);
                            elements.AddImage(pageImage.SI, pageImage.ImgFormat, actualImageRect, containerRect, cornerStyle, cornerOffsetPoints, RectangleF.Empty, pageImage.ImageObject, pageImage.SamplesW, pageImage.SamplesH, null, false);
                        }
                    }
                }
                else
                {
                    // no repeating required, draw a single image at the required offset
                    var position = CalculateImagePosition(x, y, width, height, containerRect.Width, containerRect.Height, pageImage.Alignment);
                    elements.AddImage(pageImage.SI, pageImage.ImgFormat, position, containerRect, cornerStyle, cornerOffsetPoints, RectangleF.Empty, pageImage.ImageObject, pageImage.SamplesW, pageImage.SamplesH, null, false);
                }

                if (state != null)
                {
                    elements.Graphics.Restore(state);
                }
            }
        }

        /// <summary>
        /// Dispose of resources
        /// </summary>
        /// <param name="disposing">Whether being disposed explicitly (i.e. not garbage collected)</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_pdfDocument != null)
                {
                    _pdfDocument.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns false for an exact PageRectangle, and also for any type that does not derive
        /// from it.
        /// </summary>
        private bool IsSubclassOfPageRectangle(PageItem pageItem)
        {
            return pageItem.GetType().IsSubclassOf(typeof(PageRectangle));
        }

        #region Implements IPresent

        public Report Report()
        {
            return _report;
        }

        /// <summary>
        /// Always true, so this output works from paged layout.
        /// </summary>
        public bool IsPagingNeeded()
        {
            return true;
        }

        /// <summary>
        /// Start to generate the report, open or create the PDF
        /// </summary>
        public void Start()
        {
            // Appending reads the existing file in Modify mode so that new pages are added to its
            // current ones; otherwise an empty document is created.
            if (_isAppending)
            {
                _pdfDocument = PdfReader.Open(_fullPath, PdfDocumentOpenMode.Modify);
            }
            else
            {
                _pdfDocument = new PdfDocument();
            }
            // The report's Name and Description win; when there is no report, or a value is null,
            // the constructor's title and subject are used.
            _pdfDocument.Info.Title = _report?.Name ?? _title;
            _pdfDocument.Info.Author = _author;
            _pdfDocument.Info.Subject = _report?.Description ?? _subject;
            _pdfDocument.Info.Creator = _creator;
        }

        public void End()
        {
            // Saves to the file path when appending, otherwise to the stream obtained in
            // SetStream.
            if (_isAppending)
            {
                _pdfDocument.Save(_fullPath);
            }
            else
            {
                _pdfDocument.Save(_stream);
            }
            // Runs after the save; PdfElements.FlushImageCache is called once per document.
            PdfElements.FlushImageCache();
        }

        /// <summary>
        /// Creates one PDF page for each Page in the set, sized from its report page in points, and
        /// draws it. Attachment page sets produce no pages here.
        /// </summary>
        public void RunPages(Pages pages)
        {
            if (!pages.IsAttachmentPages)
            {
                // Items are sorted before drawing, and ProcessItems draws them in list order, so
                // later items are drawn on top.
                pages.SortPageItems();
                foreach (Page page in pages)
                {
                    XUnit pageWidth = new XUnit(page.ReportPage.PageWidth.Points);
                    XUnit pageHeight = new XUnit(page.ReportPage.PageHeight.Points);
                    PdfPage pdfPage = _pdfDocument.AddPage();
                    pdfPage.Width = pageWidth;
                    pdfPage.Height = pageHeight;
                    ProcessPage(pages, page, pdfPage);
                }
            }
        }

        /// <summary>
        /// These callbacks of IPresent do nothing in this class, and those that return bool return
        /// true.
        /// </summary>
        public void BodyStart(Body body)
        {
        }

        public void BodyEnd(Body body)
        {
        }
        public void PageHeaderStart(PageHeader pageHeader)
        {
        }
        public void PageHeaderEnd(PageHeader pageHeader)
        {
        }
        public void PageFooterStart(PageFooter pageFooter)
        {
        }
        public void PageFooterEnd(PageFooter pageFooter)
        {
        }

        public void Textbox(Textbox textbox, string text, object rawValue, Row row, bool isHidden, bool isDuplicate)
        {
        }

        public void DataRegionNoRows(DataRegion dataRegion, string noRowsMsg)
        {
        }

        public bool ListStart(List list, Row row)
        {
            return true;
        }

        public void ListEnd(List list, Row row)
        {
        }

        public void ListEntryBegin(List list, Row row)
        {
        }

        public void ListEntryEnd(List list, Row row)
        {
        }

        public bool TableStart(Table table, Row row)
        {
            return true;
        }
        public void TableEnd(Table table, Row row)
        {
        }
        public void TableBodyStart(Table table, Row row)
        {
        }
        public void TableBodyEnd(Table table, Row row)
        {
        }
        public void TableFooterStart(Footer footer, Row row)
        {
        }
        public void TableFooterEnd(Footer footer, Row row)
        {
        }
        public void TableHeaderStart(Header header, Row row)
        {
        }
        public void TableHeaderEnd(Header header, Row row)
        {
        }
        public bool TableRowStart(TableRow tableRow, Row row)
        {
            return true;
        }
        public void TableRowEnd(TableRow tableRow, Row row)
        {
        }
        public void TableCellStart(TableCell tableCell, Row row)
        {
        }
        public void TableCellEnd(TableCell tableCell, Row row)
        {
        }
        public bool MatrixStart(Matrix matrix, MatrixCellEntry[,] matrixCellEntries, Row row, int headerRows, int maxRows, int maxColumns)
        {
            return true;
        }
        public void MatrixColumns(Matrix matrix, MatrixColumns mc)
        {
        }
        public void MatrixCellStart(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row, float height, float width, int columnSpan, int rowSpan)
        {
        }
        public void MatrixCellEnd(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row)
        {
        }
        public void MatrixRowStart(Matrix matrix, int rowIndex, Row row)
        {
        }
        public void MatrixRowEnd(Matrix matrix, int rowIndex, Row row)
        {
        }
        public void MatrixEnd(Matrix matrix, Row row)
        {
        }
        public void Chart(Chart chart, Row row, ChartBase chartBase)
        {
        }
        public void Image(Image image, Row row, string mimeType, Stream ioStream)
        {
        }
        public void Line(Line line, Row row)
        {
        }
        public bool RectangleStart(Rectangle rectangle, Row row)
        {
            return true;
        }
        public void RectangleEnd(Rectangle rectangle, Row row)
        {
        }
        public void Subreport(Subreport subreport, Row row)
        {
        }

        public bool GroupingStart(Grouping grouping)
        {
            return true;
        }

        public void GroupingInstanceStart(Grouping grouping)
        {
        }

        public void GroupingInstanceEnd(Grouping grouping)
        {
        }

        public void GroupingEnd(Grouping grouping)
        {
        }

        public void CustomReportItem(CustomReportItem cri, Row row, Bitmap bitmap)
        {
        }

        /// <summary>
        /// IDispose - Do not use finalizers in conjunction with IDisposable 
        /// </summary>
        public void Dispose()
        {
            // Dispose of resources held by this instance.
            Dispose(true);

            // Suppress finalization of this instance.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
