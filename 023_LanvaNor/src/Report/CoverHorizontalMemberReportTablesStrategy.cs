/*
 * Builds the member report tables for a horizontal member on a cover-page report. It differs from
 * the horizontal strategy in two places: the construction details table is dropped, and the notes
 * table gains one informational note that lists the detail ids and refers the reader to the cover
 * page.
 */
using System.Collections.Generic;
using System.Linq;
using LanvaNor.Models;
using LanvaNor.Tables;
using RenteVio;
using QuabeVoResources.Language;

namespace LanvaNor.Report
{
    public class CoverHorizontalMemberReportTablesStrategy : HorizontalMemberReportTablesStrategy
    {
        public CoverHorizontalMemberReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData) : base(reportGeneralInformation, memberReportData)
        {
        }

        /// <summary>
        /// No construction details table is built here; AddNotesTable points to the cover page in
        /// its place.
        /// </summary>
        public override TableStrategy AddConstructionDetailsTable()
        {
            return null;
        }

        public override TableStrategy AddNotesTable()
        {
            var notes = new List<Note>();
            // The solution notes are copied into a new list, so the added note does not change
            // Solution.noteColl.
            notes.AddRange(MemberReportData.Solution.noteColl);
            string constructionDetailsDetailIds = "";
            // This uses the same imageFileName ordering as the base details table, so the ids come
            // out in that order; each name must be non-empty for the first-character test.
            foreach (var construction in MemberReportData.Member.constructiondetailsColl.OrderBy(x => x.imageFileName))
            {
                if (construction.imageFileName[0] == '(')
                {
                    // Length is the text between the parentheses: for "(A12)x.png", IndexOf(')')
                    // is 4, so Substring(1, 3) gives "A12".
                    int detailIdIndex = construction.imageFileName.IndexOf(')') - 1;
                    constructionDetailsDetailIds += construction.imageFileName.Substring(1, detailIdIndex) + ", ";
                }
            }
            // These two trims turn "A12, B3, " into "A12, B3".
            constructionDetailsDetailIds = constructionDetailsDetailIds.TrimEnd();
            constructionDetailsDetailIds = constructionDetailsDetailIds.TrimEnd(',');

            if (!string.IsNullOrEmpty(constructionDetailsDetailIds))
            {
                var note = new Note()
                {
                    messageType = Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL,
                    includeInMemberReportDesignNotes = true,
                    strText = LanguageUtils.GetByteArray(Resources.Web.SeeReportCoverPageForDetails + " " + constructionDetailsDetailIds)
                };
                notes.Add(note);
            }

            return new NotesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Notes = notes,
                Type = TableType.Notes
            };
        }
    }
}
