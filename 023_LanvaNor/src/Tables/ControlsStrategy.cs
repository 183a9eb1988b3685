/*
 * Renders a table of design controls, one row per control, skipping the kinds a subclass marks
 * invalid and colouring rows red when they go over the limit. ControlsStrategy owns the loop and a
 * per-instance counter that numbers controls of the same compliance type.
 * HorizontalControlsStrategy supplies the filter, a six-column header whose labels depend on the
 * US setting, and the cell contents. Each shown row's name comes from GetControlName, which takes
 * the next number from the counter, so controls are numbered in list order per type.
 */
using LanvaNor.Utils;
using AlveRen;
using RenteVio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables
{
    public abstract class ControlsStrategy : TableStrategy
    {
        /// <summary>
        /// Holds the last number handed out for each compliance type. Nothing in this class clears
        /// it, so a second DisplayTable call on the same instance continues the numbering.
        /// </summary>
        private Dictionary<ControlValueDO.ComplianceTypeEnum, int> controlIndices = new Dictionary<ControlValueDO.ComplianceTypeEnum, int>();

        public OrderedControlsList Controls { get; set; }

        public bool IsRotated { get; set; }

        public override void DisplayTable(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            // When there are no controls, nothing is added, not even the header.
            if (Controls.HasControls())
            {
                TableUtils.InitTable(table);
                DisplayHeader(table);

                foreach (var control in Controls)
                {
                    if (InvalidControl(control))
                        continue;

                    var row = table.AddRow();
                    AddControlRow(row, control, IsRotated);
                    // A row turns red when percentAllowable exceeds 100, or when percentUser is
                    // negative for any of the three Cbeam types. Because && binds tighter than ||,
                    // each negative check pairs with its own type.
                    if (control.percentAllowable > 100 || (control.percentUser < 0 && control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeCbeam_h || control.percentUser < 0 && control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeCbeam_w || control.percentUser < 0 && control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeCbeam_a))
                    {
                        row.Format.Font.Color = Colors.Red;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 1 on the first call for a compliance type and one more on each later call; for
        /// example, three controls of one type get 1, 2 and 3.
        /// </summary>
        protected int GetControlIndex(ControlValueDO control)
        {
            var index = 1;
            if (controlIndices.ContainsKey(control.complianceType))
            {
                index = controlIndices[control.complianceType] + 1;
                controlIndices[control.complianceType] = index;
            }
            else
            {
                controlIndices.Add(control.complianceType, index);
            }
            return index;
        }

        protected ControlsStrategy()
        {
        }

        protected abstract bool InvalidControl(ControlValueDO control);


        protected abstract void AddControlRow(Row row, ControlValueDO control, bool isRotated);
    }

    public class HorizontalControlsStrategy : ControlsStrategy
    {
        public MemberPayload Member { get; set; }
        /// <summary>
        /// Hides null controls and a fixed set of types. By precedence the last clause reads as
        /// CantileverDownsweep &amp;&amp; percentAllowable &lt; 100, so a downsweep control is
        /// hidden only below 100 and shown at 100 or above.
        /// </summary>
        protected override bool InvalidControl(ControlValueDO control)
        {
            return control == null ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeDefault ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeShearAllRatio ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeShearAllInty ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeVimp ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeVpsl ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeVper ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeShearFireRatio ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeShearFireInty ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeShearConnectedRatio ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeShearConnectedInty ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeTorsion ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeBearingLWCinty ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeCantileverDownsweep && control.percentAllowable < 100;
        }

        protected override void DisplayHeader(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            TableUtils.AddColumn(table, this._widths.Get("HorizontalControlsSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalControlsSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalControlsSummary", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalControlsSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalControlsSummary", 4), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, this._widths.Get("HorizontalControlsSummary", 5), ParagraphAlignment.Left);

            var row = table.AddRow();
            // The seventh entry of this width group is used as header padding rather than a column
            // width.
            row.TopPadding = this._widths.Get("HorizontalControlsSummary", 6);
            TableUtils.InitHeaderRow(row, false, true, false, VerticalAlignment.Bottom, true);
            row[0].AddParagraph(Resources.Web.CONTROLSSUMMARY);
            // US reports label the middle columns value, allowable and duration. Other reports
            // label them factored demand, factored resistance and demand over resistance, matching
            // what AddControlRow writes in each case.
            row[1].AddParagraph(ReportGeneralInformation.IsUS ? Resources.Language.VALUE : Resources.Language.FACTOREDDEMAND);
            row[2].AddParagraph(ReportGeneralInformation.IsUS ? Resources.Language.ALLOWABLE_BCCALC : Resources.Language.FACTOREDRESISTANCE);
            row[3].AddParagraph(ReportGeneralInformation.IsUS ? Resources.Language.DURATION : String.Format("{0}/ {1}", Resources.Web.DEMAND, Resources.Language.RESISTANCE));
            row[4].AddParagraph(Resources.Language.CASE);
            row[5].AddParagraph(Resources.Web.LOCATION);
        }

        private string GetControlName(ControlValueDO control, bool isRotated)
        {
            // The number is drawn before any rename below, so a renamed control still uses up its
            // slot in the per-type count.
            var index = GetControlIndex(control);
            var name = LanguageUtils.GetControlName(control, isRotated, false, index);

            //Append bearing name to member's name in locations that are by bearing because its easier to ID the control
            if (control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeEndBearingLWC || control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeEndBearingNLWC)
            {
                if (Member.horizontalMemberPayload != null)
                {
                    var bearingNbr = control.iSpanLocation;
                    //deal with the bearings here. The first cantilever (index 0) is also counted as index 1; so everything sems shifted to the right.
                    var horizSupports = Member.horizontalMemberPayload.supportColl.Where(s => s.bVisible).OrderBy(s => s.start).ToList();
                    if (BearingUtils.HasLeftCantilever(horizSupports))
                        bearingNbr--;
                    // Example: with a left cantilever, iSpanLocation 2 becomes index 1, the second
                    // visible support. An index outside the list leaves the name without a suffix.
                    if (bearingNbr >= 0 && bearingNbr < horizSupports.Count)
                    {
                        name = String.Format("{0} ({1})", name, horizSupports[bearingNbr].name);
                    }
                }
                else
                {
                    // Without horizontal member data, the raw span location number is appended
                    // instead.
                    name = String.Format("{0} ({1})", name, control.iSpanLocation);
                }
            }

            // Above 200 percent, a notch control is renamed to the repair label and loses its
            // number, while a hole support keeps its number after the repair label.
            if ((control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeSingleNotchRepair) && (control.percentAllowable > 200))
            {
                name = Resources.Web.NOTCHREPAIR;
            }

            if ((control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeHoleSupport) && (control.percentAllowable > 200))
            {
                name = Resources.Web.HOLEREPAIR + " #" + index.ToString();
            }
            
            return name;
        }

        protected override void AddControlRow(Row row, ControlValueDO control, bool isRotated)
        {
            row[0].AddParagraph(GetControlName(control, isRotated));
            row[1].AddParagraph(UnitUtils.GetControlValue(control, ReportGeneralInformation.IsMetric));
            // For these types the value cell spans columns 1 and 2, and the later cells stay
            // empty.
            if (control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeCShearLedgerMultRatio || control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeSingleNotchRepair || control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeHoleSupport || control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeCantileverUpsweep || control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeCantileverDownsweep)
            {
                row[1].MergeRight = 1;
                return;
            }
            // Absolute deflection shows only the name and value, with no merge.
            if (control.complianceType == ControlValueDO.ComplianceTypeEnum.ComplianceTypeDeflAbsolute)
            {
                return;
            }

            // US rows show percent allowable and then duration. Other rows show the value from
            // GetControlValue called with its extra true argument, and then the percent.
            if (ReportGeneralInformation.IsUS)
            {
                row[2].AddParagraph(LanguageUtils.GetPercentAllowable(control.percentAllowable));
                row[3].AddParagraph(UnitUtils.GetControlDuration(control, false, ReportGeneralInformation.IsUS));
            }
            else
            {
                row[2].AddParagraph(UnitUtils.GetControlValue(control, ReportGeneralInformation.IsMetric, true));
                row[3].AddParagraph(LanguageUtils.GetPercentAllowable(control.percentAllowable));
            }

            // Bearing and fastener rows leave the load case cell blank. Location is filled for
            // every row that reaches this point.
            if (control.complianceType != ControlValueDO.ComplianceTypeEnum.ComplianceTypeEndBearingLWC && control.complianceType != ControlValueDO.ComplianceTypeEnum.ComplianceTypeEndBearingNLWC && control.complianceType != ControlValueDO.ComplianceTypeEnum.ComplianceTypeNailBoltLag)
            {
                row[4].AddParagraph(control.loadCaseIndex.ToString());
            }
            row[5].AddParagraph(UnitUtils.GetControlLocation(control, ReportGeneralInformation.IsMetric));
        }
    }
}
