/*
 * Writes a wall's design notes into a one-column table: a header row, then one cell whose single
 * paragraph carries every note, separated by line breaks. Deflection lines compare the stud and
 * header criteria with fixed code-minimum ratios of 120, 180 and 240 to choose between
 * code-minimum and user-specified wording. The design method then picks a US code name or a
 * Canadian year. US reports end with that code line, while others go on to the importance factor,
 * the code part and an optional wind note. The three deflection criteria must be set before
 * DisplayTable runs.
 */
#region Using Directives


using LanvaNor.Tables;
using LanvaNor.Utils;

using AlveRen;
using RenteVio;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Resources;

using LanvaNor.Themes;


#endregion

namespace LanvaNor.Tables.WallTables
{
    public class WallNotesStrategy : TableStrategy
    {

        #region Properties

        /// <summary>
        /// The three deflection criteria are read without null checks, while both wind calculations
        /// are tested for null before use.
        /// </summary>
        public DeflectionCriteria StudDeflection { get; set; }
        public DeflectionCriteria HeaderLiveDeflection { get; set; }
        public DeflectionCriteria HeaderTotalDeflection { get; set; }
        public MemberPayload.ImportanceFactorEnum ImportanceFactor { get; set; }
        public MemberPayload.PartNumberEnum PartNumber { get; set; }
        /// <summary>
        /// WindCalculation is reached only on the non-US path, whereas WindCalculationUS is checked
        /// whatever IsUS says.
        /// </summary>
        public WallFrontBackPressureCalculationNBCC WindCalculation { get; set; }
        public WallFrontBackPressureCalculationUS WindCalculationUS { get; set; }
		#endregion

		#region Methods

		public override void DisplayTable(Table table)
        {
            DisplayHeader(table);

            // These code-minimum ratios are compared with exact double equality, so only a stored
            // 120.0, 240.0 or 180.0 counts as the code value.
            double studDflCodeValue = 120;
            double headerDflCodeValue = 240;
            double headerTotalDflCodeValue = 180;

            // All notes go into this one paragraph in the first cell of a single body row.
            Paragraph para = table.AddRow()[0].AddParagraph();

            para.AddText(string.Format(Resources.Web.BCCALCISINTENDEDFORUSEWITHGRAVITYANDOUTOFPLANELATERALLOADINGONLY, "®"));
            para.AddLineBreak();

            // Only the stud ratio value is compared, not its dBFixDeflectionRatio flag. A ratio of
            // 120 prints the code-minimum wording with 120, and 180 prints the user-specified
            // wording with 180.
            if (StudDeflection.dFixDeflectionRatio == studDflCodeValue)
            {
                para.AddText(string.Format(
                    Resources.Web.LATERALDEFLECTIONCRITERIA,
                    Resources.Web.LATERALDEFLECTION,
                    Resources.Web.CODEMINIMUM,
                    UnitUtils.GetLOverD(studDflCodeValue),
                    Resources.Web.TOTALLOAD));
            }
            else
            {
                para.AddText(string.Format(
                    Resources.Web.LATERALDEFLECTIONCRITERIA,
                    Resources.Web.LATERALDEFLECTION,
                    Resources.Web.USERSPECIFIED,
                    UnitUtils.GetLOverD(StudDeflection.dFixDeflectionRatio),
                    Resources.Web.TOTALLOAD));
            }

            para.AddLineBreak();

            // The arbitrary maximum-deflection line and its trailing break appear only when the
            // flag is set.
            if (StudDeflection.dBMaxDeflection)
            {
                para.AddText(string.Format(
                    Resources.Web.LATERALDEFLECTIONCRITERIA,
                    Resources.Web.LATERALDEFLECTION,
                    Resources.Web.ARBITRARY,
                    UnitUtils.GetLength(StudDeflection.dMaxDeflection, ReportGeneralInformation.IsMetric, 3),
                    Resources.Web.TOTALLOAD));

                para.AddLineBreak();
            }

            // User-specified wording needs both the flag and a ratio other than 180. With the flag
            // off, a stored 360 still prints the code minimum of 180.
            if (HeaderTotalDeflection.dBFixDeflectionRatio && HeaderTotalDeflection.dFixDeflectionRatio != headerTotalDflCodeValue)
            {
                para.AddText(string.Format(
                    Resources.Web.DEFLECTIONCRITERIA,
                    Resources.Web.VERTICALDEFLECTION,
                    Resources.Web.USERSPECIFIED,
                    UnitUtils.GetLOverD(HeaderTotalDeflection.dFixDeflectionRatio),
                    Resources.Web.TOTALLOAD));
            }
            else
            {
                para.AddText(string.Format(
                    Resources.Web.DEFLECTIONCRITERIA,
                    Resources.Web.VERTICALDEFLECTION,
                    Resources.Web.CODEMINIMUM, UnitUtils.GetLOverD(headerTotalDflCodeValue),
                    Resources.Web.TOTALLOAD));
            }

            para.AddLineBreak();

            // The same rule in inverted form with 240. With the flag on and a ratio of 360, the
            // user-specified wording is printed with 360 passed to GetLOverD.
            if (!HeaderLiveDeflection.dBFixDeflectionRatio || HeaderLiveDeflection.dFixDeflectionRatio == headerDflCodeValue)
            {
                para.AddText(string.Format(
                    Resources.Web.DEFLECTIONCRITERIA,
                    Resources.Web.VERTICALDEFLECTION,
                    Resources.Web.CODEMINIMUM,
                    UnitUtils.GetLOverD(headerDflCodeValue),
                    Resources.Web.LIVELOAD));
            }
            else
            {
                para.AddText(string.Format(
                    Resources.Web.DEFLECTIONCRITERIA,
                    Resources.Web.VERTICALDEFLECTION,
                    Resources.Web.USERSPECIFIED,
                    UnitUtils.GetLOverD(HeaderLiveDeflection.dFixDeflectionRatio),
                    Resources.Web.LIVELOAD));
            }

            // The line break comes before this text, so the paragraph gets no extra break when the
            // line is absent.
            if (HeaderTotalDeflection.dBMaxDeflection)
            {
                para.AddLineBreak();
                para.AddText(string.Format(
                    Resources.Web.DEFLECTIONCRITERIA,
                    Resources.Web.VERTICALDEFLECTION,
                    Resources.Web.ARBITRARY,
                    UnitUtils.GetLength(HeaderTotalDeflection.dMaxDeflection, ReportGeneralInformation.IsMetric, 3),
                    Resources.Web.TOTALLOAD));
            }

            // When it applies, the US wind note is placed before the design-method line.
            if (WindCalculationUS != null && WindCalculationUS.isConsidered)
            {
                var windDisplayString = WindCalculationNotesUS.GetNote(WindCalculationUS, ReportGeneralInformation.AnalysisProblems.designMethodEnum);
                para.AddLineBreak();
                para.AddText(windDisplayString);
            }



            para.AddLineBreak();

            // IBC and USNDS methods set the code text, and CAN methods set the year. Any other
            // method leaves the text empty and the year at 0.
            int year = 0;
            var result = string.Empty;
            switch (ReportGeneralInformation.AnalysisProblems.designMethodEnum)
            {
                case AnalysisProblems.DesignMethodologyEnum.IBC2009:
                    result = "IBC 2009";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.IBC2012:
                    result = "IBC 2012";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.IBC2015:
                    result = "IBC 2015";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.IBC2018:
                    result = "IBC 2018";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.IBC2021:
                    result = "IBC 2021";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.IBC2024:
                    result = "IBC 2024";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.USNDS2015:
                    result = "IRC 2015";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.USNDS2018:
                    result = "IRC 2018";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.USNDS2021:
                    result = "IRC 2021";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.USNDS2024:
                    result = "IRC 2024";
                    break;

                case AnalysisProblems.DesignMethodologyEnum.CAN2010:
                    year = 2010;
                    break;

                case AnalysisProblems.DesignMethodologyEnum.CAN2015:
                    year = 2015;
                    break;

                case AnalysisProblems.DesignMethodologyEnum.CAN2020:
                    year = 2020;
                    break;

                case AnalysisProblems.DesignMethodologyEnum.CAN2025:
                    year = 2025;
                    break;
            }

            // The early return means US reports never get the importance factor, code part or
            // Canadian wind lines.
            if (ReportGeneralInformation.IsUS)
            {
                para.AddText(string.Format(Resources.Web.AnalysisbasedIBC, result));
                return;
            }

            para.AddText(string.Format(Resources.Web.BCCALCSANALYSISISBASEDONCANADIANLIMITSTATESDESIGNASPERNBCCANDCSAO86, "®", year));
            para.AddLineBreak();

            string importance = "";

            // An importance value not listed in the switch leaves the text after the colon empty.
            switch (ImportanceFactor)
            {
                case MemberPayload.ImportanceFactorEnum.IF_Low:
                    importance = Resources.Language.LOW;
                    break;

                case MemberPayload.ImportanceFactorEnum.IF_Normal:
                    importance = Resources.Language.NORMAL;
                    break;

                case MemberPayload.ImportanceFactorEnum.IF_High:
                    importance = Resources.Language.HIGH;
                    break;

                case MemberPayload.ImportanceFactorEnum.IF_Post_disaster:
                    importance = Resources.Language.POSTDISASTER;
                    break;
            }

            para.AddText(string.Format("{0}: {1}", Resources.Language.IMPORTANCEFACTOR, importance));
            // The tab keeps the importance factor and the code part on the same line.
            para.AddTab();

            string part = "";

            switch (PartNumber)
            {
                case MemberPayload.PartNumberEnum.PN_None:
                    part = Resources.Language.NONE;
                    break;

                case MemberPayload.PartNumberEnum.PN_Part9:
                    part = Resources.Language.PART9;
                    break;

                case MemberPayload.PartNumberEnum.PN_Part4:
                    part = Resources.Language.PART4;
                    break;
            }

            para.AddText(string.Format("{0}: {1}", Resources.Language.PARTCODE, part));

            // The Canadian wind note is written only when a calculation is present and marked as
            // considered. Its eight fields are passed in this order to the WindCalculationBasedOn
            // format.
            if (WindCalculation == null || !WindCalculation.isConsidered)
            {
                return;
            }

            para.AddLineBreak();

            para.AddText(string.Format(
                Resources.Web.WindCalculationBasedOn,
                WindCalculation.provinceName,
                WindCalculation.cityName,
                WindCalculation.q1Over50_psf,
                WindCalculation.terrain,
                WindCalculation.Ce,
                WindCalculation.Cei,
                WindCalculation.CgeCpe,
                WindCalculation.CgiCpi));
        }

        /// <summary>
        /// One 14.75 cm column holds the whole notes paragraph.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(
                table, MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(14.75), ParagraphAlignment.Left);

            Row header = table.AddRow();

            TableUtils.InitHeaderRow(header, true, true, false, VerticalAlignment.Bottom);

            header[0].AddParagraph(Language.NOTES);

        }

        #endregion
    }
}
