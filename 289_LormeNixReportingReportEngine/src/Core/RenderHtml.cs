#region -- using --

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Internal;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.Utilities.MathHelper;
using Colors = System.Windows.Media.Colors;
using Matrix = LormeNix.Reporting.ReportEngine.Core.Matrix;
using Rectangle = LormeNix.Reporting.ReportEngine.Core.Rectangle;
using Table = LormeNix.Reporting.ReportEngine.Core.Table;

#endregion -- using --

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Only Start, RunPages, End, Report, IsPagingNeeded and Dispose do any work here; every
    /// per-element callback throws NotSupportedException, so all output comes from the positioned
    /// page items passed to RunPages. The style and image caches live for the renderer's lifetime
    /// and are shared by every page and every nested HtmlItem, which reaches them through its
    /// RenderParent.
    /// </summary>
    internal class RenderHtml : IPresent, IDisposable
    {
        #region -- constants --

        /// <summary>
        /// MIME types recognised in two places: GetFileExt maps them to file extensions, and
        /// GetMimeType maps ImageFormat values to them. Any other type logs an error and yields an
        /// empty string.
        /// </summary>
        private const string BmpMimeType = "image/bmp";
        private const string GifMimeType = "image/gif";
        private const string JpgMimeType = "image/jpeg";
        private const string PngMimeType = "image/png";
        private const string WpfMimeType = "image/wmf";
        /// <summary>
        /// Tolerance in points used by most position comparisons, so edges closer than 0.1 are
        /// treated as touching. For example, an item whose top is 100.05 is treated as starting at
        /// a band bottom of 100, so it begins a new band instead of joining the current one.
        /// </summary>
        private const double ToleranceValue = 0.1;

        #endregion -- constants --

        #region -- member variables --

        /// <summary>
        /// Supplies the log that receives every unsupported-feature and failure message, both here
        /// and in the nested HtmlItem classes.
        /// </summary>
        private Report _report;
        /// <summary>
        /// Supplies the text writer that receives the finished document and the page item
        /// rasterizer used by HtmlChart.
        /// </summary>
        private IStreamGen _streamGenerator;
        /// <summary>
        /// Maps an exact CSS declaration string to its generated class name (css0, css1, and so
        /// on). GetCSSClass fills it, and RunPages turns it into class rules when CSS is not
        /// inline.
        /// </summary>
        private Dictionary<string, string> _styleCache;
        /// <summary>
        /// Maps image bytes plus MIME type to a generated id and the src value used in img tags, so
        /// identical images share one entry and one written file.
        /// </summary>
        private Dictionary<ImageCacheKey, Tuple<Guid, string>> _imageCache;
        /// <summary>
        /// Folder where non-embedded image files are written; GetFileName combines it with each
        /// image id.
        /// </summary>
        private string _tempFolder;
        /// <summary>
        /// Random GUID set in Start. It prefixes the src of every non-embedded image and is also
        /// written as a comment line that precedes the list of image files in RunPages.
        /// </summary>
        private string _srcPrefixPlaceholder;
        /// <summary>
        /// EmailBody selects inline CSS; EmailAttach embeds images as data URIs and suppresses
        /// writing image files.
        /// </summary>
        private TargetType _targetType;
        /// <summary>
        /// Read by HtmlItem.ToHTML to decide whether padding and border widths are subtracted from
        /// the cell width and height.
        /// </summary>
        private bool _adjustWidthForPadding;
        private bool _adjustWidthForBorder;
        private bool _adjustHeightForPadding;
        private bool _adjustHeightForBorder;
        private bool _processPageTextHtmlItems;
        /// <summary>
        /// Set in Start: true only for the EmailBody target, in which case styles go into style
        /// attributes instead of a shared style block.
        /// </summary>
        private bool _renderCssInline;
        /// <summary>
        /// Page currently being laid out; HtmlChart reads it to recover the page's own item order,
        /// which differs from the sorted copy ProcessPage uses.
        /// </summary>
        private Page _currentPage;
        /// <summary>
        /// Opening tag strings and spacer formats built in Start; they stay null until Start runs.
        /// The {0} slot in both padding formats takes a point value produced by
        /// StyleInfo.GetFloatCSS.
        /// </summary>
        private string _table;
        private string _tbody;
        private string _tr;
        private string _td;
        private string _paddingRowFormat;
        private string _paddingColumnFormat;

        #endregion -- member variables --

        #region -- constructor --
        
        public RenderHtml(Report report, IStreamGen streamGenerator)
        {
            _report = report;
            _streamGenerator = streamGenerator;
            _styleCache = new Dictionary<string, string>();
            _imageCache = new Dictionary<ImageCacheKey, Tuple<Guid, string>>();
        }
        
        #endregion -- constructor --

        #region -- properties --

        public Page CurrentPage
        {
            get { return _currentPage; }
        }

        public bool RenderCSSInline
        {
            get { return _renderCssInline; }
        }

        /// <summary>
        /// Must be assigned before Start, because Start derives the inline flag from it.
        /// </summary>
        public TargetType TargetType
        {
            get { return _targetType; }
            set { _targetType = value; }
        }

        public string TempFolder
        {
            get { return _tempFolder; }
            set { _tempFolder = value; }
        }

        public bool AdjustWidthForPadding
        {
            get { return _adjustWidthForPadding; }
            set { _adjustWidthForPadding = value; }
        }

        public bool AdjustWidthForBorder
        {
            get { return _adjustWidthForBorder; }
            set { _adjustWidthForBorder = value; }
        }

        public bool AdjustHeightForPadding
        {
            get { return _adjustHeightForPadding; }
            set { _adjustHeightForPadding = value; }
        }

        public bool AdjustHeightForBorder
        {
            get { return _adjustHeightForBorder; }
            set { _adjustHeightForBorder = value; }
        }

        public bool ProcessPageTextHtmlItems
        {
            get { return _processPageTextHtmlItems; }
            set { _processPageTextHtmlItems = value; }
        }

        private string Table
        {
            get { return _table; }
        }

        private string Tbody
        {
            get { return _tbody; }
        }

        private string Tr
        {
            get { return _tr; }
        }

        private string Td
        {
            get { return _td; }
        }

        private string PaddingRowFormat
        {
            get { return _paddingRowFormat; }
        }

        private string PaddingColumnFormat
        {
            get { return _paddingColumnFormat; }
        }

        #endregion -- properties --

        #region -- interface methods --

        /// <summary>
        /// Fixes the inline mode, the image src placeholder and the tag strings for the whole
        /// render. In inline mode each tag repeats reset styles (zero margin and padding, left and
        /// top alignment); in non-inline mode the style block supplies them once through a
        /// universal selector.
        /// </summary>
        public void Start()
        {
            _renderCssInline = _targetType == TargetType.EmailBody;
            _srcPrefixPlaceholder = Guid.NewGuid().ToString("D");
            if (_renderCssInline)
            {
                _table = "<table style=\"margin:0px;padding:0px;text-align:left;vertical-align:top;border-collapse:collapse;\">";
                _tbody = "<tbody style=\"margin:0px;padding:0px;text-align:left;vertical-align:top;\">";
                _tr = "<tr style=\"margin:0px;padding:0px;text-align:left;vertical-align:top;\">";
                _td = "<td style=\"margin:0px;padding:0px;text-align:left;vertical-align:top;\">";
                // The padding row format embeds _td, so _td has to be assigned before this line.
                _paddingRowFormat = "<tr style=\"height:{0}pt;margin:0px;padding:0px;text-align:left;vertical-align:top;\">" + _td + "</td></tr>";
                _paddingColumnFormat = "<td style=\"width:{0}pt;margin:0px;padding:0px;text-align:left;vertical-align:top;\"></td>";
            }
            else
            {
                _table = "<table>";
                _tbody = "<tbody>";
                _tr = "<tr>";
                _td = "<td>";
                _paddingRowFormat = "<tr style=\"height:{0}pt;\"><td></td></tr>";
                _paddingColumnFormat = "<td style=\"width:{0}pt;\"></td>";
            }
        }

        public Report Report()
        {
            return _report;
        }

        /// <summary>
        /// Builds the whole document in memory and writes it with a single call to the stream
        /// generator's text writer. Each page becomes one row of an outer centred table whose cell
        /// holds an inner table, and ProcessPage writes that page's bands into the inner table.
        /// </summary>
        public void RunPages(Pages pages)
        {
            var htmlBuilder = new StringBuilder();
            var styleBuilder = new StringBuilder();
            var contentBuilder = new StringBuilder();
            // The style block's content starts as this random GUID and is replaced once all pages
            // are rendered, because class names are known only after every item has called
            // GetCSSClass.
            var styleIdentifier = Guid.NewGuid().ToString("D");
            if (_renderCssInline)
            {
                // Inline mode emits no head, style block or body tags, only the centred wrapper
                // table.
                contentBuilder.Append("<div dir=\"ltr\"><table style=\"" +
                                      "border-collapse:collapse;" +
                                      "padding:0px;" +
                                      "margin-left:auto;" +
                                      "margin-right:auto;" +
                                      "text-align:left;" +
                                      "vertical-align:top\">" +
                                      Tbody);
            }
            else
            {
                contentBuilder.Append("<head><style>" + styleIdentifier + "</style></head><body><div dir=\"ltr\"><table style=\"" +
                                      "margin-left:auto;" +
                                      "margin-right:auto\">" +
                                      Tbody);
                // These base rules stand in for the reset styles that inline mode repeats on every
                // tag, and they add word breaking to every cell.
                styleBuilder.Append("*{" +
                                    "margin:0px;" +
                                    "padding:0px;" +
                                    "text-align:left;" +
                                    "vertical-align:top;}" +
                                    "table{" +
                                    "border-collapse:collapse;}" +
                                    "td{" +
                                    "word-wrap:break-word;" +
                                    "word-break:break-all;" +
                                    "word-break:break-word;}");
            }
            foreach (Page page in pages)
            {
                PageRectangle background;
                PageText watermark;
                // When the page has a background rectangle, its colour and border settings style
                // the page's cell. Gradients and background images are logged as unsupported and
                // are not rendered, because only the properties listed below are copied.
                if (page.ReportPage.TryBuildPageBackground(_report, out background, out watermark) && background != null)
                {
                    contentBuilder.Append(Tr);
                    if (background.SI.BackgroundGradientType != BackgroundGradientTypeEnum.None)
                    {
                        _report.Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedBackgroundGradient"));
                    }
                    if (background.SI.BackgroundImage != null)
                    {
                        _report.Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedBackgroundImage"));
                    }
                    // Copies only the background colour and the four border colours, styles and
                    // widths, so GetCSS yields a style for the page frame alone.
                    var style = new StyleInfo
                    {
                        BackgroundColor = background.SI.BackgroundColor,
                        BColorTop = background.SI.BColorTop,
                        BColorLeft = background.SI.BColorLeft,
                        BColorRight = background.SI.BColorRight,
                        BColorBottom = background.SI.BColorBottom,
                        BStyleTop = background.SI.BStyleTop,
                        BStyleLeft = background.SI.BStyleLeft,
                        BStyleRight = background.SI.BStyleRight,
                        BStyleBottom = background.SI.BStyleBottom,
                        BWidthTop = background.SI.BWidthTop,
                        BWidthLeft = background.SI.BWidthLeft,
                        BWidthRight = background.SI.BWidthRight,
                        BWidthBottom = background.SI.BWidthBottom,
                    }.GetCSS();
                    if (_renderCssInline)
                    {
                        contentBuilder.AppendFormat("<td style=\"" +
                                                    "margin:0px;" +
                                                    "padding:0px;" +
                                                    "text-align:left;" +
                                                    "vertical-align:top;" +
                                                    "{0}" + 
                                                    "\">", style);
                    }
                    else
                    {
                        // Non-inline mode routes the page style through GetCSSClass, so pages with
                        // identical frames share one class.
                        contentBuilder.AppendFormat("<td class=\"{0}\">", GetCSSClass(style));
                    }
                    contentBuilder.Append(Table + Tbody);
                }
                else
                {
                    // A page without a background still gets a row, a cell and an inner table, so
                    // the closing tags after ProcessPage match in both branches.
                    contentBuilder.Append(Tr + Td + Table + Tbody);
                }
                if (watermark != null)
                {
                    _report.Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedWatermark"));
                }
                ProcessPage(contentBuilder, page);
                // Closes the inner table, cell and row opened for this page in either branch
                // above.
                contentBuilder.Append("</tbody></table></td></tr>");
            }
            contentBuilder.Append("</tbody></table></div>");
            if (_renderCssInline)
            {
                htmlBuilder.Append(contentBuilder.ToString());
            }
            else
            {
                contentBuilder.Append("</body>");
                // Class rules are emitted in cache order. For example, a style "color:red;" cached
                // first becomes the rule ".css0{color:red;}".
                foreach (var kvp in _styleCache)
                {
                    styleBuilder.AppendFormat(".{0}{{{1}}}", kvp.Value, kvp.Key);
                }
                htmlBuilder.Append(contentBuilder.ToString().Replace(styleIdentifier, styleBuilder.ToString()));
            }
            // Image data is written to the temp folder and each image is referenced
            // by a comment in the output HTML holding its file name, id and MIME type.
            if (_imageCache.Count > 0 &&
                _targetType != TargetType.EmailAttach)
            {
                // Reached only for targets other than EmailAttach, whose src values already hold
                // data URIs. The placeholder comment comes first, followed by one comment per
                // cached image giving the file name, the id and the MIME type.
                htmlBuilder.AppendLine();
                htmlBuilder.AppendFormat("<!--{0}-->", _srcPrefixPlaceholder);
                foreach (var kvp in _imageCache)
                {
                    // The file name is the image id plus an extension chosen from the MIME type,
                    // placed in TempFolder; for example, "image/png" gives the id followed by
                    // ".png".
                    var fileName = GetFileName(kvp);
                    // WriteImageData logs any write failure and returns, so the reference comment
                    // for that image is still emitted.
                    WriteImageData(kvp.Key.ImageData, fileName);
                    htmlBuilder.AppendLine();
                    htmlBuilder.AppendFormat("<!--{0}|{1}|{2}-->", fileName, kvp.Value.Item1.ToString("D"), kvp.Key.MimeType);
                }
            }
            // Nothing reaches the writer until the whole document has been assembled.
            TextWriter tw = _streamGenerator.GetTextWriter();
            string text = htmlBuilder.ToString();
            tw.Write(text);
        }

        public bool IsPagingNeeded()
        {
            return true;
        }

        public void End()
        {
            // nothing to do here
        }

        /// <summary>
        /// Every per-element callback from here through Textbox throws NotSupportedException; this
        /// renderer produces output only through RunPages.
        /// </summary>
        public void Subreport(Subreport subreport, Row row)
        {
            throw new NotSupportedException();
        }

        public void PageHeaderStart(PageHeader pageHeader)
        {
            throw new NotSupportedException();
        }

        public void PageHeaderEnd(PageHeader pageHeader)
        {
            throw new NotSupportedException();
        }

        public void BodyStart(Body body)
        {
            throw new NotSupportedException();
        }

        public void BodyEnd(Body body)
        {
            throw new NotSupportedException();
        }

        public void PageFooterStart(PageFooter pageFooter)
        {
            throw new NotSupportedException();
        }

        public void PageFooterEnd(PageFooter pageFooter)
        {
            throw new NotSupportedException();
        }

        public void Chart(Chart chart, Row row, ChartBase chartBase)
        {
            throw new NotSupportedException();
        }

        public void CustomReportItem(CustomReportItem cri, Row row, Bitmap bitmap)
        {
            throw new NotSupportedException();
        }

        public void DataRegionNoRows(DataRegion dataRegion, string noRowsMessage)
        {
            throw new NotSupportedException();
        }

        public bool GroupingStart(Grouping grouping)
        {
            throw new NotSupportedException();
        }

        public void GroupingInstanceStart(Grouping grouping)
        {
            throw new NotSupportedException();
        }

        public void GroupingInstanceEnd(Grouping grouping)
        {
            throw new NotSupportedException();
        }

        public void GroupingEnd(Grouping grouping)
        {
            throw new NotSupportedException();
        }

        public void Image(Image image, Row row, string mimeType, Stream ioStream)
        {
            throw new NotSupportedException();
        }

        public void Line(Line line, Row row)
        {
            throw new NotSupportedException();
        }

        public bool ListStart(List list, Row row)
        {
            throw new NotSupportedException();
        }

        public void ListEntryBegin(List list, Row row)
        {
            throw new NotSupportedException();
        }

        public void ListEntryEnd(List list, Row row)
        {
            throw new NotSupportedException();
        }

        public void ListEnd(List list, Row row)
        {
            throw new NotSupportedException();
        }

        public bool MatrixStart(Matrix matrix, MatrixCellEntry[,] matrixCellEntries, Row row,
            int headerRows, int maxRows, int maxColumns)
        {
            throw new NotSupportedException();
        }

        public void MatrixRowStart(Matrix matrix, int rowIndex, Row row)
        {
            throw new NotSupportedException();
        }

        public void MatrixCellStart(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row,
            float height, float width, int columnSpan, int rowSpan)
        {
            throw new NotSupportedException();
        }

        public void MatrixCellEnd(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row)
        {
            throw new NotSupportedException();
        }

        public void MatrixRowEnd(Matrix matrix, int rowIndex, Row row)
        {
            throw new NotSupportedException();
        }

        public void MatrixEnd(Matrix matrix, Row row)
        {
            throw new NotSupportedException();
        }

        public void MatrixColumns(Matrix matrix, MatrixColumns matrixColumns)
        {
            throw new NotSupportedException();
        }

        public bool RectangleStart(Rectangle rectangle, Row row)
        {
            throw new NotSupportedException();
        }

        public void RectangleEnd(Rectangle rectangle, Row row)
        {
            throw new NotSupportedException();
        }

        public bool TableStart(Table table, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableHeaderStart(Header header, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableHeaderEnd(Header header, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableBodyStart(Table table, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableBodyEnd(Table table, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableFooterStart(Footer footer, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableFooterEnd(Footer footer, Row row)
        {
            throw new NotSupportedException();
        }

        public bool TableRowStart(TableRow tableRow, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableCellStart(TableCell tableCell, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableCellEnd(TableCell tableCell, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableRowEnd(TableRow tableRow, Row row)
        {
            throw new NotSupportedException();
        }

        public void TableEnd(Table table, Row row)
        {
            throw new NotSupportedException();
        }

        public void Textbox(Textbox textbox, string text, object rawValue, Row row, bool isHidden,
            bool isDuplicate)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only clears the style and image caches; image files already written to the temp folder
        /// are left in place.
        /// </summary>
        public void Dispose()
        {
            _imageCache.Clear();
            _styleCache.Clear();
        }

        #endregion -- interface methods --

        #region -- private --

        /// <summary>
        /// Two horizontal spans overlap unless one starts at or after the other's end, within
        /// tolerance. For example, [0,10] and [9.95,20] do not overlap, because 9.95 is within 0.1
        /// of 10.
        /// </summary>
        private static bool ItemsHorizontallyOverlap(HtmlItem firstItem, HtmlItem secondItem)
        {
            return !(Tolerance.IsGreaterThanOrNearEqual(
                firstItem.Left,
                secondItem.Right,
                ToleranceValue) ||
                    Tolerance.IsGreaterThanOrNearEqual(secondItem.Left, firstItem.Right, ToleranceValue));
        }

        /// <summary>
        /// Same test as the horizontal one, applied to top and bottom.
        /// </summary>
        private static bool ItemsVerticallyOverlap(HtmlItem firstItem, HtmlItem secondItem)
        {
            return !(Tolerance.IsGreaterThanOrNearEqual(firstItem.Top, secondItem.Bottom, ToleranceValue) ||
                    Tolerance.IsGreaterThanOrNearEqual(secondItem.Top, firstItem.Bottom, ToleranceValue));
        }

        /// <summary>
        /// A zero-height item has an empty vertical span, so the general test would never report
        /// overlap for it. When such an item shares its top with the other item, the horizontal
        /// test alone decides; zero-width items are handled in the same way with the vertical test.
        /// </summary>
        private static bool ItemsOverlap(HtmlItem firstItem, HtmlItem secondItem)
        {
            if (Tolerance.IsNearEqual(firstItem.Top, firstItem.Bottom, ToleranceValue) &&
                Tolerance.IsNearEqual(firstItem.Top, secondItem.Top, ToleranceValue))
            {
                // first item has no height and has same top as second item.
                // they overlap when horizontal projections also overlap.
                return ItemsHorizontallyOverlap(firstItem, secondItem);
            }
            if (Tolerance.IsNearEqual(firstItem.Left, firstItem.Right, ToleranceValue) &&
                Tolerance.IsNearEqual(firstItem.Left, secondItem.Left, ToleranceValue))
            {
                // first item has no width and has same left as second item.
                // they overlap when vertical projections also overlap.
                return ItemsVerticallyOverlap(firstItem, secondItem);
            }
            
            // They overlap when horizontal projections and vertical projections overlap.
            return ItemsHorizontallyOverlap(firstItem, secondItem) && ItemsVerticallyOverlap(firstItem, secondItem);
        }

        /// <summary>
        /// Lays out one page as a sequence of bands. Starting from the topmost unprocessed item, it
        /// keeps adding items whose top lies above the band's growing bottom, so vertically
        /// overlapping items share a band. Each band becomes a row, preceded by a spacer row when
        /// there is a gap above it. Example: items spanning 0-20 and 10-40 form one band ending at
        /// 40; an item starting at 50 then begins a new band after a 10pt spacer row.
        /// </summary>
        private void ProcessPage(StringBuilder htmlBuilder, Page page)
        {
            _currentPage = page;
            var previousBottom = 0f;
            // Works on a copy because ProcessItem and the Extract methods remove panel children
            // and chart items from this list while it is being walked.
            var pageItems = new List<PageItem>();
            for (var index = 0; index < page.Count; index++)
            {
                pageItems.Add(page[index]);
            }
            // The sort puts panels ahead of their children, which ExtractPanelItems and
            // ExtractShrinkingPanelItems need because they only search after the panel's index.
            pageItems.Sort(PageItemComparer);
            var itemCollection = new HtmlItemCollection();

            var i = 0;
            while (i < pageItems.Count)
            {
                itemCollection.Clear();

                HtmlItem item;
                // Skips items that produce no HtmlItem, such as invisible items and sloped lines.
                // If the page runs out here, the method returns without writing a band.
                do
                {
                    if (i >= pageItems.Count)
                        return;

                    item = ProcessItem(pageItems, ref i);
                } while (item == null);

                itemCollection.Add(item);

                // The condition reads itemCollection.Bottom after each Add, and Add clears the
                // cached extents, so a tall item extends the band for the items that follow it.
                while (i < pageItems.Count &&
                       !Tolerance.IsGreaterThanOrNearEqual(pageItems[i].Top, itemCollection.Bottom, ToleranceValue))
                {
                    // ProcessItem moves i itself (or shrinks the list when it takes chart items),
                    // so this loop never increments i directly.
                    item = ProcessItem(pageItems, ref i);
                    if (item != null)
                    {
                        itemCollection.Add(item);
                    }
                }

                if (!Tolerance.IsNearEqual(itemCollection.Top, previousBottom, ToleranceValue))
                {
                    // The first band measures its gap from 0, so content starting lower on the
                    // page gets a leading spacer row.
                    htmlBuilder.AppendFormat(PaddingRowFormat, StyleInfo.GetFloatCSS(itemCollection.Top - previousBottom));
                }
                htmlBuilder.Append(Tr + Td);
                LayoutItemsHorizontal(htmlBuilder, itemCollection, 0);
                htmlBuilder.Append("</td></tr>");
                // The next band's spacer is measured from this band's lowest bottom.
                previousBottom = itemCollection.Bottom;
            }
        }

        /// <summary>
        /// Orders items by top, then left, then containment, then ZIndex, with tolerance at each
        /// step. When a panel and an item share a top-left corner, the panel comes first if it
        /// contains the item; otherwise the lower ZIndex comes first.
        /// </summary>
        private static int PageItemComparer(PageItem firstItem, PageItem secondItem)
        {
            if (Tolerance.IsNearEqual(firstItem.Top, secondItem.Top, ToleranceValue))
            {
                if (Tolerance.IsNearEqual(firstItem.Left, secondItem.Left, ToleranceValue))
                {
                    if (firstItem is PageRectangle &&
                        PanelContainsItem((PageRectangle)firstItem, secondItem))
                    {
                        return -1;
                    }
                    if (secondItem is PageRectangle &&
                        PanelContainsItem((PageRectangle)secondItem, firstItem))
                    {
                        return 1;
                    }
                    return firstItem.ZIndex - secondItem.ZIndex;
                }
                return firstItem.Left < secondItem.Left ? -1 : 1;
            }
            return firstItem.Top < secondItem.Top ? -1 : 1;
        }

        /// <summary>
        /// An unknown MIME type logs an error and gets no extension, so its file is written under
        /// the bare id.
        /// </summary>
        private string GetFileExt(string MimeType)
        {
            string fileExt;
            switch (MimeType)
            {
                case BmpMimeType:
                    fileExt = ".bmp";
                    break;
                case GifMimeType:
                    fileExt = ".gif";
                    break;
                case JpgMimeType:
                    fileExt = ".jpg";
                    break;
                case PngMimeType:
                    fileExt = ".png";
                    break;
                case WpfMimeType:
                    fileExt = ".wmf";
                    break;
                default:
                    var error = string.Format(EngineResourceHelper.GetResourceString("RenderHtml_Error_InvalidMIMETypeFormat"), MimeType);
                    _report.Log.LogError(4, error);
                    fileExt = string.Empty;
                    break;
            }
            return fileExt;
        }

        private string GetFileName(KeyValuePair<ImageCacheKey, Tuple<Guid, string>> kvp)
        {
            var fileName = kvp.Value.Item1.ToString("D") + GetFileExt(kvp.Key.MimeType);
            fileName = Path.Combine(_tempFolder, fileName);
            return fileName;
        }

        /// <summary>
        /// Any exception from opening or writing is caught and logged with the file name, so one
        /// failed image does not stop the document from being written.
        /// </summary>
        private void WriteImageData(byte[] imageData, string fileName)
        {
            try
            {
                using (Stream stream = File.Open(fileName, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    using (var writer = new BinaryWriter(stream))
                    {
                        writer.Write(imageData);
                    }
                }
            }
            catch
            {
                var message = string.Format(EngineResourceHelper.GetResourceString("RenderHtml_Error_UnableToWriteImageDataFormat"), fileName);
                _report.Log.LogError(4, message);
            }
        }

        /// <summary>
        /// Places items left to right in one table row. Items are sorted by left and grouped into
        /// columns while the next item starts before the group's right edge. Each column is
        /// preceded by a spacer cell for the gap from previousRight, and its items are stacked by
        /// LayoutItemsVertical. Example: items at 0-30 and 50-80 with previousRight 0 give a cell,
        /// a 20pt spacer and a second cell.
        /// </summary>
        private void LayoutItemsHorizontal(StringBuilder htmlBuilder, HtmlItemCollection itemCollection, float previousRight)
        {
            htmlBuilder.Append(Table + Tbody + Tr);
            // A single item needs no grouping: it gets its gap spacer and its own cell directly,
            // which is where the recursion between the two layout methods stops.
            if (itemCollection.Count == 1)
            {
                if (!Tolerance.IsLessThanOrNearEqual(itemCollection.Left, previousRight, ToleranceValue))
                {
                    htmlBuilder.AppendFormat(PaddingColumnFormat, StyleInfo.GetFloatCSS(Math.Max(itemCollection.Left - previousRight, 0)));
                }
                htmlBuilder.Append(itemCollection[0].ToHTML());
            }
            else
            {
                // Sorts the caller's collection in place.
                itemCollection.SortHorizontal();
                // Loop over each same-row group
                var sameRowGroup = new HtmlItemCollection();
                for (var itemCollectionIndex = 0; itemCollectionIndex < itemCollection.Count; itemCollectionIndex++)
                {
                    sameRowGroup.Clear();
                    sameRowGroup.Add(itemCollection[itemCollectionIndex]);

                    // Loop over each same-row item
                    while (itemCollectionIndex + 1 < itemCollection.Count &&
                           !Tolerance.IsGreaterThanOrNearEqual(itemCollection[itemCollectionIndex + 1].Left, sameRowGroup.Right, ToleranceValue))
                    {
                        sameRowGroup.Add(itemCollection[++itemCollectionIndex]);
                    }
                    
                    // empty column cell to create gap if needed
                    if (!Tolerance.IsLessThanOrNearEqual(sameRowGroup.Left, previousRight, ToleranceValue))
                    {
                        htmlBuilder.AppendFormat(PaddingColumnFormat, StyleInfo.GetFloatCSS(Math.Max(sameRowGroup.Left - previousRight, 0)));
                    }
                    // The next spacer is measured from the rightmost edge in this column, not from
                    // its last item.
                    previousRight = sameRowGroup.Right;

                    // column with same-row items stacked vertically inside
                    htmlBuilder.Append(Td);
                    // Passing the band's top rather than the group's gives a column whose items
                    // start lower a leading spacer row.
                    LayoutItemsVertical(htmlBuilder, sameRowGroup, itemCollection.Top);
                    htmlBuilder.Append("</td>");
                }
            }
            htmlBuilder.Append("</tr></tbody></table>");
        }

        /// <summary>
        /// Stacks items top to bottom in one table column. Items are sorted by top and grouped
        /// while the next item starts above the group's running bottom. Each group gets a spacer
        /// row for the gap from previousBottom, and its items are laid out left to right by
        /// LayoutItemsHorizontal starting from this collection's left.
        /// </summary>
        private void LayoutItemsVertical(StringBuilder htmlBuilder, HtmlItemCollection itemCollection, float previousBottom)
        {
            htmlBuilder.Append(Table + Tbody);
            if (itemCollection.Count == 1)
            {
                if (!Tolerance.IsLessThanOrNearEqual(itemCollection.Top, previousBottom, ToleranceValue))
                {
                    htmlBuilder.AppendFormat(PaddingRowFormat, StyleInfo.GetFloatCSS(Math.Max(itemCollection.Top - previousBottom, 0)));
                }
                htmlBuilder.AppendFormat(Tr + "{0}</tr>", itemCollection[0].ToHTML());
            }
            else
            {
                itemCollection.SortVertical();
                // Loop over each same-row group
                var sameRowGroup = new HtmlItemCollection();
                for (var itemCollectionIndex = 0; itemCollectionIndex < itemCollection.Count; itemCollectionIndex++)
                {
                    sameRowGroup.Clear();
                    sameRowGroup.Add(itemCollection[itemCollectionIndex]);
                    // previousRight holds the running bottom of the current group, starting from
                    // its first item's bottom.
                    var previousRight = sameRowGroup.Bottom;

                    // Loop over each same-row item
                    while (itemCollectionIndex + 1 < itemCollection.Count &&
                            !Tolerance.IsGreaterThanOrNearEqual(itemCollection[itemCollectionIndex + 1].Top, previousRight, ToleranceValue))
                    {
                        var nextItem = itemCollection[itemCollectionIndex + 1];
                        // When the next item overlaps an item already in the group, its top is
                        // moved to that item's bottom while its height is kept, so no two cells
                        // share the same space. Example: an item at 0-20 and an overlapping one at
                        // 10-30 leave the second at 20-40, and the group's bottom becomes 40.
                        foreach (var item in sameRowGroup)
                        {
                            if (ItemsOverlap(nextItem, item))
                            {
                                nextItem.Top = item.Bottom;
                            }
                        }
                        previousRight = Math.Max(previousRight, nextItem.Bottom);
                        sameRowGroup.Add(itemCollection[++itemCollectionIndex]);
                    }

                    // empty row cell to create gap if needed
                    if (!Tolerance.IsLessThanOrNearEqual(sameRowGroup.Top, previousBottom, ToleranceValue))
                    {
                        htmlBuilder.AppendFormat(PaddingRowFormat, StyleInfo.GetFloatCSS(Math.Max(sameRowGroup.Top - previousBottom, 0)));
                    }
                    // Later spacers are measured from the lowest bottom in this group, including
                    // items that were moved down.
                    previousBottom = previousRight;

                    // same-row items arranged horizontally inside
                    htmlBuilder.Append(Tr + Td);
                    // Passing this collection's left means each row's first column measures its
                    // gap from the column's left edge.
                    LayoutItemsHorizontal(htmlBuilder, sameRowGroup, itemCollection.Left);
                    htmlBuilder.Append("</td></tr>");
                }
            }
            htmlBuilder.Append("</tbody></table>");
        }

        /// <summary>
        /// Builds a panel's inner content: a row with an optional left spacer cell, then a cell
        /// holding a column table with an optional top spacer row, the children stacked by
        /// LayoutItemsVertical, and an optional bottom spacer row, then an optional right spacer
        /// cell. Spacers fill the gaps between the children's combined extents and the panel's
        /// edges; for example, a panel spanning 0-100 with children spanning 10-90 gets 10pt spacer
        /// cells on both sides.
        /// </summary>
        private string LayoutPanelItems(HtmlItem panel, HtmlItemCollection panelItems)
        {
            var builder = new StringBuilder();
            builder.Append(Table + Tbody + Tr);
            if (!Tolerance.IsLessThanOrNearEqual(panelItems.Left, panel.Left, ToleranceValue))
            {
                builder.AppendFormat(PaddingColumnFormat, StyleInfo.GetFloatCSS(panelItems.Left - panel.Left));
            }
            builder.Append(Td + Table + Tbody);
            if (!Tolerance.IsLessThanOrNearEqual(panelItems.Top, panel.Top, ToleranceValue))
            {
                builder.AppendFormat(PaddingRowFormat, StyleInfo.GetFloatCSS(panelItems.Top - panel.Top));
            }
            builder.Append(Tr + Td);
            // Starting from the children's own top avoids a second leading spacer, since the top
            // gap was written just above.
            LayoutItemsVertical(builder, panelItems, panelItems.Top);
            builder.Append("</td></tr>");
            if (!Tolerance.IsGreaterThanOrNearEqual(panelItems.Bottom, panel.Bottom, ToleranceValue))
            {
                builder.AppendFormat(PaddingRowFormat, StyleInfo.GetFloatCSS(panel.Bottom - panelItems.Bottom));
            }
            builder.Append("</tbody></table></td>");
            if (!Tolerance.IsGreaterThanOrNearEqual(panelItems.Right, panel.Right, ToleranceValue))
            {
                builder.AppendFormat(PaddingColumnFormat, StyleInfo.GetFloatCSS(panel.Right - panelItems.Right));
            }
            builder.Append("</tr></tbody></table>");
            return builder.ToString();
        }

        /// <summary>
        /// Turns the item at index into an HtmlItem and advances index past everything it consumed.
        /// Most items advance it by one; panel children are removed from the list rather than
        /// skipped, and chart items are removed without advancing. Returns null for invisible
        /// items, sloped lines and unhandled types, and the caller continues from the updated index
        /// either way.
        /// </summary>
        private HtmlItem ProcessItem(List<PageItem> pageItems, ref int index)
        {
            var pageItem = pageItems[index];
            // Charts are recognised by their source item rather than the page item's type, so
            // every item a chart produced, text included, is gathered here.
            if (pageItem.SourceItem is Chart)
            {
                var chart = (Chart)pageItem.SourceItem;
                var chartItems = ExtractChartItems(pageItems, index, chart);  
                // don't increment the index as the chart items were
                // removed from the list by the extract chart items function
                return new HtmlChart(chart, chartItems, this);
            }
            ++index;
            // Scaling panels whose AutoSize is explicitly false are handled before the visibility
            // check, so they render even without a border or background. Other scaling panels fall
            // through to the remaining checks.
            if (pageItem is PageScalingPanel)
            {
                var shrinkingPanel = (ScalingPanel)pageItem.SourceItem;
                if (shrinkingPanel.AutoSize != null && !shrinkingPanel.AutoSize.Value)
                {
                    var panelItems = ExtractShrinkingPanelItems(pageItems, index, (PageScalingPanel)pageItem);
                    return new HtmlShrinkingPanel((PageScalingPanel)pageItem, panelItems, this);
                }
            }
            // For an invisible rectangle this returns before any children are extracted, so its
            // children stay in the list and are processed as ordinary items.
            if (!PageItemIsVisible(pageItem)) return null;
            // Rectangles take their contained children out of the list and lay them out through
            // PageItemsToBoxCollection, which calls back into this method for nested panels.
            if (pageItem is PageRectangle)
            {
                var panelItems = PageItemsToBoxCollection(ExtractPanelItems(pageItems, index, (PageRectangle)pageItem));
                return new HtmlPanel((PageRectangle)pageItem, panelItems, this);
            }
            // The order of these checks decides which wrapper an item gets when it matches more
            // than one type test.
            if (pageItem is PageRichText)
            {
                return new HtmlRichText((PageRichText)pageItem, this);
            }
            if (pageItem is PageTextHtml)
            {
                return new HtmlTextHtml((PageTextHtml)pageItem, this);
            }
            if (pageItem is PageText)
            {
                return new HtmlText((PageText)pageItem, this);
            }
            if (pageItem is PageLine)
            {
                var line = (PageLine)pageItem;
                // Only horizontal or vertical lines map to a single CSS border edge; a sloped line
                // is logged and yields null.
                if (Tolerance.IsNearEqual(line.X, line.X2, ToleranceValue) ||
                    Tolerance.IsNearEqual(line.Y, line.Y2, ToleranceValue))
                {
                    return new HtmlLine(line, this);
                }
                _report.Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedLineAngle"));
            }
            else if (pageItem is PageImage)
            {
                return new HtmlImage((PageImage)pageItem, this);
            }
            return null;
        }

        /// <summary>
        /// Only items at or after index are considered. Matches are removed from pageItems by
        /// reference and returned in their sorted order.
        /// </summary>
        private List<PageItem> ExtractChartItems(List<PageItem> pageItems, int index, Chart chart)
        {
            var chartItems = new List<PageItem>();
            var items = pageItems.ToArray();  // need a copy to loop over safely while modifying the collection

            for (var i = index; i < items.Length; ++i)
            {
                // Chart items have the same source item
                if (items[i].SourceItem == chart)
                {
                    chartItems.Add(items[i]);
                    pageItems.Remove(items[i]);
                }
            }
            return chartItems; // returning since it is already sorted
        }

        /// <summary>
        /// Lines count as visible if their default border edge is visible. Other items count if
        /// they have a visible border, or else only if their width and height are both non-zero and
        /// they show a background, non-empty text (for text items), or are not rectangles. The
        /// border test comes first, so a zero-size item with a visible border still counts.
        /// </summary>
        private bool PageItemIsVisible(PageItem pageItem)
        {
            var pageLine = pageItem as PageLine;
            if (pageLine != null)
            {
                return StyleInfo.IsBorderEdgeVisible(pageLine.SI.BStyleDefault, pageLine.SI.BWidthDefault, pageLine.SI.BColorDefault);
            }
            if (pageItem.SI.IsCSSBorderVisible()) return true;
            if (Tolerance.IsNearZero(pageItem.H, ToleranceValue) ||
                Tolerance.IsNearZero(pageItem.W, ToleranceValue)) return false;
            if (pageItem.SI.IsCSSBackgroundVisible()) return true;
            var pageText = pageItem as PageText;
            if (pageText != null) return !string.IsNullOrEmpty(pageText.Text);
            return !(pageItem is PageRectangle);
        }

        /// <summary>
        /// Collects items that lie within the panel's left, right and bottom edges, starting after
        /// the panel. The top edge is not tested because items later in the sorted order start no
        /// higher than the panel. The scan stops at the first item that starts at or below the
        /// panel's bottom, and items only partly inside stay in the page list.
        /// </summary>
        private List<PageItem> ExtractPanelItems(List<PageItem> pageItems, int index, PageRectangle panel)
        {
            var panelItems = new List<PageItem>();
            var items = pageItems.ToArray();  // need a copy to loop over safely while modifying the collection
            for (var i = index; i < items.Length; ++i)
            {
                var item = items[i];
                if (Tolerance.IsGreaterThanOrNearEqual(item.Top, panel.Bottom, ToleranceValue)) break;
                if (Tolerance.IsGreaterThanOrNearEqual(item.Left, panel.Left, ToleranceValue) &&
                    Tolerance.IsLessThanOrNearEqual(item.Right, panel.Right, ToleranceValue) &&
                    Tolerance.IsLessThanOrNearEqual(item.Bottom, panel.Bottom, ToleranceValue))
                {
                    panelItems.Add(item);
                    pageItems.Remove(item);
                }
            }
            return panelItems; // returning since it is already sorted
        }

        /// <summary>
        /// Membership is decided by the Container reference rather than geometry, and every later
        /// item is examined because there is no early exit.
        /// </summary>
        private List<PageItem> ExtractShrinkingPanelItems(List<PageItem> pageItems, int index, PageScalingPanel scalingPanel)
        {
            var panelItems = new List<PageItem>();
            var items = pageItems.ToArray();  // need a copy to loop over safely while modifying the collection
            for (var i = index; i < items.Length; ++i)
            {
                var item = items[i];
                if (item.Container == scalingPanel)
                {
                    panelItems.Add(item);
                    pageItems.Remove(item);
                }
            }
            return panelItems; // returning since it is already sorted
        }

        /// <summary>
        /// Converts a child list with the same ProcessItem logic used for whole pages, so panels
        /// and charts nested in it are extracted from this child list. Null results are dropped.
        /// </summary>
        private HtmlItemCollection PageItemsToBoxCollection(List<PageItem> pageItems)
        {
            var itemCollection = new HtmlItemCollection();
            var i = 0;
            while (i < pageItems.Count)
            {
                var pageItem = ProcessItem(pageItems, ref i);
                if (pageItem != null)
                {
                    itemCollection.Add(pageItem);
                }
            }
            return itemCollection;
        }

        /// <summary>
        /// Used only by the sort. Scaling panels whose AutoSize is explicitly false test membership
        /// by Container; all other panels test whether the item's box lies within theirs, with
        /// tolerance.
        /// </summary>
        private static bool PanelContainsItem(PageRectangle panel, PageItem item)
        {
            var scalingPanel = panel.SourceItem as ScalingPanel;
            if (scalingPanel?.AutoSize != null && !scalingPanel.AutoSize.Value)
            {
                // Panel is not a standard panel - use container
                return item.Container == panel;
            }
            return Tolerance.IsGreaterThanOrNearEqual(item.Top, panel.Top, ToleranceValue) &&
                    Tolerance.IsGreaterThanOrNearEqual(item.Left, panel.Left, ToleranceValue) &&
                    Tolerance.IsLessThanOrNearEqual(item.Right, panel.Right, ToleranceValue) &&
                    Tolerance.IsLessThanOrNearEqual(item.Bottom, panel.Bottom, ToleranceValue);
        }

        /// <summary>
        /// Names each class after the cache count at insertion time: the first distinct style
        /// becomes css0, the second css1, and a repeated style returns its existing name.
        /// </summary>
        private string GetCSSClass(string style)
        {
            if (!_styleCache.ContainsKey(style))
            {
                _styleCache.Add(style, string.Format("css{0}", _styleCache.Count));
            }
            return _styleCache[style];
        }

        /// <summary>
        /// Creates one id per distinct image. For EmailAttach the src is a base64 data URI holding
        /// the bytes. Otherwise it is the placeholder GUID immediately followed by the image id,
        /// and RunPages later pairs that id with a file name in the trailing comments.
        /// </summary>
        private Tuple<Guid, string> GetImageReference(ImageCacheKey key)
        {
            if (!_imageCache.ContainsKey(key))
            {
                var imageId = Guid.NewGuid();
                if (_targetType == TargetType.EmailAttach)
                {
                    var imageRef = "data:" + key.MimeType + ";base64," + Convert.ToBase64String(key.ImageData);
                    _imageCache[key] = new Tuple<Guid, string>(imageId, imageRef);
                }
                else
                {
                    _imageCache[key] = new Tuple<Guid, string>(imageId, string.Format("{0}{1}", _srcPrefixPlaceholder, imageId.ToString("D")));
                }
            }
            return _imageCache[key];
        }

        /// <summary>
        /// Format slots: {0} and {1} take the width and height in points, {2} the content, {3} the
        /// item's CSS declarations (inline form only) and {4} its class name (class form only).
        /// ToHTML supplies all five, and each form ignores the slot it lacks.
        /// </summary>
        private string GetContentContainerFormat(bool isInline)
        {
            if (isInline)
            {
                return "<td style=\"" +
                       "width:{0}pt;" +
                       "height:{1}pt;" +
                       "{3}" +
                       "margin:0px;" +
                       "word-wrap:break-word;" +
                       "word-break:break-all;" +
                       "word-break:break-word;" +
                       "\">{2}</td>";
            }
            return "<td class=\"{4}\" style=\"" +
                   "width:{0}pt;" +
                   "height:{1}pt;" +
                   "\">{2}</td>";
        }

        #endregion -- private --

        #region -- nested classes --

        /// <summary>
        /// Dictionary key with value equality over the MIME type and the full byte content, so
        /// separately loaded copies of the same image share one cache entry. The hash XORs the MIME
        /// type's hash with every byte's hash, so equal keys always hash equally.
        /// </summary>
        internal class ImageCacheKey
        {
            private byte[] _imageData;
            private string _mimeType;

            public ImageCacheKey(byte[] imageData, string mimeType)
            {
                _imageData = imageData;
                _mimeType = mimeType;
            }

            public byte[] ImageData
            {
                get { return _imageData; }
            }

            public string MimeType
            {
                get { return _mimeType; }
            }

            /// <summary>
            /// Checks the MIME type and the lengths first, then compares byte by byte and stops at
            /// the first difference.
            /// </summary>
            private bool Equals(ImageCacheKey key)
            {
                if (_mimeType.Equals(key.MimeType) && _imageData.Length == key.ImageData.Length)
                {
                    for (var i = 0; i < _imageData.Length; ++i)
                        if (_imageData[i] != key.ImageData[i])
                            return false;
                    return true;
                }
                return false;
            }

            public override bool Equals(object obj)
            {
                return obj is ImageCacheKey && Equals((ImageCacheKey)obj);
            }
            
            public override int GetHashCode()
            {
                var hash = _mimeType.GetHashCode();
                foreach (var b in _imageData)
                    hash ^= b.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// List of HtmlItems that caches the bounding box of its members and recomputes it lazily
        /// when a bound is read while the cache is empty. Only Add through this type resets the
        /// cache; Clear, Sort and later changes to a member's Top leave the cached box unchanged.
        /// </summary>
        private class HtmlItemCollection : List<HtmlItem>
        {
            #region -- private stuff --

            /// <summary>
            /// RectangleF.Empty doubles as the "not computed" marker, so a collection whose real
            /// bounds are all zero is recomputed on every read.
            /// </summary>
            private RectangleF _extents = RectangleF.Empty;

            #endregion -- private stuff --

            #region -- properties --

            public float Top
            {
                get
                {
                    if (_extents == RectangleF.Empty) CalculateExtents();
                    return _extents.Top;
                }
            }

            public float Left
            {
                get
                {
                    if (_extents == RectangleF.Empty) CalculateExtents();
                    return _extents.Left;
                }
            }

            public float Right
            {
                get
                {
                    if (_extents == RectangleF.Empty) CalculateExtents();
                    return _extents.Right;
                }
            }

            public float Bottom
            {
                get
                {
                    if (_extents == RectangleF.Empty) CalculateExtents();
                    return _extents.Bottom;
                }
            }

            #endregion -- properties --

            #region -- methods --

            public void SortVertical()
            {
                Sort(VerticalFirstComparer);
            }

            public void SortHorizontal()
            {
                Sort(HorizontalFirstComparer);
            }

            public new void Add(HtmlItem item)
            {
                _extents = RectangleF.Empty;
                base.Add(item);
            }

            /// <summary>
            /// Computes the union of the members' boxes. On an empty collection the left and top
            /// stay positive infinity and the size is negative infinity, so the bounds only mean
            /// something once an item has been added.
            /// </summary>
            private void CalculateExtents()
            {
                var top = float.PositiveInfinity;
                var left = float.PositiveInfinity;
                var right = float.NegativeInfinity;
                var bottom = float.NegativeInfinity;
                foreach (var item in this)
                {
                    top = Math.Min(top, item.Top);
                    left = Math.Min(left, item.Left);
                    right = Math.Max(right, item.Right);
                    bottom = Math.Max(bottom, item.Bottom);
                }
                _extents = new RectangleF(left, top, right - left, bottom - top);
            }

            /// <summary>
            /// Orders by left, then by top. Items within tolerance on both return 0, and List.Sort
            /// is not stable, so such items may swap places.
            /// </summary>
            private static int HorizontalFirstComparer(HtmlItem firstItem, HtmlItem secondItem)
            {
                if (!Tolerance.IsNearEqual(firstItem.Left, secondItem.Left, ToleranceValue))
                {
                    return firstItem.Left < secondItem.Left ? -1 : 1;
                }
                if (!Tolerance.IsNearEqual(firstItem.Top, secondItem.Top, ToleranceValue))
                {
                    return firstItem.Top < secondItem.Top ? -1 : 1;
                }
                return 0;
            }

            private static int VerticalFirstComparer(HtmlItem firstItem, HtmlItem secondItem)
            {
                if (!Tolerance.IsNearEqual(firstItem.Top, secondItem.Top, ToleranceValue))
                {
                    return firstItem.Top < secondItem.Top ? -1 : 1;
                }
                if (!Tolerance.IsNearEqual(firstItem.Left, secondItem.Left, ToleranceValue))
                {
                    return firstItem.Left < secondItem.Left ? -1 : 1;
                }
                return 0;
            }

            #endregion -- methods --
        }

        /// <summary>
        /// Base for every rendered element. The constructor captures the source item's CSS and box;
        /// subclasses fill _content and may replace _style or _extents; ToHTML then wraps the
        /// content in a sized table cell. Construction also affects the renderer: it logs
        /// unsupported features and registers background images in the image cache.
        /// </summary>
        private abstract class HtmlItem
        {
            #region -- member variables --

            /// <summary>
            /// _content is the HTML placed inside the cell, _style holds the CSS declarations, and
            /// _extents is the box in points that layout reads through Top, Left, Right and Bottom.
            /// </summary>
            protected string _content;
            protected string _style;
            protected RectangleF _extents;

            private PageItem _sourceItem;
            /// <summary>
            /// May differ from the renderer's own setting: HtmlLine and HtmlChart pass true, so
            /// their cells always carry inline styles.
            /// </summary>
            private bool _renderCssInline;
            private RenderHtml _renderParent;
            
            #endregion -- member variables --

            #region -- constructor --

            protected HtmlItem(PageItem sourceItem, RenderHtml renderParent)
                : this(sourceItem, renderParent, renderParent.RenderCSSInline)
            {
            }

            protected HtmlItem(PageItem sourceItem, RenderHtml renderParent, bool renderInlineOverride)
            {
                _sourceItem = sourceItem;
                _renderCssInline = renderInlineOverride;
                _renderParent = renderParent;
                // HtmlChart passes a null source item, so it starts with no style or box and must
                // set both itself.
                if (_sourceItem != null)
                {
                    _style = _sourceItem.SI.GetCSS();
                    _extents = new RectangleF(_sourceItem.X, _sourceItem.Y, _sourceItem.W, _sourceItem.H);
                    if (_sourceItem.SI.BackgroundGradientType != BackgroundGradientTypeEnum.None)
                    {
                        // MSOL doesn't support gradients so neither will this engine.
                        renderParent.Report().Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedBackgroundGradient"));
                    }
                    // For EmailBody an error is logged, but the background image is still appended
                    // to the style for every target.
                    if (_sourceItem.SI.BackgroundImage != null)
                    {
                        if (_renderParent.TargetType == TargetType.EmailBody)
                        {
                            renderParent.Report().Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedBackgroundImage"));
                        }
                        UpdateStyleForBackgroundImage();
                    }
                }
            }
            
            #endregion -- constructor --

            #region -- properties --

            public PageItem SourceItem
            {
                get { return _sourceItem; }
            }

            public bool RenderCSSInline
            {
                get { return _renderCssInline; }
            }

            public RenderHtml RenderParent
            {
                get { return _renderParent; }
            }

            public RectangleF Extents
            {
                get { return _extents; }
            }

            /// <summary>
            /// Only Top is settable. Setting it moves the box while keeping its height, which is
            /// how LayoutItemsVertical pushes an overlapping item down.
            /// </summary>
            public float Top
            {
                get { return _extents.Top; }
                set { _extents.Y = value; }
            }

            public float Bottom
            {
                get { return _extents.Bottom; }
            }

            public float Left
            {
                get { return _extents.Left; }
            }

            public float Right
            {
                get { return _extents.Right; }
            }

            public string Content
            {
                get { return _content; }
            }

            public string Style
            {
                get { return _style; }
            }

            #endregion -- properties --

            #region -- public interface --

            /// <summary>
            /// Wraps the content in a link when the source item has a hyperlink, then computes the
            /// cell size. Padding and border widths are subtracted when the renderer's Adjust flags
            /// ask for it. Example: a 100pt-wide item with 2pt left and right padding, with
            /// AdjustWidthForPadding set, yields a width of 96pt.
            /// </summary>
            public string ToHTML()
            {
                if (!string.IsNullOrWhiteSpace(_sourceItem?.Hyperlink))
                {
                    // The hyperlink is attribute-encoded; the content is already HTML and is
                    // inserted as is.
                    _content = string.Format("<a href=\"{0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(_sourceItem.Hyperlink), _content);
                }
                float horizontalPadding = 0;
                float verticalPadding = 0;
                if (_sourceItem != null)
                {
                    if (_renderParent.AdjustWidthForPadding)
                    {
                        horizontalPadding += _sourceItem.SI.PaddingLeft + _sourceItem.SI.PaddingRight;
                    }
                    if (_renderParent.AdjustWidthForBorder)
                    {
                        if (_sourceItem.SI.BStyleLeft != BorderStyleEnum.None)
                        {
                            horizontalPadding += _sourceItem.SI.BWidthLeft;
                        }
                        if (_sourceItem.SI.BStyleRight != BorderStyleEnum.None)
                        {
                            horizontalPadding += _sourceItem.SI.BWidthRight;
                        }
                    }
                    // Vertical padding is removed only for the EmailBody target, whereas
                    // horizontal padding depends on its flag alone.
                    if (_renderParent.AdjustHeightForPadding && _renderParent.TargetType == TargetType.EmailBody)
                    {
                        verticalPadding += _sourceItem.SI.PaddingTop + _sourceItem.SI.PaddingBottom;
                    }
                    if (_renderParent.AdjustHeightForBorder)
                    {
                        var borderTopWidth = _sourceItem.SI.BStyleTop != BorderStyleEnum.None ? _sourceItem.SI.BWidthTop : 0;
                        var borderBottomWidth = _sourceItem.SI.BStyleBottom != BorderStyleEnum.None ? _sourceItem.SI.BWidthBottom : 0;
                        // Only half of the combined top and bottom border width is removed; for
                        // example, a 2pt top and a 4pt bottom border reduce the height by 3pt.
                        verticalPadding += (borderTopWidth + borderBottomWidth)/2;
                    }
                }
                return string.Format(
                    _renderParent.GetContentContainerFormat(_renderCssInline),
                    new object[]
                    {
                        StyleInfo.GetFloatCSS(Right - Left - horizontalPadding),
                        StyleInfo.GetFloatCSS(Bottom - Top - verticalPadding),
                        _content,
                        _style,
                        GetClass(),
                    });
            }

            /// <summary>
            /// Registers the style in the renderer's class cache even in inline mode, where the
            /// format never uses the class name. A null style gives an empty class.
            /// </summary>
            protected string GetClass()
            {
                if (_style != null)
                {
                    return _renderParent.GetCSSClass(_style);
                }
                return string.Empty;
            }

            /// <summary>
            /// The src comes from the image cache, so identical bytes reuse one reference, and the
            /// alt text is the image's id.
            /// </summary>
            protected void BuildImageContent(byte[] imageData, string mimeType)
            {
                var key = new ImageCacheKey(imageData, mimeType);
                var imageRef = _renderParent.GetImageReference(key);
                _content = string.Format(
                    "<img src=\"{0}\" " +
                    "alt=\"{1}\" " +
                    "style=\"" +
                    "margin:0px;" +
                    "padding:0px;" +
                    "word-wrap:break-word;" +
                    "word-break:break-all;" +
                    "word-break:break-word;" +
                    "\"/>",
                    imageRef.Item2, imageRef.Item1.ToString("D"));
            }

            /// <summary>
            /// Rasterizes a WPF drawing to a PNG at least as large as the item. The drawing's
            /// bounds are converted from WPF units to points, enlarged to the item size where
            /// smaller, and truncated to whole pixels. The visual is then converted to a GDI bitmap
            /// and drawn onto a transparent canvas before being saved.
            /// </summary>
            protected byte[] GetDrawingBytes(Drawing drawing)
            {
                var drawingVisual = new DrawingVisual();
                using (var drawingContext = drawingVisual.RenderOpen())
                {
                    drawingContext.DrawDrawing(drawing);
                }
                // drawing bounds are in WPF units, convert to points
                var width = RSize.ConvertDouble(drawing.Bounds.Width, RSizeUnit.WpfUnits, RSizeUnit.Points);
                var height = RSize.ConvertDouble(drawing.Bounds.Height, RSizeUnit.WpfUnits, RSizeUnit.Points);
                width = Math.Max(Right - Left, width);
                height = Math.Max(Bottom - Top, height);
                // convert points to pixels for the bitmap
                var pWidth = RSize.ConvertTruncate(width, RSizeUnit.Points, RSizeUnit.Pixels);
                var pHeight = RSize.ConvertTruncate(height, RSizeUnit.Points, RSizeUnit.Pixels);
                var bitmap = new Bitmap(pWidth, pHeight);
                using (var gdiGraphics = Graphics.FromImage(bitmap))
                {
                    gdiGraphics.Clear(System.Drawing.Color.Transparent);
                    using (var drawingBitmap =
                        CustomReportItemHelper.ConvertVisualToGdiBitmap(
                            drawingVisual,
                            pWidth,
                            pHeight,
                            bitmap.HorizontalResolution,
                            bitmap.VerticalResolution))
                        // draw the visual in the bitmap
                        gdiGraphics.DrawImage(drawingBitmap, 0, 0, bitmap.Width, bitmap.Height);
                }
                byte[] imageData;
                using (var memoryStream = new MemoryStream())
                {
                    bitmap.Save(memoryStream, ImageFormat.Png);
                    imageData = memoryStream.ToArray();
                }
                bitmap.Dispose();
                return imageData;  
            }

            /// <summary>
            /// Compares with the == operator against the static ImageFormat properties. An
            /// unmatched format logs an error and returns an empty MIME type, which GetFileExt
            /// reports again when the file is named.
            /// </summary>
            protected string GetMimeType(ImageFormat format)
            {
                if (format == ImageFormat.Bmp)
                {
                    return BmpMimeType;
                }
                if (format == ImageFormat.Gif)
                {
                    return GifMimeType;
                }
                if (format == ImageFormat.Jpeg)
                {
                    return JpgMimeType;
                }
                if (format == ImageFormat.Png)
                {
                    return PngMimeType;
                }
                if (format == ImageFormat.Wmf)
                {
                    return WpfMimeType;
                }
                var error = string.Format(EngineResourceHelper.GetResourceString("RenderHtml_Error_InvalidImageFormatFormat"), format.ToString());
                _renderParent.Report().Log.LogError(4, error);
                return string.Empty;
            }
            
            #endregion -- public interface --

            /// <summary>
            /// Appends background-image, repeat and position declarations to _style. When whole
            /// tiles are requested, the image is first tiled into a larger bitmap, and the source
            /// style's repeat and alignment are then forced to NoRepeat and TopLeft, a change later
            /// readers of that style object also see. Example: a 50px tile with Repeat in an item
            /// 180px wide gives tilesX = 180 / 50 = 3 by integer division and a new bitmap 150px
            /// wide.
            /// </summary>
            private void UpdateStyleForBackgroundImage()
            {
                var imageData = _sourceItem.SI.BackgroundImage.ImageData;
                if (_sourceItem.SI.BackgroundImageDisplayWholeTiles)
                {
                    // tile the background image
                    // The stream stays open because the bitmap reads from it for its whole lifetime.
                    var srcImage = new Bitmap(new MemoryStream(imageData));
                    var srcRepeat = _sourceItem.SI.BackgroundImageRepeat;
                    var tilesX = 1;
                    // Inherited repeat is treated like Repeat when counting tiles.
                    if (srcRepeat == BackgroundRepeat.Inherited || srcRepeat == BackgroundRepeat.Repeat || srcRepeat == BackgroundRepeat.RepeatX)
                    {
                        tilesX = RSize.ConvertTruncate(Right - Left, RSizeUnit.Points, RSizeUnit.Pixels);
                        tilesX = Math.Max(1, tilesX / srcImage.Width);
                    }
                    var tilesY = 1;
                    if (srcRepeat == BackgroundRepeat.Inherited || srcRepeat == BackgroundRepeat.Repeat || srcRepeat == BackgroundRepeat.RepeatY)
                    {
                        tilesY = RSize.ConvertTruncate(Bottom - Top, RSizeUnit.Points, RSizeUnit.Pixels);
                        tilesY = Math.Max(1, tilesY / srcImage.Height);
                    }
                    // With a single tile in each direction the original bytes are kept unchanged.
                    if (tilesX > 1 || tilesY > 1)
                    {
                        var dstImage = new Bitmap(tilesX * srcImage.Width, tilesY * srcImage.Height);
                        using (var dstGraphics = Graphics.FromImage(dstImage))
                        {
                            for (var y = 0; y < tilesX; ++y)
                            {
                                for (var x = 0; x < tilesY; ++x)
                                {
                                    dstGraphics.DrawImage(srcImage, y * srcImage.Width, x * srcImage.Height, srcImage.Width, srcImage.Height);
                                }
                            }
                        }
                        using (var outStream = new MemoryStream())
                        {
                            dstImage.Save(outStream, _sourceItem.SI.BackgroundImageFormat);
                            imageData = outStream.ToArray();
                        }
                        dstImage.Dispose();
                    }
                    srcImage.Dispose();
                    _sourceItem.SI.BackgroundImageRepeat = BackgroundRepeat.NoRepeat;
                    _sourceItem.SI.BackgroundImageAlignment = ImageAlignment.TopLeft;
                }
                // The key is built from the possibly tiled bytes, so tiled and untiled uses of the
                // same image become separate cache entries.
                var imageKey = new ImageCacheKey(imageData, GetMimeType(_sourceItem.SI.BackgroundImageFormat));
                var imageRef = _renderParent.GetImageReference(imageKey).Item2;

                // Enum values without a case here leave repeat or position empty, producing an
                // empty CSS value.
                var repeat = string.Empty;
                switch (_sourceItem.SI.BackgroundImageRepeat)
                {
                    case BackgroundRepeat.Inherited:
                        repeat = string.Empty;
                        break;
                    case BackgroundRepeat.NoRepeat:
                        repeat = "no-repeat";
                        break;
                    case BackgroundRepeat.Repeat:
                        repeat = "repeat";
                        break;
                    case BackgroundRepeat.RepeatX:
                        repeat = "repeat-x";
                        break;
                    case BackgroundRepeat.RepeatY:
                        repeat = "repeat-y";
                        break;
                }
                var position = string.Empty;
                switch (_sourceItem.SI.BackgroundImageAlignment)
                {
                    case ImageAlignment.Inherited:
                        position = string.Empty;
                        break;
                    case ImageAlignment.TopLeft:
                        position = "top left";
                        break;
                    case ImageAlignment.MiddleLeft:
                        position = "center left";
                        break;
                    case ImageAlignment.BottomLeft:
                        position = "bottom left";
                        break;
                    case ImageAlignment.TopCentre:
                        position = "top center";
                        break;
                    case ImageAlignment.Centre:
                        position = "center center";
                        break;
                    case ImageAlignment.BottomCentre:
                        position = "bottom center";
                        break;
                    case ImageAlignment.TopRight:
                        position = "top right";
                        break;
                    case ImageAlignment.MiddleRight:
                        position = "center right";
                        break;
                    case ImageAlignment.BottomRight:
                        position = "bottom right";
                        break;
                }
                _style += string.Format("background-image:url({0});background-repeat:{1};background-position:{2};", imageRef, repeat, position);
            }
        }

        /// <summary>
        /// Text is HTML-encoded and every line-break form becomes a br element. Rotation and the
        /// vertical writing mode are only logged as unsupported, and the text is rendered
        /// unrotated.
        /// </summary>
        private class HtmlText : HtmlItem
        {
            public HtmlText(PageText pageText, RenderHtml renderParent)
                : base(pageText, renderParent)
            {
                _content = ProcessText(pageText);
                // Because && binds tighter than ||, the error fires when either the angle or the
                // content angle is set and not near zero.
                if (pageText.Angle.HasValue &&
                    !Tolerance.IsNearZero(pageText.Angle.Value, ToleranceValue) ||
                    pageText.ContentAngle.HasValue &&
                    !Tolerance.IsNearZero(pageText.ContentAngle.Value, ToleranceValue))
                {
                    renderParent.Report().Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedRotation"));
                }
                if (pageText.SI.WritingMode == WritingModeEnum.tb_rl)
                {
                    renderParent.Report().Log.LogError(4, EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedWritingMode"));
                }
            }

            private static string ProcessText(PageText pageText)
            {
                // CRLF is replaced first, so it becomes one break rather than two.
                return HttpUtility.HtmlEncode(pageText.Text)
                    .Replace("\r\n", "<br/>")
                    .Replace("\r", "<br/>")
                    .Replace("\n", "<br/>");
            }
        }

        /// <summary>
        /// Renders a horizontal or vertical line as an empty cell with one border edge: border-left
        /// on a zero-width box for vertical lines, border-top on a zero-height box for horizontal
        /// lines. The box is shifted back by half the border width; for example, a 2pt vertical
        /// line at X 50 gets a left of 49.
        /// </summary>
        private class HtmlLine : HtmlItem
        {
            public HtmlLine(PageLine pageLine, RenderHtml renderParent)
                : base(pageLine, renderParent, true)
            {
                var style = new StringBuilder();
                var si = pageLine.SI;
                string edge;
                if (Tolerance.IsNearEqual(pageLine.X, pageLine.X2, ToleranceValue))
                {
                    edge = "border-left";
                    _extents = new RectangleF(
                        pageLine.X - si.BWidthDefault/2,
                        pageLine.Y < pageLine.Y2 ? pageLine.Y : pageLine.Y2,
                        0,
                        Math.Abs(pageLine.Y - pageLine.Y2));
                }
                else
                {
                    // horizontal line
                    edge = "border-top";
                    _extents = new RectangleF(
                        pageLine.X < pageLine.X2 ? pageLine.X : pageLine.X2,
                        pageLine.Y - si.BWidthDefault/2,
                        Math.Abs(pageLine.X - pageLine.X2),
                        0);
                }
                // process the line colour
                var colours = StyleInfo.GetColourCSS(si.BColorDefault);
                // Each declaration has the form edge, width in points, the border style's enum
                // name, and a colour taken from GetColourCSS.
                style.AppendFormat("{0}:{1}pt {2} {3};", edge, StyleInfo.GetFloatCSS(si.BWidthDefault), si.BStyleDefault.ToString(), colours[0]);
                if (colours.Length == 2)
                {
                    // there should only be a background colour for double borders
                    style.AppendFormat("{0}:{1}pt {2} {3};", edge, StyleInfo.GetFloatCSS(si.BWidthDefault), si.BStyleDefault.ToString(), colours[1]);
                }
                // ignore the content
                _style = style.ToString();
                _content = string.Empty;
            }
        }

        /// <summary>
        /// Picks the image source in this order: an external URL (used for both src and alt), a WPF
        /// drawing rasterized to PNG, or the stored bytes resized according to the sizing mode. The
        /// image alignment is then mapped onto the style's vertical and text alignment, and _style
        /// is rebuilt from the updated style.
        /// </summary>
        private class HtmlImage : HtmlItem
        {
            public HtmlImage(PageImage pageImage, RenderHtml renderParent)
                : base(pageImage, renderParent)
            {
                if (pageImage.EvaluatedURL != null)
                {
                    _content = string.Format(
                         "<img src=\"{0}\" " +
                         "alt=\"{0}\" " +
                         "style=\"" +
                         "margin:0px;" +
                         "padding:0px;" +
                         "word-wrap:break-word;" +
                         "word-break:break-all;" +
                         "word-break:break-word;" +
                         "\"/>",
                         HttpUtility.HtmlAttributeEncode(pageImage.EvaluatedURL));
                }
                else if (pageImage.ImgFormat == LormeNixImageFormats.WpfDrawing)
                {
                    var drawing = pageImage.ImageObject as Drawing;
                    if (drawing != null)
                    {
                        var imageData = GetDrawingBytes(drawing);
                        BuildImageContent(imageData, GetMimeType(ImageFormat.Png));
                    }
                }
                // Also reached when the format is WpfDrawing but ImageObject is not a Drawing, in
                // which case the stored ImageData is used.
                if (_content == null)
                {
                    var imageData = AdjustImageBytes(pageImage.ImageData, 
                        pageImage.Sizing, pageImage.ImgFormat, pageImage.Alignment);
                    BuildImageContent(imageData, GetMimeType(pageImage.ImgFormat));
                }
                switch (pageImage.Alignment)
                {
                    case ImageAlignment.TopLeft:
                    case ImageAlignment.TopCentre:
                    case ImageAlignment.TopRight:
                        pageImage.SI.VerticalAlign = VerticalAlignEnum.Top;
                        break;
                    case ImageAlignment.MiddleLeft:
                    case ImageAlignment.Centre:
                    case ImageAlignment.MiddleRight:
                        pageImage.SI.VerticalAlign = VerticalAlignEnum.Middle;
                        break;
                    case ImageAlignment.BottomLeft:
                    case ImageAlignment.BottomCentre:
                    case ImageAlignment.BottomRight:
                        pageImage.SI.VerticalAlign = VerticalAlignEnum.Bottom;
                        break;
                }
                switch (pageImage.Alignment)
                {
                    case ImageAlignment.TopLeft:
                    case ImageAlignment.MiddleLeft:
                    case ImageAlignment.BottomLeft:
                        pageImage.SI.TextAlign = TextAlignEnum.Left;
                        break;
                    case ImageAlignment.TopCentre:
                    case ImageAlignment.Centre:
                    case ImageAlignment.BottomCentre:
                        pageImage.SI.TextAlign = TextAlignEnum.Center;
                        break;
                    case ImageAlignment.TopRight:
                    case ImageAlignment.MiddleRight:
                    case ImageAlignment.BottomRight:
                        pageImage.SI.TextAlign = TextAlignEnum.Right;
                        break;
                }
                // Recomputed because the base constructor captured the style before these
                // alignments were set; this assignment discards anything the base constructor
                // appended to _style.
                _style = pageImage.SI.GetCSS();
            }

            /// <summary>
            /// Returns resized or cropped bytes re-encoded in the original format, or the original
            /// bytes when no change applies. The item size is converted from points to whole
            /// pixels. Fit stretches to the box; ShrinkOnly clamps each dimension separately; the
            /// proportional modes scale both axes by the smaller ratio; Clip crops according to the
            /// alignment.
            /// </summary>
            private byte[] AdjustImageBytes(byte[] originalBytes, ImageSizingEnum sizingMode,
                ImageFormat imageFormat, ImageAlignment alignmentMode)
            {
                if (sizingMode == ImageSizingEnum.AutoSize)
                {
                    return originalBytes;
                }
                // The stream stays open because the bitmap reads from it for its whole lifetime.
                var srcBitmap = new Bitmap(new MemoryStream(originalBytes));
                var itemWidth = RSize.ConvertTruncate(Right - Left, RSizeUnit.Points, RSizeUnit.Pixels);
                var itemHeight = RSize.ConvertTruncate(Bottom - Top, RSizeUnit.Points, RSizeUnit.Pixels);
                var bitmapWidth = srcBitmap.Width;
                var bitmapHeight = srcBitmap.Height;
                Bitmap dstBitmap = null;
                switch (sizingMode)
                {
                    case ImageSizingEnum.Fit:
                        dstBitmap = new Bitmap(srcBitmap, itemWidth, itemHeight);
                        break;
                    case ImageSizingEnum.ShrinkOnly:
                        // Each axis is clamped on its own; for example, a 300x50 bitmap in a
                        // 200x100 box becomes 200x50.
                        if (!Tolerance.IsLessThanOrNearEqual(bitmapWidth, itemWidth, 0.001) ||
                            !Tolerance.IsLessThanOrNearEqual(bitmapHeight, itemHeight, 0.001))
                        {
                            dstBitmap = new Bitmap(srcBitmap, Math.Min(bitmapWidth, itemWidth), Math.Min(bitmapHeight, itemHeight));
                        }
                        break;
                    case ImageSizingEnum.FitProportional:
                    case ImageSizingEnum.ShrinkProportional:
                        // Example: a 200x100 bitmap in a 100x100 box gives scale min(0.5, 1.0) =
                        // 0.5 and a 100x50 result. ShrinkProportional applies the scale only when
                        // it is at most 1, so it never enlarges.
                        var scale = Math.Min(
                            (float)itemWidth/(float)bitmapWidth,
                            (float)itemHeight/(float)bitmapHeight);
                        if (sizingMode == ImageSizingEnum.FitProportional || Tolerance.IsLessThanOrNearEqual(scale, 1, 0.001))
                        {
                            dstBitmap = new Bitmap(srcBitmap, (int)(bitmapWidth*scale), (int)(bitmapHeight*scale));
                        }
                        break;
                    case ImageSizingEnum.Clip:
                        var cropBounds = GetCropBounds(itemWidth, itemHeight, bitmapWidth, bitmapHeight, alignmentMode);
                        if (!cropBounds.IsEmpty)
                        {
                            dstBitmap = new Bitmap(cropBounds.Width, cropBounds.Height);
                            using (var graphics = Graphics.FromImage(dstBitmap))
                            {
                                graphics.DrawImage(srcBitmap, 
                                    new System.Drawing.Rectangle(0, 0, dstBitmap.Width, dstBitmap.Height),
                                    cropBounds,
                                    GraphicsUnit.Pixel);
                            }
                        }
                        else
                        {
                            dstBitmap = null;
                        }
                        break;
                }
                byte[] imageData;
                if (dstBitmap != null)
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        dstBitmap.Save(memoryStream, imageFormat);
                        imageData = memoryStream.ToArray();
                    }
                }
                else
                {
                    imageData = originalBytes;
                }
                dstBitmap?.Dispose();
                srcBitmap.Dispose();
                return imageData;
            }

            /// <summary>
            /// Returns the source rectangle to keep, or Empty when the bitmap already fits or the
            /// alignment is not one of the nine listed, in which case AdjustImageBytes keeps the
            /// original bytes. Example: a centred 300px-wide bitmap in a 100px box gives x = 150 -
            /// 50 = 100 and a width of 100.
            /// </summary>
            private static System.Drawing.Rectangle GetCropBounds(int itemWidth, int itemHeight, int bitmapWidth,
                int bitmapHeight, ImageAlignment alignmentMode)
            {
                if (itemWidth >= bitmapWidth && itemHeight >= bitmapHeight)
                {
                    return System.Drawing.Rectangle.Empty;
                }
                var x = 0;
                if (itemWidth < bitmapWidth)
                {
                    switch (alignmentMode)
                    {
                        case ImageAlignment.TopLeft:
                        case ImageAlignment.MiddleLeft:
                        case ImageAlignment.BottomLeft:
                            x = 0;
                            break;
                        case ImageAlignment.TopCentre:
                        case ImageAlignment.Centre:
                        case ImageAlignment.BottomCentre:
                            x = (int)(bitmapWidth/2d - itemWidth/2d);
                            break;
                        case ImageAlignment.TopRight:
                        case ImageAlignment.MiddleRight:
                        case ImageAlignment.BottomRight:
                            x = bitmapWidth - itemWidth;
                            break;
                        default:
                            return System.Drawing.Rectangle.Empty;
                    }
                }
                var y = 0;
                if (itemHeight < bitmapHeight)
                {
                    switch(alignmentMode)
                    {
                        case ImageAlignment.TopLeft:
                        case ImageAlignment.TopCentre:
                        case ImageAlignment.TopRight:
                            y = 0;
                            break;
                        case ImageAlignment.MiddleLeft:
                        case ImageAlignment.Centre:
                        case ImageAlignment.MiddleRight:
                            y = (int)(bitmapHeight/2d - itemHeight/2d);
                            break;
                        case ImageAlignment.BottomLeft:
                        case ImageAlignment.BottomCentre:
                        case ImageAlignment.BottomRight:
                            y = bitmapHeight - itemHeight;
                            break;
                        default:
                            return System.Drawing.Rectangle.Empty;
                    }
                }
                return new System.Drawing.Rectangle(x, y, Math.Min(itemWidth, bitmapWidth), Math.Min(itemHeight, bitmapHeight));
            }
        }

        /// <summary>
        /// Rich text is shown as an image: its rendered drawing is rasterized to PNG rather than
        /// converted to HTML text.
        /// </summary>
        private class HtmlRichText : HtmlItem
        {
            public HtmlRichText(PageRichText pageRichText, RenderHtml renderParent)
                : base(pageRichText, renderParent)
            {
                var imageData = GetDrawingBytes(pageRichText.Output);
                BuildImageContent(imageData, GetMimeType(ImageFormat.Png));
            }
        }

        /// <summary>
        /// A chart made of a single text item is rendered as that text. Otherwise the chart's items
        /// are rasterized together into one PNG whose box is the union of their boxes, after their
        /// positions are shifted so the box's top-left becomes the image origin.
        /// </summary>
        private class HtmlChart : HtmlItem
        {
            public HtmlChart(Chart chart, List<PageItem> sortedChartItems, RenderHtml renderParent)
                : base(null, renderParent, true)
            {
                if (sortedChartItems.Count == 1 &&
                    sortedChartItems[0] is PageText)
                {
                    var textItem = new HtmlText((PageText)sortedChartItems[0], renderParent);
                    _content = textItem.Content;
                    _style = textItem.Style;
                    _extents = textItem.Extents;
                    return;
                }
                // CurrentPage keeps the page's own item order, unlike the position-sorted copy
                // ProcessPage works on.
                var chartItemSet = new HashSet<PageItem>(sortedChartItems);
                var pageItems = new List<PageItem>();

                // Find the first chart item
                for (int i = 0; i < renderParent.CurrentPage.Count; ++i)
                {
                    var pageItem = renderParent.CurrentPage[i];
                    if (chartItemSet.Contains(pageItem))
                    {
                        // Only the first contiguous run of chart items in page order is collected;
                        // chart items that come after a non-chart item are not part of the image.
                        do
                        {
                            pageItems.Add(pageItem);
                            chartItemSet.Remove(pageItem);
                            if (++i >= renderParent.CurrentPage.Count) break;
                            
                            pageItem = renderParent.CurrentPage[i];
                        } while (chartItemSet.Contains(pageItem));
                        break;
                    }
                }

                var top = float.PositiveInfinity;
                var right = float.NegativeInfinity;
                var bottom = float.NegativeInfinity;
                var left = float.PositiveInfinity;
                foreach (var p in pageItems)
                {
                    top = Math.Min(top, p.Top);
                    left = Math.Min(left, p.Left);
                    right = Math.Max(right, p.Right);
                    bottom = Math.Max(bottom, p.Bottom);
                }
                _extents = new RectangleF(left, top, right - left, bottom - top);
                // The shift is applied to the page items themselves, so their coordinates stay
                // shifted after rendering; lines also shift their second end point.
                foreach (var p in pageItems)
                {
                    p.X -= Left;
                    p.Y -= Top;
                    var line = p as PageLine;
                    if (line != null)
                    {
                        line.X2 -= Left;
                        line.Y2 -= Top;
                    }
                }
                byte[] imageData;
                using (var memoryStream = new MemoryStream())
                {
                    WpfHelper.PageItemsToPng(renderParent._streamGenerator.GetPageItemRasterizer(), pageItems, memoryStream);
                    imageData = memoryStream.ToArray();
                }
                BuildImageContent(imageData, GetMimeType(ImageFormat.Png));
            }
        }

        /// <summary>
        /// Content is the nested layout of the panel's children from LayoutPanelItems, or empty
        /// when there are none. The panel's own captured style gives the cell its border and
        /// background.
        /// </summary>
        private class HtmlPanel : HtmlItem
        {
            public HtmlPanel(PageRectangle pagePanel, HtmlItemCollection panelItems, RenderHtml renderParent)
                : this((PageItem)pagePanel, panelItems, renderParent)
            {
                if (pagePanel.CornerStyle != CornerStyle.Regular)
                {
                    var error = string.Format(EngineResourceHelper.GetResourceString("RenderHtml_Error_UnsupportedCornerStyleFormat"), pagePanel.CornerStyle.ToString());
                    renderParent.Report().Log.LogError(4, error);
                }
            }

            /// <summary>
            /// Takes any PageItem so HtmlShrinkingPanel can reuse it, and skips the corner-style
            /// check. LayoutPanelItems reads this panel's box, which the base constructor has
            /// already set.
            /// </summary>
            protected HtmlPanel(PageItem pagePanel, HtmlItemCollection panelItems, RenderHtml renderParent)
                : base(pagePanel, renderParent)
            {
                if (panelItems != null && panelItems.Count > 0)
                {
                    _content = renderParent.LayoutPanelItems(this, panelItems);
                    return;
                }
                _content = string.Empty;
            }
        }

        /// <summary>
        /// Children are scaled about the panel's top-left before layout. Sizes, border widths, font
        /// size, line height and padding are multiplied by the smaller of each item's ScaleX and
        /// ScaleY, and positions are scaled relative to the panel origin. Example: at scale 0.5, an
        /// item at X 120 in a panel at X 100 moves to 110, and its 40pt width becomes 20pt.
        /// </summary>
        private class HtmlShrinkingPanel : HtmlPanel
        {
            public HtmlShrinkingPanel(PageScalingPanel pagePanel, List<PageItem> panelItems, RenderHtml renderParent)
                : base(pagePanel, ProcessPanelItems(pagePanel, panelItems, renderParent), renderParent)
            {
            }

            /// <summary>
            /// Scaling has to finish before PageItemsToBoxCollection runs, because each HtmlItem
            /// copies its box and CSS when it is constructed; running as a constructor argument
            /// guarantees that order.
            /// </summary>
            private static HtmlItemCollection ProcessPanelItems(PageScalingPanel pagePanel, List<PageItem> panelItems, RenderHtml renderParent)
            {
                foreach (var pageItem in panelItems)
                {
                    var scale = Math.Min(pageItem.ScaleX, pageItem.ScaleY);
                    pageItem.SI.BWidthDefault = pageItem.SI.BWidthDefault * scale;
                    pageItem.SI.BWidthTop = pageItem.SI.BWidthTop * scale;
                    pageItem.SI.BWidthRight = pageItem.SI.BWidthRight * scale;
                    pageItem.SI.BWidthBottom = pageItem.SI.BWidthBottom * scale;
                    pageItem.SI.BWidthLeft = pageItem.SI.BWidthLeft * scale;

                    pageItem.SI.FontSize = pageItem.SI.FontSize * scale;
                    pageItem.SI.LineHeight = pageItem.SI.LineHeight * scale;
                    
                    pageItem.SI.PaddingTop = pageItem.SI.PaddingTop * scale;
                    pageItem.SI.PaddingRight = pageItem.SI.PaddingRight * scale;
                    pageItem.SI.PaddingBottom = pageItem.SI.PaddingBottom * scale;
                    pageItem.SI.PaddingLeft = pageItem.SI.PaddingLeft * scale;

                    pageItem.W = pageItem.W * scale;
                    pageItem.H = pageItem.H * scale;
                    
                    pageItem.X = pagePanel.X + ((pageItem.X - pagePanel.X) * scale);
                    pageItem.Y = pagePanel.Y + ((pageItem.Y - pagePanel.Y) * scale);
                }
                return renderParent.PageItemsToBoxCollection(panelItems);
            }
        }

        /// <summary>
        /// With ProcessPageTextHtmlItems set, the item is rebuilt into page items and laid out like
        /// a panel's children. Otherwise its Text is inserted as content without encoding.
        /// </summary>
        private class HtmlTextHtml : HtmlItem
        {
            public HtmlTextHtml(PageTextHtml pageTextHtml, RenderHtml renderParent)
                : base(pageTextHtml, renderParent)
            {
                if (renderParent.ProcessPageTextHtmlItems)
                {
                    _content = renderParent.LayoutPanelItems(this, ProcessPanelItems(pageTextHtml, renderParent));
                }
                else
                {
                    _content = pageTextHtml.Text;
                }
            }

            private static HtmlItemCollection ProcessPanelItems(PageTextHtml pageTextHtml, RenderHtml renderParent)
            {
                // The TextHTML class doesn't rebuild safely so rebuild and pull the items
                pageTextHtml.Build();
                var pageItems = pageTextHtml.Items;
                // The first item of the rebuilt list is removed from the item's own Items list and
                // is not rendered.
                pageItems.RemoveAt(0);
                return renderParent.PageItemsToBoxCollection(pageItems);
            }
        }

        #endregion -- nested classes --
    }
}
