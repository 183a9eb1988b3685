/*
 * Renders the reaction summary tables of a member report: down and uplift reactions per load type,
 * and lateral wind reactions with their connection. ReactionsList wraps the reaction records and
 * finds the one that matches a bearing index, load component and lateral flag.
 * ReactionsStrategy.DisplayTable asks the subclass's HasReactions whether anything applies, builds
 * the subclass header, then calls the subclass's AddReactionRow per support. It passes the
 * support's position in Supports as the bearing index. The horizontal and lateral subclasses
 * differ in which records they test, the columns they add and how each row is filled.
 */
namespace LanvaNor.Tables
{
    using System.Collections.Generic;
    using System.Linq;

    using BCCalcResources.Resources;

    using AlveRen;

    using MigraDocCore.DocumentObjectModel;
    using MigraDocCore.DocumentObjectModel.Tables;

    /// <summary>
    /// Thin wrapper over the reaction records that the reaction tables query by bearing.
    /// </summary>
    public class ReactionsList
    {
        public ReactionsList(List<MaxReactionByLoad> reactions)
        {
            this.Reactions = reactions;
        }

        public List<MaxReactionByLoad> Reactions { get; set; }

        /// <summary>
        /// Linear scan returning the first record whose bearingIndex, loadComponentType and
        /// isLateralReaction all match, so with duplicates the first one wins. It returns null when
        /// nothing matches, and every caller then leaves the cell empty or skips the row.
        /// </summary>
        public MaxReactionByLoad GetReactionsAtBearing(int index, LoadComponentTypeEnum eComponentType, bool bLateral)
        {

            foreach (MaxReactionByLoad item in this.Reactions)
            {
                if (item.bearingIndex == index && item.loadComponentType == eComponentType && item.isLateralReaction == bLateral)
                {
                    return item;
                }
            }

            return null;
        }
    }

    public abstract class ReactionsStrategy : TableStrategy
    {
        public ReactionsList ReactionsList { get; set; }

        public List<Support> Supports { get; set; }

        public bool EnableBearingAnalysis { get; set; }

        /// <summary>
        /// Switches DisplayTable to listing supports in reverse, and the lateral table to plate
        /// names for bearings.
        /// </summary>
        public bool IsVerticalMember { get; set; }

        /// <summary>
        /// When set for a Beam or MT_JOIST, the title shows a linear load unit instead of a point
        /// load unit; it is also passed to each value's text formatting together with memberType
        /// and productOCS.
        /// </summary>
        public bool showReactionsInLineal { get; set; }

        public MemberPayload.DesignEngineMemberTypeEnum memberType { get; set; }

        public double productOCS { get; set; }

        public override void DisplayTable(Table table)
        {
            // With no applicable records nothing is added to the table, not even columns.
            if (this.HasReactions())
            {
                this.DisplayHeader(table);

                // Vertical members list every support from last to first without the bVisible
                // test, so with two supports index 1 comes before index 0. Other members go in
                // list order and skip hidden supports, but keep the list index so lookups still
                // match bearingIndex.
                if (this.IsVerticalMember)
                {
                    for (int i = this.Supports.Count - 1; i >= 0; i--)
                    {
                        this.AddReactionRow(table, this.Supports[i], i);
                    }
                }
                else
                {
                    for (int i = 0; i < this.Supports.Count; i++)
                    {
                        if (this.Supports[i].bVisible)
                        {
                            this.AddReactionRow(table, this.Supports[i], i);
                        }
                    }
                }
            }
         
        }

        /// <summary>
        /// index is the support's position in Supports and serves as the bearing index in reaction
        /// lookups.
        /// </summary>
        protected abstract void AddReactionRow(Table table, Support support, int index);

        protected abstract bool HasReactions();
    }

    public class HorizontalReactionsStrategy : ReactionsStrategy
    {
        protected override bool HasReactions()
        {
            // Any record that is not lateral counts here, whatever its load component.
            return this.ReactionsList.Reactions.Any(x => x.isLateralReaction == false);
        }

        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, this._widths.Get("HorizontalReactionSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalReactionSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalReactionSummary", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalReactionSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalReactionSummary", 4), ParagraphAlignment.Left);

            // The roof live column exists only for US reports, so the table has 6 or 7 columns and
            // later cell indexes depend on this same flag.
            if (ReportGeneralInformation.IsUS)
            {
                TableUtils.AddColumn(table, this._widths.Get("HorizontalReactionSummary", 5), ParagraphAlignment.Left);
            }

            // The last column always takes the width stored at index 6, even when index 5 is
            // skipped.
            TableUtils.AddColumn(table, this._widths.Get("HorizontalReactionSummary", 6), ParagraphAlignment.Left);

            Row row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, false, true, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);


            if (this.showReactionsInLineal == true && (memberType == MemberPayload.DesignEngineMemberTypeEnum.Beam || memberType == MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST))
            {
                row[0].AddParagraph(string.Format("{0} ({1})", Language.REACTIONSUMMARYDOWNUPLIFT, UnitUtils.GetLinearLoadUnit(ReportGeneralInformation.IsMetric)));
            }
            else
            {
                row[0].AddParagraph(string.Format("{0} ({1})", Language.REACTIONSUMMARYDOWNUPLIFT, UnitUtils.GetPointLoadUnit(ReportGeneralInformation.IsMetric)));
            }
           
            // Merges the title across all columns: 6 extra cells with the roof live column, 5
            // without it.
            row[0].MergeRight = ReportGeneralInformation.IsUS ? 6 : 5;

            row = table.AddRow();
            TableUtils.InitHeaderRow(row, false, true, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);
            row[0].AddParagraph(Language.BEARING2);
            row[1].AddParagraph(Language.LIVE_COLUMNLOADTITLES);
            row[2].AddParagraph(Language.DEAD_COLUMNLOADTITLES);
            row[3].AddParagraph(Language.SNOW_COLUMNLOADTITLES);
            row[4].AddParagraph(Language.WIND_CALCLOADTYPES);

            if (ReportGeneralInformation.IsUS)
            {
                row[5].AddParagraph(Language.ROOFLIVE);
            }
        }

        protected override void AddReactionRow(Table table, Support support, int index)
        {
            Row row = table.AddRow();

            // Bearing length is end minus start. For example, start 0 and end 3.5 gives 3.5, shown
            // after the name with four decimals in imperial units, or none in metric. A zero or
            // negative length, or bearing analysis turned off, shows the name alone.
            double bearingLength = support.end - support.start;
            if (bearingLength > 0 && this.EnableBearingAnalysis)
            {
                int decimalToShow = ReportGeneralInformation.IsMetric ? 0 : 4;
                row[0].AddParagraph(support.name + ", " + UnitUtils.GetLength(bearingLength, ReportGeneralInformation.IsMetric, decimalToShow));
            }
            else
            {
                row[0].AddParagraph(support.name);
            }

            // Each load component is looked up among the non-lateral records; a missing one leaves
            // its cell blank, while the row itself is always added.
            MaxReactionByLoad qReactionsLiveComponent = this.ReactionsList.GetReactionsAtBearing(index, LoadComponentTypeEnum.LIVE, false);
            if (qReactionsLiveComponent != null)
            {
                row[1].AddParagraph(UnitUtils.GetDownUpliftText(qReactionsLiveComponent, ReportGeneralInformation.IsMetric, memberType, productOCS, showReactionsInLineal));
            }

            MaxReactionByLoad qReactionsDeadComponent = this.ReactionsList.GetReactionsAtBearing(index, LoadComponentTypeEnum.DEAD, false);
            if (qReactionsDeadComponent != null)
            {
                row[2].AddParagraph(UnitUtils.GetDownUpliftText(qReactionsDeadComponent, ReportGeneralInformation.IsMetric, memberType, productOCS, showReactionsInLineal));
            }

            MaxReactionByLoad qReactionsSnowComponent = this.ReactionsList.GetReactionsAtBearing(index, LoadComponentTypeEnum.SNOW, false);
            if (qReactionsSnowComponent != null)
            {
                row[3].AddParagraph(UnitUtils.GetDownUpliftText(qReactionsSnowComponent, ReportGeneralInformation.IsMetric, memberType, productOCS, showReactionsInLineal));
            }

            MaxReactionByLoad qReactionsWindComponent = this.ReactionsList.GetReactionsAtBearing(index, LoadComponentTypeEnum.WIND_NONWALL, false);
            if (qReactionsWindComponent != null)
            {
                row[4].AddParagraph(UnitUtils.GetDownUpliftText(qReactionsWindComponent, ReportGeneralInformation.IsMetric, memberType, productOCS, showReactionsInLineal));
            }

            // Must agree with the header: cell 5 holds roof live only when the US column was
            // added.
            if (ReportGeneralInformation.IsUS)
            {
                MaxReactionByLoad qReactionsLiveRoofComponent = this.ReactionsList.GetReactionsAtBearing(index, LoadComponentTypeEnum.LIVEROOF, false);
                if (qReactionsLiveRoofComponent != null)
                {
                    row[5].AddParagraph(UnitUtils.GetDownUpliftText(qReactionsLiveRoofComponent, ReportGeneralInformation.IsMetric, memberType, productOCS, showReactionsInLineal));
                }
            }
        }
    }

    public class LateralReactionsStrategy : ReactionsStrategy
    {
        /// <summary>
        /// Encoded connection text, shown in the third column of each lateral row when the array
        /// has at least one byte.
        /// </summary>
        public byte[] LateralConnection { get; set; }

        protected override bool HasReactions()
        {
            return this.ReactionsList.Reactions.Any(x => x.isLateralReaction);
        }

        protected override void DisplayHeader(Table table)
        {
            // The width key depends on member orientation; the three columns use its entries 0, 4
            // and 6, and the wind value column is right aligned.
            string imageName = this.IsVerticalMember ? "VerticalLateralReactionSummary" : "HorizontalLateralReactionSummary";
            TableUtils.AddColumn(table, this._widths.Get(imageName, 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get(imageName, 4), ParagraphAlignment.Right);
            TableUtils.AddColumn(table, this._widths.Get(imageName, 6), ParagraphAlignment.Left);

            Row row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, false, true, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);
            row[0].AddParagraph(string.Format("{0} ({1})", Web.REACTIONSUMMARYLATERAL, UnitUtils.GetPointLoadUnit(ReportGeneralInformation.IsMetric)));
            row[0].MergeRight = 2;

            row = table.AddRow();
            TableUtils.InitHeaderRow(row, false, true, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);
            row[0].AddParagraph(Language.BEARING2);
            row[1].AddParagraph(Language.WIND_CALCLOADTYPES);
            row[2].AddParagraph(Language.CONNECTION);
        }

        protected override void AddReactionRow(Table table, Support support, int index)
        {
            string bearingName = "";
            // For vertical members, bearing index 1 is named the top plate and 0 the bottom plate;
            // any other index gets an empty name.
            if (IsVerticalMember)
            {
                if (index == 1)
                {
                    bearingName = Web.TOPPLATE;
                }
                else if (index == 0)
                {
                    bearingName = Web.BOTTOMPLATE;
                }
            }
            else
            {
                bearingName = support.name;
            }

       
            // Unlike the horizontal table, a row is added only when a lateral wind reaction exists
            // for this bearing, so bearings without one are left out entirely.
            MaxReactionByLoad qReactionLatWind = this.ReactionsList.GetReactionsAtBearing(index, LoadComponentTypeEnum.WIND_NONWALL, true);
            if (qReactionLatWind != null)
            {
                Row row = table.AddRow();
                row[0].AddParagraph(bearingName);
                row[1].AddParagraph(UnitUtils.GetReactionValue(qReactionLatWind, ReportGeneralInformation.IsMetric, true));
                if (this.LateralConnection.Length > 0)
                {
                    // The byte array is turned into display text by
                    // LanguageUtils.GetAPIEncodedString.
                    row[2].AddParagraph(LanguageUtils.GetAPIEncodedString(this.LateralConnection));
                }
            }
        }
    }

}
