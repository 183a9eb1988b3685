/*
 * Builds the notch and bevel cut details table of a member report from the member's supports.
 * DisplayTable keeps only supports whose notchBevel is not NB_NONE. When at least one remains, it
 * adds the four columns and two header rows through DisplayHeader, then one row per support
 * through AddNotchRow, in Supports list order. Each row's geometry comes from NotchBevelUtils,
 * which turns the support into a Notch and gives its cut length and design depth from Member and
 * ProductDepth, while MemberLength places right-end cuts. Lengths print with no decimals in metric
 * reports and with four otherwise.
 */
namespace LanvaNor.Tables
{
    using QualaRio.Utils;

    using BCCalcResources.Resources;

    using AlveRen;

    using MigraDocCore.DocumentObjectModel;
    using MigraDocCore.DocumentObjectModel.Shapes;
    using MigraDocCore.DocumentObjectModel.Tables;

    using System.Collections.Generic;
    using System.Linq;

    using Notch = AlveRen.Notch;

    /// <summary>
    /// Display the notches and bevels.
    /// </summary>
    public class NotchBevelStrategy : TableStrategy
    {
        /// <summary>
        /// Member payload passed to NotchBevelUtils for each row's cut length and design depth.
        /// </summary>
        public MemberPayload Member { get; set; }

        public List<Support> Supports { get; set; }

        /// <summary>
        /// Full member length; a cut at the right end is located by subtracting the cut length from
        /// this value.
        /// </summary>
        public double MemberLength { get; set; }

        /// <summary>
        /// Product depth handed to NotchBevelUtils when it works out the cut length and the design
        /// depth.
        /// </summary>
        public double ProductDepth { get; set; }

        public bool IsSlopedRoofBeamOrRafter { get; set; }

        public double Slope { get; set; }

        public override void DisplayTable(Table table)
        {
            // Filtering first means a member without notches or bevels adds no columns and no rows
            // at all.
            List<Support> notchesBevels = Supports.Where(s => s.notchBevel != Support.NotchBevelEnum.NB_NONE).ToList();

            if (notchesBevels.Any())
            {
                DisplayHeader(table);

                foreach (Support notch in notchesBevels)
                {
                    this.AddNotchRow(table.AddRow(), notch);
                }
            }
        }

        private void AddNotchImage(Table table, IEnumerable<Support> notchesBevels)
        {
            notchesBevels = notchesBevels.OrderBy(x => x.start);
            Row row = table.AddRow();
            row.TopPadding = Unit.FromCentimeter(0.5);
            row.BottomPadding = Unit.FromCentimeter(0.5);
            int i = 0;
            foreach (Support notch in notchesBevels)
            {
                bool bLeft = notch.start == 0;
                string imageName = bLeft ? "left_" : "right_";
                string locationStr = "";
                string type = "";
                string rightBeamEWAmple = "";
                switch (notch.notchBevel)
                {
                    case Support.NotchBevelEnum.NB_NOTCH:
                        type = "notch";
                        locationStr = notch.notchLocation == Support.SupportConfigurationTypeEnum.BOTTOM_IN ?
                                          "bottom_" :
                                          "";
                        break;
                    case Support.NotchBevelEnum.NB_BEVEL:
                        type = "bevel";
                        break;
                    case Support.NotchBevelEnum.NB_NONE:
                        continue;
                }

                if (this.IsSlopedRoofBeamOrRafter)
                {
                    if ((bLeft && notch.notchBevel == Support.NotchBevelEnum.NB_BEVEL)
                        || (bLeft && notch.notchBevel == Support.NotchBevelEnum.NB_NOTCH && notch.notchLocation == Support.SupportConfigurationTypeEnum.BOTTOM_IN)
                        || (!bLeft && notch.notchBevel == Support.NotchBevelEnum.NB_NOTCH && notch.notchLocation == Support.SupportConfigurationTypeEnum.BOTTOM_IN))
                    {
                        rightBeamEWAmple = "_RBeamAndRafter";
                    }
                }

                string imageFile = string.Format("{0}{1}{2}{3}.png", imageName, locationStr, type, rightBeamEWAmple);
                row[i].MergeRight = 1;
                Paragraph par = row[i].AddParagraph();
                par.Format.LeftIndent = i == 0 ? Unit.FromCentimeter(0.3) : Unit.FromCentimeter(1.5);
                Image pic = par.AddImage(DocumentUtils.GetAssemblyDirectory() + @"\Images\NotchBevel\" + imageFile);
                pic.LockAspectRatio = true;
                pic.Height = Unit.FromCentimeter(3.3);
                i += 2;
            }
        }

        protected override void DisplayHeader(Table table)
        {
            // Four columns with widths read from the NotchBevelSummary entry at indexes 0 to 3;
            // AddNotchRow fills cells 0 to 3, so the column count must stay at four.
            TableUtils.AddColumn(table, this._widths.Get("NotchBevelSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("NotchBevelSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("NotchBevelSummary", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("NotchBevelSummary", 3), ParagraphAlignment.Left);

            Row row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, false, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);
            row[0].AddParagraph(Language.NOTCHBEVELCUTDETAILS);
            // MergeRight of 3 spans the title over the three cells to its right, so it covers all
            // four columns.
            row[0].MergeRight = 3;

            Row row1 = table.AddRow();
            TableUtils.InitHeaderRow(row1, false, true, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);
            row1[0].AddParagraph(Web.LOCATION);
            row1[1].AddParagraph(Language.TYPE);
            row1[2].AddParagraph(Language.DIMENSIONS);
            row1[3].AddParagraph(Language.DESIGNDEPTH);
        }

        /// <summary>
        /// Fills one data row: location, type with pattern, dimensions text and design depth, all
        /// formatted in the report's unit system.
        /// </summary>
        private void AddNotchRow(Row row, Support support)
        {
            // A support starting at 0 is taken as the left end; any other start is treated as the
            // right end and selects the RBEARING position for the length calculation.
            bool left = support.start == 0;
            Notch notch = NotchBevelUtils.ConvertFromSupport(support);
            double length = NotchBevelUtils.GetNotchLength(notch, Member, ProductDepth, left ? Notch.EnumNotchPosition.LBEARING : Notch.EnumNotchPosition.RBEARING);
            int decimalToShow = ReportGeneralInformation.IsMetric ? 0 : 4;

            string str = "";
            string notchStr = "";
            string heelBevelStr = "";
            string pattern = "";

            // Design depth also depends on the support's own bearing length, supportLength, not
            // only on the notch and member.
            double designDepth = NotchBevelUtils.GetDesignDepth(notch, Member, support.supportLength, ProductDepth);
         
            // Only notch and bevel set text here; any other value leaves str and notchStr empty.
            switch (support.notchBevel)
            {
                case Support.NotchBevelEnum.NB_NOTCH:
                    notchStr = $"{Language.DEPTH}: {UnitUtils.GetLength(support.notchingHeight, ReportGeneralInformation.IsMetric, decimalToShow)}";
                    str = Language.NOTCH;
                    break;
                case Support.NotchBevelEnum.NB_BEVEL:
                    notchStr = $"{Language.HEELDEPTH}: {UnitUtils.GetLength(support.heelDepth, ReportGeneralInformation.IsMetric, decimalToShow)}";
                    heelBevelStr = $"{Language.BEVELSLOPE}: {LanguageUtils.Slope(support.bevelSlope, ReportGeneralInformation.IsMetric, ReportGeneralInformation.IsUS, false)}";
                    str = Language.BEVEL;
                    break;
            }

            // Locations other than bottom-in and top-in leave the pattern empty, so the type cell
            // ends in a bare ' - '.
            switch (support.notchLocation)
            {
                case Support.SupportConfigurationTypeEnum.BOTTOM_IN:
                    pattern = Language.BOTTOM;
                    break;
                case Support.SupportConfigurationTypeEnum.TOP_IN:
                    pattern = Language.TOP;
                    break;
            }

            // Worked example: with MemberLength 240 and a cut length of 6, a left cut is reported
            // at 6 and a right cut at 234.
            double position = left ? 0 + length : MemberLength - length;
            // For a notch the second dimension becomes the total length from NotchBevelUtils; for
            // a bevel heelBevelStr keeps the bevel slope set above.
            if (support.notchBevel == Support.NotchBevelEnum.NB_NOTCH)
            {
                heelBevelStr = $"{Web.TOTALLENGTH}: {UnitUtils.GetLength(length, ReportGeneralInformation.IsMetric, decimalToShow)}";
            }

            row[0].AddParagraph(UnitUtils.GetLocation(position, ReportGeneralInformation.IsMetric));
            row[1].AddParagraph($"{str} - {pattern}");

            // A top-in notch also shows the support's own notchLength between the depth and the
            // total length; every other case shows two parts.
            if (support.notchBevel == Support.NotchBevelEnum.NB_NOTCH && support.notchLocation == Support.SupportConfigurationTypeEnum.TOP_IN)
            {
                string length2Str = $"{Web.LENGTH}: {UnitUtils.GetLength(support.notchLength, ReportGeneralInformation.IsMetric, decimalToShow)}";
                row[2].AddParagraph($"{notchStr}, {length2Str}, {heelBevelStr}");
            }
            else
            {
                row[2].AddParagraph($"{notchStr}, {heelBevelStr}");
            }

            // Design depth uses the same decimal rule as the dimensions: none in metric, four
            // otherwise.
            row[3].AddParagraph(UnitUtils.GetLength(designDepth, ReportGeneralInformation.IsMetric, decimalToShow));
        }
    }
}
