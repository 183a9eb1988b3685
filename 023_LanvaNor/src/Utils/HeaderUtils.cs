/*
 * Fills MigraDoc page headers for member reports. It builds a product title table, a member
 * description table and a project information table whose rows depend on the report type, and it
 * appends " | "-separated summary text for horizontal and vertical members. Each header method
 * adds a new table to the header it is given, so the call order sets the vertical order of the
 * header lines. Column widths come from a ColumnWidths lookup keyed by header line name and column
 * index. InitSection sets the page geometry, with a top margin chosen per report type to leave
 * room for that header. Instances hold no state, and Instance returns a new object on each call.
 */
using BCUnits;
using System;
using System.Collections.Generic;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Models;
using AlveRen;

namespace LanvaNor.Utils
{
    public class HeaderUtils
    {
        public static HeaderUtils Instance()
        {
            return new HeaderUtils();
        }

        public void GetHeaderLine1(HeaderFooter pHeader, ColumnWidths pWidths, MemberReportData pData, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            Table headerFirstLine = pHeader.AddTable();

            headerFirstLine.BottomPadding = Unit.FromCentimeter(0.12);
            headerFirstLine.TopPadding = Unit.FromCentimeter(0.15);

            headerFirstLine.Style = "Heading1";

            // The title text is the ply wording followed by the product text.
            String strPlies, strProduct, strTotalString;
            int iColumnIndex;
            // Counts 1 to 4 become words, and any other count becomes "(n)".
            strPlies = pData.Member.product.plies.ToString();
            switch (pData.Member.product.plies)
            {
                case 1:
                    strPlies = Resources.Language.SINGLE;
                    break;
                case 2:
                    strPlies = Resources.Language.DOUBLE;
                    break;
                case 3:
                    strPlies = Resources.Language.TRIPLE;
                    break;
                case 4:
                    strPlies = Resources.Language.QUADRUPLE;
                    break;
                default:
                    strPlies = String.Format("({0})", pData.Member.product.plies);
                    break;
            }

            // A rotated product is labelled as plank. A single ply drops its ply word, giving just
            // the plank label.
            if (pData.Member.product.isRotated)
            {
                strPlies = pData.Member.product.plies == 1 ? "" : strPlies;
                strPlies = Resources.Web.PLANK + " " + strPlies;
            }

            strProduct = pData.ProductDisplayString();

            // When cut dimensions exist, the product text becomes the cut width x depth in
            // imperial units with 4 decimals, plus the series text. A trailing "*" marks the
            // modified product.
            if (pData.Member.horizontalMemberPayload != null && pData.Member.horizontalMemberPayload.modifiedProductData != null)
            {
                var width = UnitUtils.GetLength(pData.Member.horizontalMemberPayload.modifiedProductData.widthAfterCut, false, 4);
                var depth= UnitUtils.GetLength(pData.Member.horizontalMemberPayload.modifiedProductData.depthAfterCut, false, 4);
                strProduct = width + " x " + depth + " " 
                    + pData.ProductSeriesText() + "*";
            }

            strTotalString = String.Format("{0} {1}", strPlies, strProduct);
            // Measures the rendered width of the title in the Heading1 font to decide the column
            // layout.
            double dRowStrLen = LanguageUtils.GetTextSize(strTotalString, headerFirstLine.Document.Styles[headerFirstLine.Style].Font);

            iColumnIndex = 0;

            // Text narrower than width slot 2 goes in a single centered column of width slot 0.
            // Wider text goes in the second of two columns, using slots 3 and 1, where it is
            // left-aligned.
            if(dRowStrLen < pWidths.Get("HeaderLine1", 2))
                TableUtils.AddColumn(headerFirstLine, pWidths.Get("HeaderLine1", 0), ParagraphAlignment.Center);
            else
            {
                TableUtils.AddColumn(headerFirstLine, pWidths.Get("HeaderLine1", 3), ParagraphAlignment.Center);
                TableUtils.AddColumn(headerFirstLine, pWidths.Get("HeaderLine1", 1), ParagraphAlignment.Left);
                iColumnIndex = 1;
            }

            Row row = headerFirstLine.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;
            // iColumnIndex points at the column that holds the text in the chosen layout.
            row[iColumnIndex].AddParagraph(strTotalString);
        }


        public void GetHeaderLine2(HeaderFooter pHeader, ColumnWidths pWidths, MemberReportData pData, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            Table headerSecondLine = pHeader.AddTable();
            headerSecondLine.Style = "Heading2";
            headerSecondLine.BottomPadding = Unit.FromCentimeter(0.04);
            MigraDocCore.DocumentObjectModel.Font font1 = pHeader.Document.Styles[headerSecondLine.Style].Font;
            double columnWidth = pWidths.Get("HeaderLine2", 0);
            TableUtils.AddColumn(headerSecondLine, columnWidth, ParagraphAlignment.Center);
            Row rowSecondLine = headerSecondLine.AddRow();
            Paragraph par = rowSecondLine[0].AddParagraph();
            var text = "";
            text += pData.Member.strMemberDescription;
            if(!string.IsNullOrEmpty(pData.Member.strUsage))
            {
                text += " (" + pData.Member.strUsage + ")";
                // The description with its usage in parentheses is truncated to the column width
                // minus 100, using the overload with the extra argument 1. The method then returns
                // so the text is not added twice.
                par.AddText(LanguageUtils.TruncateWithEllipsis(text, columnWidth - 100, 1, font1));
                return;
            }

            // Without a usage, the bare description is truncated to the same width.
            var trun = LanguageUtils.TruncateWithEllipsis(text, columnWidth - 100, font1);
            par.AddText(trun);
        }

        public void GetHeaderProjectInfo(HeaderFooter pHeader, ColumnWidths pWidths, MemberReportData pData, ReportGeneralInformation pReportGeneralInformation, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            // A cover page report gets a two-column table: a description row, then a row merged
            // across both columns for the cover-page note, with a 1.5 bottom rule.
            if (pReportType == LanvaNor.Report.ReportUtils.ReportType.COVERPAGEREPORT)
            {
                Table tableProject = pHeader.AddTable();

                double colmn = pWidths.Get("HeaderProjectInfo", 4);

                TableUtils.AddColumn(tableProject, pWidths.Get("HeaderProjectInfo", 0), ParagraphAlignment.Left);
                TableUtils.AddColumn(tableProject, colmn, ParagraphAlignment.Left);


                tableProject.Format.SpaceAfter = Unit.FromCentimeter(0.05);
                Font normal = pHeader.Document.Styles["Normal"].Font;

                Row row0 = tableProject.AddRow();

                row0[0].AddParagraph(Resources.Language.DESCRIPTION_REPORT_HEADER);
                // Blank notes leave the value cell empty.
                if (!String.IsNullOrWhiteSpace(pData.Member.strUserNotesDescription))
                    row0[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(pData.Member.strUserNotesDescription, colmn - 10, normal));

                row0 = tableProject.AddRow();
                row0[0].MergeRight = 1;
                row0[0].AddParagraph(Resources.Web.ThisReportIncludesACoverPage);
                row0.Borders.Bottom.Width = 1.5;
            }
            else
            {
                AnalysisProblems.Project project = pReportGeneralInformation.AnalysisProblems.project;
                Font normal = pHeader.Document.Styles["Normal"].Font;
                // A missing project is replaced by an empty one. Every field then fails its
                // whitespace test and its value cell stays empty.
                if (project == null)
                    project = new AnalysisProblems.Project();

                Table tableProject = pHeader.AddTable();

                double column1 = pWidths.Get("HeaderProjectInfo", 1);
                double column3 = pWidths.Get("HeaderProjectInfo", 3);

                TableUtils.AddColumn(tableProject, pWidths.Get("HeaderProjectInfo", 0), ParagraphAlignment.Left);
                TableUtils.AddColumn(tableProject, pWidths.Get("HeaderProjectInfo", 1), ParagraphAlignment.Left);
                TableUtils.AddColumn(tableProject, pWidths.Get("HeaderProjectInfo", 2), ParagraphAlignment.Left);
                TableUtils.AddColumn(tableProject, column3, ParagraphAlignment.Left);

                tableProject.Format.SpaceAfter = Unit.FromCentimeter(0.05);

                Row row0 = tableProject.AddRow();
                // The build number is 0 when there is no solution.
                row0[0].AddParagraph(Resources.Language.BUILD + " " + (pData.Solution != null ? pData.Solution.buildNumber : 0));
                // The engineering report stops after the build row, so the rule goes under it. The
                // member report puts its rule under the last row instead.
                if (pReportType == LanvaNor.Report.ReportUtils.ReportType.ENGINEERINGREPORT)
                    row0.Borders.Bottom.Width = 1.5;

                // Label and value cells alternate: columns 0 and 2 hold labels, and columns 1 and
                // 3 hold values truncated to their column width minus 10.
                if (pReportType == LanvaNor.Report.ReportUtils.ReportType.MEMBERREPORT)
                {
                    Row row1 = tableProject.AddRow();
                    row1[0].AddParagraph(Resources.Language.JOBNAME_REPORT_HEADER);
                    if (!String.IsNullOrWhiteSpace(project.name))
                        row1[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.name, column1 - 10, normal));
                    row1[2].AddParagraph(Resources.Language.FILENAME_REPORT_HEADER);
                    if (!String.IsNullOrWhiteSpace(project.jobDescription))
                        row1[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.jobDescription, column3 - 10, normal));

                    Row row2 = tableProject.AddRow();
                    row2[0].AddParagraph( Resources.Language.ADDRESS_REPORT_HEADER);
                    if (!String.IsNullOrWhiteSpace(project.address))
                        row2[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.address, column1 - 10, normal));
                    row2[2].AddParagraph(Resources.Language.DESCRIPTION_REPORT_HEADER);
                    // For a Framer source, the description shows the member name with "__" turned
                    // into a backslash, ahead of the user notes.
                    if (pReportGeneralInformation.IsSourceFramer())
                    {
                        row2[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(pData.Member.memberName.Replace("__", "\\"), column3 - 10, normal));
                    }
                    else if (!String.IsNullOrWhiteSpace(pData.Member.strUserNotesDescription))
                    {
                        row2[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(pData.Member.strUserNotesDescription, column3 - 10, normal));
                    }

                    Row row3 = tableProject.AddRow();

                    // The label for this row depends on the IsUS setting.
                    if (pReportGeneralInformation.IsUS)
                    {
                        row3[0].AddParagraph(Resources.Language.CITYSTATEZIP_REPORT_HEADER);
                    }
                    else
                    {
                        row3[0].AddParagraph(Resources.Language.CITYPROVINCEPOSTALCODE_REPORT_HEADER);
                    }

                    String cityStateZip = "";
                    // City, state and zip are truncated to about 72.5%, 9.2% and 18.3% of column
                    // 1, which together fill the column.
                    if (!String.IsNullOrWhiteSpace(project.city))
                        cityStateZip = cityStateZip +  LanguageUtils.TruncateWithEllipsis(project.city, column1 *0.725, normal) + ", ";
                    if (!String.IsNullOrWhiteSpace(project.state))
                        cityStateZip = cityStateZip + LanguageUtils.TruncateWithEllipsis(project.state, column1 * 0.09166, normal) + ", ";
                    // Without a zip, the trailing ", " is cut. Example: city "A" and state "B"
                    // build "A, B, ", which becomes "A, B". If every part is blank, the string
                    // stays empty.
                    if (!String.IsNullOrWhiteSpace(project.zip))
                        cityStateZip += LanguageUtils.TruncateWithEllipsis(project.zip, column1 * 0.18334, normal);
                    else if (!String.IsNullOrWhiteSpace(cityStateZip))
                        cityStateZip = cityStateZip.Remove(cityStateZip.Length - 2);
                    row3[1].AddParagraph(cityStateZip);
                    row3[2].AddParagraph(Resources.Language.SPECIFIER_REPORT_HEADER);
                    if (!String.IsNullOrWhiteSpace(project.specifier))
                        row3[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.specifier, column3 - 10, normal));

                    Row row4 = tableProject.AddRow();
                    row4[0].AddParagraph().AddText(Resources.Web.CUSTOMER_REPORT_HEADER);
                    if (!String.IsNullOrWhiteSpace(project.customer))
                        row4[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.customer, column1 - 10, normal));
                    row4[2].AddParagraph(Resources.Language.DESIGNER_REPORT_HEADER);
                    if (!String.IsNullOrWhiteSpace(project.designer))
                        row4[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.designer, column3 - 10, normal));

                    Row row5 = tableProject.AddRow();
                    row5[0].AddParagraph(Resources.Language.CODEREPORTS_REPORT_HEADER);
                    row5[1].AddParagraph( pData.ProductCodeName());
                    row5[2].AddParagraph(Resources.Language.COMPANY_REPORT_HEADER);
                    if (!String.IsNullOrWhiteSpace(project.company))
                        row5[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.company, column3 - 10, normal));
                    row5.Borders.Bottom.Width = 1.5;
                }
            }
        }

        /// <summary>
        /// Writes "service condition | span count | cantilever text" into the paragraph. The
        /// member-type methods below then append to it.
        /// </summary>
        public void GetHorizontalSpecificInfo(ref Paragraph pPar, MemberReportData pData, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            List<Support> supports = pData.Member.horizontalMemberPayload.supportColl;
            double memberLength = pData.Member.horizontalMemberPayload.length;

            String strServiceCondition = LanguageUtils.ServiceCondition(pData.Member.serviceLevelEnum);

            // Spans default to 1 when there are no supports or the member is fully supported. In
            // those cases the support geometry is not counted.
            int spans = 1;
            String strSpanCount = "";

            if (supports.Count > 0 && !pData.Member.horizontalMemberPayload.fullySupported)
                spans = BearingUtils.GetSpanCount(supports, memberLength);

            strSpanCount = LanguageUtils.SpanCount(spans);

            // The cantilever flags are computed even when the span count was not. An empty support
            // list gives false for both.
            String strLeftRight = LanguageUtils.LeftRightCantilever(BearingUtils.HasLeftCantilever(supports), BearingUtils.HasRightCantilever(supports, memberLength));

            pPar.AddText(String.Format("{0} | {1} | {2}", strServiceCondition, strSpanCount, strLeftRight));
        }

        private string GetOCS(MemberReportData pData, ReportGeneralInformation pReportGeneralInformation)
        {
            return UnitUtils.GetReportOCS(pData.Member.product.onCenterSpacing, pReportGeneralInformation.IsMetric, true); 
        }

        private string GetRepetitive(MemberReportData pData, ReportGeneralInformation pReportGeneralInformation)
        {
            // A missing floor performance block counts as non-repetitive.
            return (
                (pData.Member.horizontalMemberPayload.floorPerformance != null &&
                        pData.Member.horizontalMemberPayload.floorPerformance.repetitive) ?
                Resources.Language.REPETITIVE : Resources.Language.NONREPETITIVE);
        }

        private string GetSlope(MemberReportData pData, ReportGeneralInformation pReportGeneralInformation)
        {
            // The slope is narrowed to float. The last argument is false in every call from this
            // class.
            return LanguageUtils.Slope((float)pData.Member.horizontalMemberPayload.slope, pReportGeneralInformation.IsMetric, pReportGeneralInformation.IsUS, false);
        }

        /// <summary>
        /// Every part begins with " | " so it continues the text already in the paragraph. The
        /// glued-and-nailed label is added only for that decking attachment.
        /// </summary>
        public void GetHorizontalJoistSpecificInfo(ref Paragraph pPar, MemberReportData pData, ReportGeneralInformation pReportGeneralInformation, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            if (pData.Member.horizontalMemberPayload.floorPerformance != null && pData.Member.horizontalMemberPayload.floorPerformance.deckingAttachment == DeckingAttachmentTypeEnum.DAT_GLUEDANDNAILED)
            {
                pPar.AddText(String.Format(" | {0} | {1} | {2}", GetOCS(pData, pReportGeneralInformation), GetRepetitive(pData, pReportGeneralInformation), Resources.Web.GLUEDANDNAILED));
            }
            else
            {
                pPar.AddText(String.Format(" | {0} | {1}", GetOCS(pData, pReportGeneralInformation), GetRepetitive(pData, pReportGeneralInformation)));
            }
        }
        /// <summary>
        /// Rafters always show spacing, repetition and slope.
        /// </summary>
        public void GetHorizontalRafterSpecificInfo(ref Paragraph pPar, MemberReportData pData, ReportGeneralInformation pReportGeneralInformation, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            pPar.AddText(String.Format(" | {0} | {1} | {2}", GetOCS(pData, pReportGeneralInformation), GetRepetitive(pData, pReportGeneralInformation), GetSlope(pData, pReportGeneralInformation)));
        }

        /// <summary>
        /// For roof beams, the glued-and-nailed label takes the slope's place when decking is glued
        /// and nailed. Otherwise the slope is shown.
        /// </summary>
        public void GetHorizontalRoofBeamSpecificInfo(ref Paragraph pPar, MemberReportData pData, ReportGeneralInformation pReportGeneralInformation, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            if (pData.Member.horizontalMemberPayload.floorPerformance != null && pData.Member.horizontalMemberPayload.floorPerformance.deckingAttachment == DeckingAttachmentTypeEnum.DAT_GLUEDANDNAILED)
            {
                pPar.AddText(String.Format(" | {0} | {1} | {2}", GetOCS(pData, pReportGeneralInformation), GetRepetitive(pData, pReportGeneralInformation), Resources.Web.GLUEDANDNAILED));
            }
            else
            {
                pPar.AddText(String.Format(" | {0} | {1} | {2}", GetOCS(pData, pReportGeneralInformation), GetRepetitive(pData, pReportGeneralInformation), GetSlope(pData, pReportGeneralInformation)));
            }
        }

        /// <summary>
        /// Writes the service condition and the length with 3 decimals, in millimetres for metric
        /// reports and inches otherwise.
        /// </summary>
        public void GetVerticalSpecificInfo(ref Paragraph pPar, MemberReportData pData, ReportGeneralInformation pReportGeneralInformation, LanvaNor.Report.ReportUtils.ReportType pReportType)
        {
            BCUnits.BCUnitTool.UnitsType typeUnits = BCUnits.BCUnitTool.UnitsType.kInchesFmt;
            if (pReportGeneralInformation.IsMetric)
                typeUnits = BCUnits.BCUnitTool.UnitsType.kMmFmt;

            int decimals = 3;
            String strLength = BCUnits.BCUnitTool.GetString(pData.Member.verticalMemberPayload.length, typeUnits, decimals, true, true);
            String strServiceCondition = LanguageUtils.ServiceCondition(pData.Member.serviceLevelEnum);

            pPar.AddText(String.Format("{0} | {1}", strServiceCondition, strLength));
            // Only 3D truss chords add spacing and repetition, and repetition is read from the
            // vertical payload rather than from floor performance.
            if (pData.Member.verticalMemberPayload.columnUsage == VerticalMemberPayloadDTO.ColumnUsageEnum.TRUSS_CHORD_3D)
            {
                String strOCS = UnitUtils.GetReportOCS(pData.Member.product.onCenterSpacing, pReportGeneralInformation.IsMetric, true);
                String strRepetive = pData.Member.verticalMemberPayload.repetitive ? Resources.Language.REPETITIVE : Resources.Language.NONREPETITIVE;
                pPar.AddText(String.Format(" | {0} | {1}", strOCS, strRepetive));
            }
        }

        /// <summary>
        /// The top margin in centimetres is 4.5 for the member report, whose header has the most
        /// rows, 3.2 for the cover page and 2.55 for the engineering report. Any other type keeps
        /// 4.5.
        /// </summary>
        public void InitSection(Section pSection, LanvaNor.Report.ReportUtils.ReportType pReportType = LanvaNor.Report.ReportUtils.ReportType.MEMBERREPORT)
        {
            double dMarginTop = 4.5;
            if (pReportType == LanvaNor.Report.ReportUtils.ReportType.COVERPAGEREPORT)
                dMarginTop = 3.2;
            if (pReportType == LanvaNor.Report.ReportUtils.ReportType.ENGINEERINGREPORT)
                dMarginTop = 2.55;

            PageSetup pageSetup = pSection.PageSetup;
            pageSetup.PageFormat = PageFormat.Letter;
            pageSetup.TopMargin = Unit.FromCentimeter(dMarginTop);
            pageSetup.HeaderDistance = Unit.FromCentimeter(0.5);
            pageSetup.Orientation = Orientation.Portrait;
            pageSetup.LeftMargin = Unit.FromCentimeter(0.75);
            pageSetup.RightMargin = Unit.FromCentimeter(0.75);
            pageSetup.BottomMargin = Unit.FromCentimeter(1.5);
            pageSetup.FooterDistance = Unit.FromCentimeter(0.5);
        }
    }
}
