/*
 * Builds a one-row table describing how a sloped member's end is cut: cut label, slope, fascia
 * depth, horizontal length and the resulting product length. Callers set Slope, MemberLength,
 * MemberDepth, EndCut and the inherited ReportGeneralInformation before calling DisplayTable.
 */
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Resources;
using LanvaNor.Models;
using LanvaNor.Utils;
using System;
using static AlveRen.HorizontalMemberPayloadDTO.EndCut;
using static AlveRen.HorizontalMemberPayloadDTO.EndCut.SquareCutEnum;

namespace LanvaNor.Tables
{
    public class SlopeCutLengthStrategy : TableStrategy
    {
        public Double Slope { get; set; }
        public double MemberLength { get; set; }
        public double MemberDepth { get; set; }

        public HorizontalMemberPayloadDTO.EndCut EndCut { get; set; }

        public override void DisplayTable(Table table)
        {
            // If the slope is zero or negative, or EndCut is null, no columns or rows are added,
            // so the table stays empty.
            if (Slope > 0 && EndCut != null)
            {
                DisplayHeader(table);
                AddSlopeRow(table.AddRow());
            }
        }

        private void AddSlopeRow(Row row)
        {
            // The flag is true for SQUARE_CUT. It picks the cut label below and the fallback used
            // for fascia depth.
            Boolean bPlumbCut = (EndCut.SquareCut == SquareCutEnum.SQUARE_CUT);
            Paragraph paragraph1 = row[0].AddParagraph();
            if (bPlumbCut)
                paragraph1.AddText(Language.SQUARECUT);
            else
                paragraph1.AddText(Language.PLUMBCUT);
            paragraph1.AddText(Language.WITH);
            if (EndCut.BirdsMouthCut == BirdsMouthCutEnum.BIRDS_MOUTH_CUT)
                paragraph1.AddText(Language.BIRDSMOUTHSEATCUT);
            else
                paragraph1.AddText(Language.HANGERTODBLTOPPLATE);

            row[1].AddParagraph(LanguageUtils.Slope((float)Slope, ReportGeneralInformation.IsMetric, ReportGeneralInformation.IsUS));

            double dFasciaDepth = EndCut.FacialDepth;

            // A FacialDepth of 0 means the depth is derived. It equals MemberDepth when the flag
            // is set, and otherwise MemberDepth / cos(Slope). Math.Cos reads Slope as radians, so
            // with depth 10 and cos 0.8 this gives 12.5.
            if (dFasciaDepth == 0)
                dFasciaDepth = bPlumbCut ? MemberDepth : MemberDepth / Math.Cos(Slope);

            row[2].AddParagraph(UnitUtils.GetLength(dFasciaDepth, ReportGeneralInformation.IsMetric, 4));
            row[3].AddParagraph(UnitUtils.GetLocation(MemberLength, ReportGeneralInformation.IsMetric));

            row[4].AddParagraph(UnitUtils.GetLocation(GetTotalProductLength(Slope, dFasciaDepth, MemberDepth, MemberLength, EndCut.SquareCut), ReportGeneralInformation.IsMetric));
        }

        /// <summary>
        /// For PLUMB_CUT the length is L/cos(a) + D·tan(a) − (D/cos(a) − fascia)·sin(a). With
        /// L=100, D=10, cos 0.8, sin 0.6, tan 0.75 and fascia 10, that is 125 + 7.5 − (12.5−10)·0.6
        /// = 131. For SQUARE_CUT the length is L/cos(a), which is 125 here. Any other cut returns L
        /// unchanged.
        /// </summary>
        private double GetTotalProductLength(double dAngle, double dFasciaDepth, double dMemberDepth, double dLength, SquareCutEnum nCutType)
        {
            switch (nCutType)
            {
                case PLUMB_CUT:     // plumb cut

                    double dTipLength = dMemberDepth * Math.Tan(dAngle);
                    double dBodyLength = dLength / Math.Cos(dAngle);
                    double depthChange = ((dMemberDepth / Math.Cos(dAngle)) - dFasciaDepth) * Math.Sin(dAngle);

                    return dBodyLength + dTipLength - depthChange;

                case SQUARE_CUT:
                    return dLength / Math.Cos(dAngle);
            }
            return dLength;
        }

        /// <summary>
        /// Adds the five SlopeCutSummary columns and a header row. This must run before any data
        /// row is added, because the rows index into these columns.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("SlopeCutSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("SlopeCutSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("SlopeCutSummary", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("SlopeCutSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("SlopeCutSummary", 4), ParagraphAlignment.Left);

            Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, true, false, VerticalAlignment.Bottom, false);

            headerRow[0].AddParagraph(Language.SLOPEANDCUTLENGTH);
            headerRow[1].AddParagraph(Language.SLOPE);
            headerRow[2].AddParagraph(Web.FASCIADEPTH);
            headerRow[3].AddParagraph(Language.HORIZLENGTH);
            headerRow[4].AddParagraph(Language.PRODUCTLENGTH);
        }
    }
}
