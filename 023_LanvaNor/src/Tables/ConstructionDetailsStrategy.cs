/*
 * Lays construction detail images out in rows, two columns wide by default and three in the cover
 * variant. DisplayTable first opens each detail's image only to read its pixel size, wrapping it
 * in ReportConstructionDetail. It then packs those wrappers into rows: a wide image takes two
 * column slots, a narrow one takes one, and the first pending detail always opens a new row.
 * AddDetail resolves the image path again and sizes the image by its aspect ratio. The subclass
 * changes only the column count, the header widths and the row border style.
 */
using AlveRen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Resources;
using CSUtil.Logging;
using PdfSharpCore.Drawing;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables
{
    public class ConstructionDetailsStrategy : TableStrategy
    {
        protected Borders ImageBorder { get; set; }
        public List<ConstructionDetails> Details { get; set; }

        /// <summary>
        /// Number of column slots a row may fill; the packing loop compares its running slot count
        /// against this value.
        /// </summary>
        protected int NbrColumns { get; set; }

        public ConstructionDetailsStrategy()
        {
            NbrColumns = 2;
            ImageBorder = new Borders()
            {
                Color = Color.Parse("white"), Width = 0
            };
        }

        public override void DisplayTable(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            if (Details.Count == 0)
                return;

            DisplayHeader(table);
            var loadedDetails = new List<ReportConstructionDetail>();

            AnalysisProblems analysisProblems = ReportGeneralInformation.AnalysisProblems;
            string projectFilename = "";
            // This name is used only as a label in the error log. It joins customer, job
            // description and the current hour-minute-second.
            if (analysisProblems.project != null && (analysisProblems.project.customer != null || analysisProblems.project.jobDescription != null))
            {
                string hour = System.DateTime.Now.ToString("HH-mm-ss");
                projectFilename = analysisProblems.project.customer + "_" + analysisProblems.project.jobDescription + "_" + hour + ".txt";
            }

            foreach (var detail in Details)
            {
                var path = GetDetailFilePath(detail.imagePath, ReportGeneralInformation.IsUS);
                try
                {
                    // The image is opened only to read its pixel size and is disposed right after.
                    // A detail whose load throws OutOfMemoryException is logged and left out of
                    // the layout; other exceptions propagate.
                    using (var image = XImage.FromFile(path))
                    loadedDetails.Add(new ReportConstructionDetail(detail, image.PixelWidth, image.PixelHeight));
                }
                catch (OutOfMemoryException outOfMemException)
                {
                    Logger.Log(outOfMemException, "ReportDetails error for file " + projectFilename, LoggingLevel.Error);
                }
            }

            // Each pass builds one row. Example with two columns and details wide, narrow, narrow:
            // the first row takes the wide one, whose step of 2 fills both slots. The second row
            // takes a narrow one, then the scan adds the next narrow one and breaks at two slots.
            while (loadedDetails.Count > 0)
            {
                var row = table.AddRow();
                row.TopPadding = Unit.FromCentimeter(0.30);
                row.BottomPadding = Unit.FromCentimeter(0.30);
                row.Borders.Bottom.Color = ImageBorder.Color;
                row.Borders.Bottom.Width = ImageBorder.Width;
                row.Borders.Top.Color = ImageBorder.Color;
                row.Borders.Top.Width = ImageBorder.Width;
                var columns = 0;

                ReportConstructionDetail element = loadedDetails.ElementAt(0);
                AddDetail(row[columns], element);
                var step = element.IsWide() ? 2 : 1;
                columns += step;

                loadedDetails.RemoveAt(0);

                // The scan can take later details out of their list order when they fit. A narrow
                // one fits whenever a slot remains; a wide one fits only when at least two slots
                // remain.
                if (columns < NbrColumns)
                {
                    for (int i = 0; i < loadedDetails.Count; i++)
                    {
                        ReportConstructionDetail loadedElement = loadedDetails.ElementAt(i);
                        if (!loadedElement.IsWide() || columns <= NbrColumns - 2)
                        {
                            AddDetail(row[columns], loadedElement);
                            step = loadedElement.IsWide() ? 2 : 1;
                            columns += step;
                            loadedDetails.RemoveAt(i);
                            if (columns >= NbrColumns)
                                break;
                            // Removing an element moved the next one into index i, so i steps back
                            // to avoid skipping it.
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the path from the assembly directory, a U or C suffix chosen by isUS, and
        /// imagePath plus ".png". When that file does not exist, it returns a fixed placeholder
        /// image path under the same preferences folder.
        /// </summary>
        private string GetDetailFilePath(string imagePath, bool isUS)
        {
            var path = DocumentUtils.GetAssemblyDirectory() +
                @"\Boise\Preferences\EN" +
                (isUS ? "U" : "C") +
                @"\ConstructionDetails" + imagePath + ".png";
            if (File.Exists(path))
            {
                return path;
            }
            else
            {
                return DocumentUtils.GetAssemblyDirectory() +
                @"\Boise\Preferences\Imagemissed.png";
            }
        }

        /// <summary>
        /// Locks the aspect ratio, so setting one dimension scales the other. A ratio up to 1 gets
        /// a height of 19/3, about 6.33 cm. A narrow landscape image fills its column less 0.125
        /// cm. A wide image up to ratio 2 also gets the 6.33 cm height, and above 2 it spans two
        /// columns. Example: 1200×500 px gives ratio 2.4 and is wide, so in a 9 cm column it is
        /// 2×9−0.125 = 17.875 cm wide.
        /// </summary>
        private void AddDetail(Cell cell, ReportConstructionDetail detail)
        {
            var path = GetDetailFilePath(detail.Detail.imagePath, ReportGeneralInformation.IsUS);
            var r = detail.Ratio();
            const double maxHeight = 19d / 3d;
            if (path.Length != 0)
            {
                Image image = cell.AddImage(path);
                image.LockAspectRatio = true;
                var cellWidth = cell.Column.Width.Centimeter;
                if (r <= 1)
                {
                    image.Height = Unit.FromCentimeter(maxHeight);
                }
                else if (!detail.IsWide())
                {
                    image.Width = Unit.FromCentimeter(cellWidth - 0.125);
                }
                else
                {
                    if (r <= 2)
                    {
                        image.Height = Unit.FromCentimeter(maxHeight);
                    }
                    else
                    {
                        image.Width = Unit.FromCentimeter(2 * cellWidth - 0.125);
                    }
                }
            }
            else
            {
                using (StreamWriter sw = new StreamWriter(@"C:\DFiles\detailsFailed.txt", true))
                {
                    sw.WriteLine("detail.Detail.imagePath : " + detail.Detail.imagePath);
                }
            }
        }

        /// <summary>
        /// Both columns use the same width entry; the title goes in the first header cell only,
        /// with no merge.
        /// </summary>
        protected override void DisplayHeader(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("ConstructionDetails", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("ConstructionDetails", 0), ParagraphAlignment.Left);

            var row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom, false);
            row[0].AddParagraph(Language.CONSTRUCTIONDETAILS);
        }
    }

    public class CoverConstructionDetailsStrategy : ConstructionDetailsStrategy
    {
        /// <summary>
        /// Three slots per row, and a thin grey line on the top and bottom edges of each image row.
        /// </summary>
        public CoverConstructionDetailsStrategy()
        {
            NbrColumns = 3;
            ImageBorder = new Borders()
            {
                Color = new Color(161, 161, 161),
                Width = 0.1
            };
        }

        /// <summary>
        /// Three equal columns taken from the third width entry of the same group.
        /// </summary>
        protected override void DisplayHeader(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("ConstructionDetails", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("ConstructionDetails", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("ConstructionDetails", 2), ParagraphAlignment.Left);

            var row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom, false);
            row[0].AddParagraph(Language.CONSTRUCTIONDETAILS);
        }
    }

    /// <summary>
    /// Pairs a detail with its image's pixel size, so the packer and the sizer can decide layout
    /// without reopening the file.
    /// </summary>
    public class ReportConstructionDetail
    {
        public ConstructionDetails Detail { get; set; }
        private int Width { get; set; }
        private int Height { get; set; }

        public ReportConstructionDetail(ConstructionDetails det, int w, int h)
        {
            this.Detail = det;
            this.Width = w;
            this.Height = h;
        }

        /// <summary>
        /// A detail is wide when it is more than 1.4 times as wide as tall and over 705 pixels
        /// wide. For example, 1000×600 (ratio 1.67) is wide, while 700×400 (ratio 1.75) is not,
        /// having too few pixels across.
        /// </summary>
        public bool IsWide()
        {
            return this.Ratio() > 1.4 && this.Width > 705;
        }

        /// <summary>
        /// Uses double division, so a zero height gives infinity instead of throwing.
        /// </summary>
        public double Ratio()
        {
            return (double)this.Width / (double)this.Height;
        }
    }
}
