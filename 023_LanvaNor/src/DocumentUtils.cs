/*
 * Builds MigraDoc report documents and renders them into one PdfSharpCore PDF with page
 * decorations and bookmarks. CreateDocument applies the styles and adds a section whose header
 * comes from a HeaderEngine, plus an optional footer. It can then reserve blank drawing space
 * before adding one table per node from the report tables engine. RenderDocsToPDF formats every
 * document twice: the first pass totals the pages across all documents, and the second renders
 * each page onto a Letter page from AddPage, drawing logo, flag, optional pass/fail image and a
 * running page label first. Member drawers draw on each document's first page and disclosures on
 * its last, while CreateBookMark nests outline entries by a backslash path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using DocumentInfo = LanvaNor.Models.DocumentInfo;
using LanvaNor.Tables;
using BCCalcResources;
using AlveRen;
using CSUtil.Logging;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes.Charts;
using MigraDocCore.Rendering;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Table = MigraDocCore.DocumentObjectModel.Tables.Table;
using LanvaNor.Report.Tables;
using System.Reflection;

namespace LanvaNor
{
    public static class DocumentUtils
    {
        private static ColumnWidths _widths = ColumnWidths.getInstance();

        // The logo, flags and pass/fail images are read through ImageSharp (PdfSharpCore).
        static DocumentUtils() => MigraDocImageOverloads.Init();

        /// <summary>
        /// Applies the shared styles and adds one new section whose setup and primary header come
        /// from the header strategy. The page-number footer is added only when the document is none
        /// of cover page, wall summary or multiple pages.
        /// </summary>
        public static void InitDocument(Document doc, HeaderEngine headerEngine, bool isLandscape, bool isCoverPage = false, bool isWallSummary = false, bool isMultiplePages = false)
        {
            DefineStyles(doc);

            Section section;
            section = doc.AddSection();

            headerEngine.InitSection(section);
            headerEngine.InitHeader(section.Headers.Primary);

            if (!isCoverPage && !isWallSummary && !isMultiplePages)
                InitFooter(section);
        }

        /// <summary>
        /// The text is built from MigraDoc page and page-count fields, which resolve per document
        /// when it is formatted, so this footer numbers the pages of its own document only.
        /// </summary>
        private static void InitFooter(Section section)
		{
			var paragraph = new Paragraph();
            paragraph.AddText("Page ");
            paragraph.AddPageField();
            paragraph.AddText(Resources.Web.OF);
            paragraph.AddNumPagesField();

            section.Footers.Primary.Add(paragraph);
        }

        /// <summary>
        /// Reuses the passed document when one is given, so the new section and tables are appended
        /// to it; otherwise it starts a new one.
        /// </summary>
        public static Document CreateDocument(ReportTablesEngine reportTablesEngine, HeaderEngine headerEngine, ReportGeneralInformation reportGeneralInformation, bool IsHorizontal = false, double drawingSpace = 0, bool isLandscape = false, Document doc = null, bool isWallSummary = false,
            bool isEngineeringReport = false)
        {
            if (doc == null)
                doc = new Document();

            // Width settings on the shared singleton are set for US/French before any table is
            // displayed.
            ColumnWidths.getInstance().InitSettings(reportGeneralInformation.IsUS, reportGeneralInformation.IsFrench);

            InitDocument(doc, headerEngine, isLandscape, reportGeneralInformation.IsCoverPage, isWallSummary, reportGeneralInformation.IsMultiplePages);
            // The non-short-circuit & gives the same result as && here because both operands are
            // plain bools; the drawing space is reserved only for horizontal, non-engineering
            // reports.
            if (!isEngineeringReport & IsHorizontal)
                CreateDrawingStage(doc, drawingSpace);

            ReportTables tables = null;

            if (isEngineeringReport)
            {
                tables = reportTablesEngine.GetEngineeringReportTables();
            }
            else
            {
                tables = reportTablesEngine.GetReportTables();
            }

            // Each node gets its own table in the last section, in the order the engine returns
            // them, so any drawing-stage paragraph added above comes before all tables.
            foreach (var node in tables)
            {
                Table table = doc.LastSection.AddTable();

                TableUtils.InitTable(table);
                // Failures are logged with the node's table strategy name and rethrown, so one bad
                // table aborts the whole document instead of leaving it partial.
                try
                {
                    node.DisplayTable(table);
                }
                catch(Exception e)
                {
                    CSUtil.Logging.Logger.Log(e, "Create Document, Display Table: " + node.TableStrategy.ToString(), LoggingLevel.Error);
                    throw;
                }
            }
            return doc;
        }

        /// <summary>
        /// Walks the path level by level, reusing an existing outline with the same title and
        /// creating one where none exists; the last element is always created anew. Example: for
        /// "Level\Floor\B1" with "Level" already present, it reuses "Level", adds "Floor" under it,
        /// then adds "B1" under "Floor".
        /// </summary>
        public static void CreateBookMark(PdfDocument pdfDoc, string sMemberPath)
        {
            // Empty segments are dropped, so leading, trailing or doubled backslashes add no
            // levels; an empty or all-backslash path returns without a bookmark.
            var memberPath = new List<string>(sMemberPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries));
            if (memberPath.Count == 0)
                return;
            var sLastElement = memberPath[memberPath.Count - 1];

            PdfOutline pdfOutline = null;
            PdfOutlineCollection colOutlines = pdfDoc.Outlines;
            foreach (var s in memberPath)
            {
                var bFound = false;
                foreach (var outline in colOutlines)
                {
                    if (outline.Title == s)
                    {
                        bFound = true;
                        pdfOutline = outline;
                        break;
                    }
                }
                if (!bFound || sLastElement == s)
                {
                    // The new outline targets the last page added so far, which is why it is
                    // created right after a document's first page is added.
                    pdfOutline =
                        new PdfOutline(s, pdfDoc.Pages[pdfDoc.Pages.Count - 1], true);
                    colOutlines.Add(pdfOutline);
                }
                // Descends into the children of the matched or new outline so the next segment is
                // looked up one level deeper.
                colOutlines = pdfOutline.Outlines;
            }

        }

        /// <summary>
        /// Pages are appended to pdfDoc in docInfos order, and the same pdfDoc is returned.
        /// Example: two documents of 3 and 2 pages give labels numbered 1 to 5 against a total of
        /// 5.
        /// </summary>
        public static PdfDocument RenderDocsToPDF(PdfDocument pdfDoc, List<DocumentInfo> docInfos, bool isUS, bool isFrench, bool isCoverPage)
        {
            var globalPageCount = 0;
            var currentGlobalPage = 1; // starts at page 1, not 0

            // a list of all the Doc renderers
            var docRendererList = new List<DocumentRenderer>();

            // one for each Doc
            docInfos.ForEach((x) => docRendererList.Add(new DocumentRenderer(x.Document)));
            // prepare all Docs
            docRendererList.ForEach((x) => x.PrepareDocument());
            // compute the total number of pages
            docRendererList.ForEach((x) => globalPageCount += x.FormattedDocument.PageCount);

            // A fresh renderer is prepared for each document in this pass, so the renderers from
            // the first pass serve only to count pages.
            docInfos.ForEach((x) =>
            {
                // set a single Document
                var printRenderer = new DocumentRenderer(x.Document);
                // format the Document
                printRenderer.PrepareDocument();

                // Render the pages
                var numPages = printRenderer.FormattedDocument.PageCount;
                
                // MigraDoc page numbers are 1-based, hence i + 1 for both page info and
                // RenderPage.
                for (int i = 0; i < numPages; i++)
                {
                    var pageInfo = printRenderer.FormattedDocument.GetPageInfo(i + 1);
                    var gfx = AddPage(pdfDoc, pageInfo);

                    // On a one-page document the disclosure is drawn before the member drawing
                    // below, because both conditions hold for the same page.
                    if (i == numPages - 1)
                    {
                        if (gfx != null && x.Drawer != null && x.Drawer is DrawUtils.DisclosureDrawer && isCoverPage == false
                            && !(x.Drawer is WallDrawer) && !(x.Drawer is FloorDrawer)) // we want the disclosure only on member pages, not wall-summary, the cover page or wall-drawing pages
                        {
                            // The drawer draws through its gfx field, so it must be pointed at
                            // this page's graphics first.
                            x.Drawer.gfx = gfx;
                            (x.Drawer as DrawUtils.DisclosureDrawer).DrawDisclosure();
                        }
                    }

                    // The main drawing and the bookmark are tied to each document's first page, so
                    // the bookmark jumps to that page.
                    if (i == 0)
                    {
                        if (gfx != null)
                        {
                            if (x.Drawer != null)
                            {
                                try
                                {
                                    x.Drawer.gfx = gfx;
                                    x.Drawer.Draw();
                                }
                                catch(Exception e)
                                {
                                    CSUtil.Logging.Logger.Log(e, "RenderDocsToPDF: Drawing the member", CSUtil.Logging.LoggingLevel.Error);
                                    throw;
                                }
                            }

                            if (!string.IsNullOrEmpty(x.BookmarkName))
                                CreateBookMark(pdfDoc, x.BookmarkName);
                        }
                    }

                    // Decorations are drawn before RenderPage, so the MigraDoc content is painted
                    // over them. Unit values convert to points, so the raw 105 used below as the
                    // flags' x is also in points.
                    XImage xImage = PdfSharpCore.Drawing.XImage.FromFile(GetAssemblyDirectory() + @"\Images\logo.png");
                    gfx.DrawImage(xImage, Unit.FromCentimeter(.70), Unit.FromCentimeter(.55), Unit.FromCentimeter(2.7), Unit.FromCentimeter(.75));

                    // Both flags sit at the same spot and are 1 cm wide; the US flag is 0.525 cm
                    // high and the Canadian flag 0.5 cm.
                    if (isUS)
                    {
                        xImage = PdfSharpCore.Drawing.XImage.FromFile(GetAssemblyDirectory() + @"\Images\US_Flag.bmp");
                        gfx.DrawImage(xImage, 105, Unit.FromCentimeter(.65), Unit.FromCentimeter(1.0), Unit.FromCentimeter(.525));
                    }
                    else
                    {
                        xImage =
                            PdfSharpCore.Drawing.XImage.FromFile(GetAssemblyDirectory() + @"\Images\Canada_Flag.bmp");
                        gfx.DrawImage(xImage, 105, Unit.FromCentimeter(.65), Unit.FromCentimeter(1.0), Unit.FromCentimeter(.5));
                    }

                    if (x.DrawAnalysisStatus)
                        DrawAnalysisResultsImage(gfx, pageInfo.Orientation, x.PassesAnalysis, isFrench);

                    // The label uses the document's Normal font, which DefineStyles sets to Arial
                    // 9 pt.
                    XFont titleFont =
                        new XFont(x.Document.Styles["Normal"].Font.Name, x.Document.Styles["Normal"].Font.Size);

                    // Example: portrait gives y = 27.39 cm and landscape 21.04 cm, just above the
                    // bottom edge of a Letter page that is 27.94 cm or 21.59 cm tall.
                    var newattr = pageInfo.Orientation == PageOrientation.Portrait
                        ? Unit.FromCentimeter(27.39)
                        : Unit.FromCentimeter(21.04);

                    // The label counts across all documents through currentGlobalPage and
                    // globalPageCount, unlike the per-document footer fields.
                    gfx.DrawString("Page " + currentGlobalPage.ToString() + Resources.Web.OF + globalPageCount.ToString(),
                        titleFont, PdfSharpCore.Drawing.XBrushes.Black, Unit.FromCentimeter(.75), newattr);

                    currentGlobalPage++;

                    // render the page now
                    printRenderer.RenderPage(gfx, i + 1);
                }
            });

            return pdfDoc;
        }

        /// <summary>
        /// Gets the assembly directory.
        /// </summary>
        public static string GetAssemblyDirectory()
        {
            // UriBuilder exposes the path part of the CodeBase URI, UnescapeDataString turns
            // escapes such as %20 back into characters, and GetDirectoryName drops the file name.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
        }

        /// <summary>
        /// Builds the image path from the result plus an optional _FR suffix; a failed French
        /// report, for example, gives Images\Failed_FR.png under the assembly directory. The image
        /// is drawn 55 by 18 points near the top right, at x 708 in landscape and 528 in portrait.
        /// </summary>
        private static void DrawAnalysisResultsImage(XGraphics gfx, PageOrientation orientation, bool passesAnalysis, bool isFrench)
        {
            string imgLocation = GetAssemblyDirectory() + @"\Images\" + (passesAnalysis ? @"Passed" : @"Failed");

            if (isFrench)
                imgLocation += "_FR";

            imgLocation += ".png";

            XImage xImage =
                PdfSharpCore.Drawing.XImage.FromFile(imgLocation);
            gfx.DrawImage(xImage, (float)(orientation == PageOrientation.Landscape ? 708 : 528), Unit.FromCentimeter(.61), (float)55, (float)18);
        }

        /// <summary>
        /// The page is forced to US Letter whatever the MigraDoc page setup says, taking only the
        /// orientation from the formatted page info.
        /// </summary>
        public static XGraphics AddPage(PdfDocument pdfDoc, PageInfo pageInfo)
        {
            var page = pdfDoc.AddPage();
            page.Size = PageSize.Letter;
            page.Orientation = pageInfo.Orientation;
            var gfx = XGraphics.FromPdfPage(page);
            gfx.MUH = PdfFontEncoding.Unicode;
            // PdfSharpCore always embeds the fonts it draws with, which MFEH asked for here.
            return gfx;
        }

        /// <summary>
        /// Passing false leaves the stream open so its contents can still be copied into the
        /// returned array.
        /// </summary>
        public static byte[] SavePDFToBytes(PdfDocument pdfDoc)
        {
            var memStream = new MemoryStream();
            pdfDoc.Save(memStream, false);
            return memStream.ToArray();
        }

        /// <summary>
        /// Both headings use the BodyText outline level so they do not act as outline headings; the
        /// PDF bookmarks come from CreateBookMark.
        /// </summary>
        public static void DefineStyles(Document document)
        {
            // Get the predefined style Normal.
            Style style = document.Styles["Normal"];

            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = "Arial";
            style.Font.Size = Unit.FromPoint(9);

            style = document.Styles["Heading1"];
            style.Font.Name = "Arial";
            style.Font.Size = Unit.FromPoint(12);
            style.Font.Bold = true;
            style.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

            style = document.Styles["Heading2"];
            style.Font.Name = "Arial";
            style.Font.Size = Unit.FromPoint(10);
            style.Font.Bold = true;
            style.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
        }

        /// <summary>
        /// Reserves vertical space with an empty paragraph of exactly zero line height whose
        /// space-after is drawingSpace cm plus 0.25 cm. For example, drawingSpace 6 leaves 6.25 cm
        /// before the tables that follow.
        /// </summary>
        public static void CreateDrawingStage(Document doc, double drawingSpace)
        {
            Paragraph paragraph = doc.LastSection.AddParagraph();
            paragraph.Format.LineSpacingRule = LineSpacingRule.Exactly;
            paragraph.Format.LineSpacing = Unit.FromMillimeter(0);
            paragraph.Format.SpaceAfter = Unit.FromCentimeter(drawingSpace) + Unit.FromCentimeter(0.25);
        }

    }
}
