/*
 * Builds the engineering report's column results and per-load-case load tables as MigraDoc table
 * rows. DisplayColumnDataValues writes a header row and one row per entry in the shared
 * dicVerticalComplianceType dictionary. Each value comes either from the precomputed maxima list
 * or from one load case's columnResult, and cells holding a load case's governing value are
 * bolded. DisplayLoadCaseTable writes a load case heading and one row per load component, after
 * MergeLoads/MergeLoad join adjacent compatible loads. ValidateCellInputValue blanks zero or
 * unparsable numbers so empty cells replace zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using AlveRen;
using BCUnits;
using LanvaNor.Tables.EngineeringTables.Models;
using System.Data;
using CSUtil.Logging;
using BCCalcResources.Resources;
using LanvaNor.Graphics;

namespace LanvaNor.Tables.EngineeringTables.Utils
{
    public partial class EngineeringTablesUtils
    {
        /// <summary>
        /// Appends a blank spacer row, a header row and one row per compliance type to the table.
        /// With isMaximumValues true, values come from
        /// lstColumnDataWithCombinationIndexByCompliance. Otherwise they come from
        /// combinationResultColl[loadCaseIndex], so loadCaseIndex must be a valid index in that
        /// case. The maxima list is matched by ComplianceType plus the literal Side strings
        /// "FrontBack", "LeftRight" and "Axial".
        /// </summary>
        public void DisplayColumnDataValues(MemberReportData memberReportData, bool isMetric, ref Table table, List<LoadCasesVerticalMaximumValue> lstColumnDataWithCombinationIndexByCompliance, bool isCompression, int loadCaseIndex = -1, bool isMaximumValues = false)
        {
            // The spacer row is the anchor whose KeepWith is set at the end so the whole block
            // stays on one page.
            Row lastInserted = table.AddRow();
            lastInserted[0].AddParagraph("");
            // Row count just after the spacer, used at the end to count how many rows this method
            // added after it.
            var lastInsertedBL = table.Rows.Count;

            // Column 0 holds the row label, columns 1 and 2 the two bending directions, and column
            // 3 the axial values.
            Row headerColumRows = table.AddRow();
            headerColumRows[0].AddParagraph("");
            headerColumRows[1].AddParagraph(Language.FRONTBACK);
            headerColumRows[2].AddParagraph(Language.LEFTRIGHT);
            headerColumRows[3].AddParagraph(Language.AXIAL);

            headerColumRows[0].Borders.Bottom.Width = 1;
            headerColumRows[1].Borders.Bottom.Width = 1;
            headerColumRows[2].Borders.Bottom.Width = 1;
            headerColumRows[3].Borders.Bottom.Width = 1;

            try
            {
                // Only read when isMaximumValues is false, where it is indexed by loadCaseIndex.
                List<EngineeringCombinationResult> listResultsAll = memberReportData.Solution.engineeringReportSolution.combinationResultColl;

                // Packs the two switches so DisplayVerticalBoldCell can see both the mode and the
                // unit system.
                LoadCasesFlags localFlags = new LoadCasesFlags();
                localFlags.IsMaximumValues = isMaximumValues;
                localFlags.IsMetric = isMetric;

                // These entries are added to the class-level dictionary, so the compression row is
                // labelled either as compression or as axial tension in psi. The combined row is
                // labelled as a percentage.
                if (isCompression)
                {
                    dicVerticalComplianceType.Add(VerticalComplianceTypeRowIndices.COMPRESSION, Language.COMPRESSION + " (psi)");
                    dicVerticalComplianceType.Add(VerticalComplianceTypeRowIndices.COMBINED, Language.COMPRESSIONANDBENDING + " (%)");
                }
                else
                {
                    dicVerticalComplianceType.Add(VerticalComplianceTypeRowIndices.COMPRESSION, Language.AXIALTENSION + " (psi)");
                    dicVerticalComplianceType.Add(VerticalComplianceTypeRowIndices.COMBINED, Language.AXIALTENSIONANDBENDING + " (%)");
                }

                // Do not show the Combined row for Member Results for load case.
                if (!isMaximumValues && listResultsAll[loadCaseIndex].limitState != EngineeringCombinationResult.LimitStatesEnum.Fundamental)
                {
                    // Rebuilds the dictionary without the COMBINED key and replaces the shared
                    // field, so later reads of dicVerticalComplianceType also lack that row.
                    dicVerticalComplianceType = dicVerticalComplianceType.Where(x => x.Key != VerticalComplianceTypeRowIndices.COMBINED)
                        .ToDictionary(x => x.Key, x => x.Value);
                }

                // Row order follows the dictionary's key enumeration order; keys with no case in
                // the switch still get a labelled row with empty value cells.
                foreach (var type in dicVerticalComplianceType.Keys)
                {
                    // Each compliance type yields exactly one row, and cells left without a
                    // paragraph stay empty, for example the axial column for bending and shear.
                    Row currentRow = table.AddRow();

                    currentRow[0].AddParagraph(dicVerticalComplianceType[type]);

                    double valueFrontback = 0.0;
                    double valueLeftright = 0.0;
                    double valueAxial = 0.0;

                    // Stay null when no matching maxima entry exists; in maximum mode the value
                    // then stays 0.0 and shows as an empty cell.
                    LoadCasesVerticalMaximumValue maxComplianceFrontback = null;
                    LoadCasesVerticalMaximumValue maxComplianceLeftRight = null;
                    LoadCasesVerticalMaximumValue maxComplianceAxial = null;

                    switch (type)
                    {
                        case VerticalComplianceTypeRowIndices.BENDING:

                            // The maxima entries are looked up in both modes because per-load-case
                            // mode still needs them to decide bolding.
                            maxComplianceFrontback = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.BENDING && x.Side == "FrontBack").FirstOrDefault();
                            maxComplianceLeftRight = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.BENDING && x.Side == "LeftRight").FirstOrDefault();

                            // In maximum mode, missing entries fall back to 0.0 rather than
                            // failing.
                            if (isMaximumValues)
                            {
                                if (maxComplianceFrontback != null)
                                    valueFrontback = maxComplianceFrontback.Value;
                                if (maxComplianceLeftRight != null)
                                    valueLeftright = maxComplianceLeftRight.Value;
                            }
                            else
                            {
                                // In per-load-case mode the raw results of the selected
                                // combination are shown and the maxima serve only for comparison.
                                valueFrontback = listResultsAll[loadCaseIndex].columnResult.frontback.bending;
                                valueLeftright = listResultsAll[loadCaseIndex].columnResult.leftright.bending;
                            }

                            // Bending is converted as a moment with 0 decimals; a result that
                            // parses to zero becomes an empty cell through ValidateCellInputValue.
                            currentRow[1].AddParagraph(ValidateCellInputValue(UnitUtils.ConvertFromNewtonsMetersToFeetPound(valueFrontback, localFlags.IsMetric, 0, false)));
                            currentRow[2].AddParagraph(ValidateCellInputValue(UnitUtils.ConvertFromNewtonsMetersToFeetPound(valueLeftright, localFlags.IsMetric, 0, false)));

                            // Bolding compares the unconverted value, so it matches exactly the
                            // number stored in the maxima entry.
                            DisplayVerticalBoldCell(ref currentRow, 1, valueFrontback, maxComplianceFrontback, localFlags);
                            DisplayVerticalBoldCell(ref currentRow, 2, valueLeftright, maxComplianceLeftRight, localFlags);

                            break;
                        case VerticalComplianceTypeRowIndices.SHEAR:

                            maxComplianceFrontback = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.SHEAR && x.Side == "FrontBack").FirstOrDefault();
                            maxComplianceLeftRight = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.SHEAR && x.Side == "LeftRight").FirstOrDefault();

                            if (isMaximumValues)
                            {
                                if (maxComplianceFrontback != null)
                                    valueFrontback = maxComplianceFrontback.Value;
                                if (maxComplianceLeftRight != null)
                                    valueLeftright = maxComplianceLeftRight.Value;
                            }
                            else
                            {
                                valueFrontback = listResultsAll[loadCaseIndex].columnResult.frontback.shear;
                                valueLeftright = listResultsAll[loadCaseIndex].columnResult.leftright.shear;
                            }

                            // Shear values are forces, converted with 0 decimals.
                            currentRow[1].AddParagraph(ValidateCellInputValue(UnitUtils.ConvertFromNewtonsToPound(valueFrontback, localFlags.IsMetric, 0)));
                            currentRow[2].AddParagraph(ValidateCellInputValue(UnitUtils.ConvertFromNewtonsToPound(valueLeftright, localFlags.IsMetric, 0)));

                            DisplayVerticalBoldCell(ref currentRow, 1, valueFrontback, maxComplianceFrontback, localFlags);
                            DisplayVerticalBoldCell(ref currentRow, 2, valueLeftright, maxComplianceLeftRight, localFlags);

                            break;
                        case VerticalComplianceTypeRowIndices.TOTALDEFL:

                            maxComplianceFrontback = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.TOTALDEFL && x.Side == "FrontBack").FirstOrDefault();
                            maxComplianceLeftRight = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.TOTALDEFL && x.Side == "LeftRight").FirstOrDefault();

                            if (isMaximumValues)
                            {
                                if (maxComplianceFrontback != null)
                                    valueFrontback = maxComplianceFrontback.Value;
                                if (maxComplianceLeftRight != null)
                                    valueLeftright = maxComplianceLeftRight.Value;
                            }
                            else
                            {
                                valueFrontback = listResultsAll[loadCaseIndex].columnResult.frontback.deflection;
                                valueLeftright = listResultsAll[loadCaseIndex].columnResult.leftright.deflection;
                            }

                            // Deflection is formatted as a length with 3 decimals, so values below
                            // half a thousandth may round to zero and display blank.
                            currentRow[1].AddParagraph(ValidateCellInputValue(UnitUtils.GetLengthDecimal(valueFrontback, localFlags.IsMetric, 3, false)));
                            currentRow[2].AddParagraph(ValidateCellInputValue(UnitUtils.GetLengthDecimal(valueLeftright, localFlags.IsMetric, 3, false)));

                            DisplayVerticalBoldCell(ref currentRow, 1, valueFrontback, maxComplianceFrontback, localFlags);
                            DisplayVerticalBoldCell(ref currentRow, 2, valueLeftright, maxComplianceLeftRight, localFlags);

                            break;
                        case VerticalComplianceTypeRowIndices.REACTION:

                            // Reaction has only an axial entry, so only column 3 is filled.
                            maxComplianceAxial = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.REACTION && x.Side == "Axial").FirstOrDefault();

                            if (isMaximumValues)
                            {
                                if (maxComplianceAxial != null)
                                    valueAxial = maxComplianceAxial.Value;
                            }
                            else
                            {
                                valueAxial = listResultsAll[loadCaseIndex].columnResult.reaction;
                            }

                            // The reaction is formatted as a force with 0 decimals.
                            currentRow[3].AddParagraph(ValidateCellInputValue(UnitUtils.ConvertFromNewtonsToPound(valueAxial, localFlags.IsMetric, 0)));

                            DisplayVerticalBoldCell(ref currentRow, 3, valueAxial, maxComplianceAxial, localFlags);

                            break;
                        case VerticalComplianceTypeRowIndices.COMPRESSION:
                            maxComplianceAxial = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.COMPRESSION && x.Side == "Axial").FirstOrDefault();

                            if (isMaximumValues)
                            {
                                if (maxComplianceAxial != null)
                                    valueAxial = maxComplianceAxial.Value;
                            }
                            else
                            {
                                valueAxial = listResultsAll[loadCaseIndex].columnResult.compression;
                            }

                            // Compression or tension stress is converted from pascals to psi with
                            // 2 decimals, matching the "(psi)" label.
                            currentRow[3].AddParagraph(ValidateCellInputValue(UnitUtils.ConvertFromPascalToPSI(valueAxial, localFlags.IsMetric, 2)));

                            DisplayVerticalBoldCell(ref currentRow, 3, valueAxial, maxComplianceAxial, localFlags);

                            break;
                        case VerticalComplianceTypeRowIndices.COMBINED:

                            // The combined row is the only one filling all three value columns.
                            maxComplianceAxial = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.COMBINED && x.Side == "Axial").FirstOrDefault();
                            maxComplianceFrontback = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.COMBINED && x.Side == "FrontBack").FirstOrDefault();
                            maxComplianceLeftRight = lstColumnDataWithCombinationIndexByCompliance.Where(x => x.ComplianceType == VerticalComplianceTypeRowIndices.COMBINED && x.Side == "LeftRight").FirstOrDefault();

                            if (isMaximumValues)
                            {
                                if (maxComplianceAxial != null)
                                    valueAxial = maxComplianceAxial.Value;
                                if (maxComplianceFrontback != null)
                                    valueFrontback = maxComplianceFrontback.Value;
                                if (maxComplianceLeftRight != null)
                                    valueLeftright = maxComplianceLeftRight.Value;
                            }
                            else
                            {
                                valueAxial = listResultsAll[loadCaseIndex].columnResult.combined;
                                valueFrontback = listResultsAll[loadCaseIndex].columnResult.frontback.combined;
                                valueLeftright = listResultsAll[loadCaseIndex].columnResult.leftright.combined;
                            }

                            // Combined ratios are rounded to one decimal with midpoint away from
                            // zero, e.g. 87.25 becomes "87.3", and are not unit-converted,
                            // matching the "(%)" label.
                            currentRow[1].AddParagraph(ValidateCellInputValue(Math.Round(valueFrontback, 1, MidpointRounding.AwayFromZero).ToString()));
                            currentRow[2].AddParagraph(ValidateCellInputValue(Math.Round(valueLeftright, 1, MidpointRounding.AwayFromZero).ToString()));
                            currentRow[3].AddParagraph(ValidateCellInputValue(Math.Round(valueAxial, 1, MidpointRounding.AwayFromZero).ToString()));

                            DisplayVerticalBoldCell(ref currentRow, 1, valueFrontback, maxComplianceFrontback, localFlags);
                            DisplayVerticalBoldCell(ref currentRow, 2, valueLeftright, maxComplianceLeftRight, localFlags);
                            DisplayVerticalBoldCell(ref currentRow, 3, valueAxial, maxComplianceAxial, localFlags);

                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the method returns early, leaving whatever rows were
                // already added and skipping the KeepWith setting below.
                Logger.Log(ex, "Error DisplayColumnDataValues", LoggingLevel.Error);
                return;
            }

            // Keeps the spacer with every row added after it. For example, if the count was 10
            // after the spacer and a header plus 5 data rows followed, the count is 16 and
            // KeepWith is 6.
            lastInserted.KeepWith = table.Rows.Count - lastInsertedBL;
        }

        /// <summary>
        /// Returns the input unchanged unless it parses to zero or fails to parse, in which case it
        /// returns an empty string. For example, "12" stays "12", while "0" and "0.00" both become
        /// "".
        /// </summary>
        private string ValidateCellInputValue(string inputValue)
        {
            string returnValue = "";
            double intValue = 0.0;
            // A failed parse leaves intValue at 0, so unparsable text is treated like zero.
            double.TryParse(inputValue, out intValue);
            if (intValue != 0)
                returnValue = inputValue;
            return returnValue;
        }

        /// <summary>
        /// Bolds a cell only in per-load-case mode, and only when the displayed value is nonzero
        /// and exactly equals the maximum recorded for that compliance type and side. This marks
        /// the load case that governs it.
        /// </summary>
        private void DisplayVerticalBoldCell(ref Row currentRow, int columnIndex, double complianceValue, LoadCasesVerticalMaximumValue maxCompliance, LoadCasesFlags flags)
        {            
            // Exact double equality is relied on here, so it only matches when both values come
            // from the same stored number.
            if (!flags.IsMaximumValues && complianceValue != 0 && maxCompliance != null && maxCompliance.Value == complianceValue)
                currentRow[columnIndex].Format.Font.Bold = true;
        }


        /// <summary>
        /// Writes one load case block with a spacer, a bold title, the description, a blank row and
        /// a header row. One row follows for each component of each merged load. The table is
        /// expected to have six columns.
        /// </summary>
        public void DisplayLoadCaseTable(MemberReportData memberReportData, bool isMetric, ref Table table, int loadCaseIndex)
        {
            EngineeringCombinationResult combinationResult = memberReportData.Solution.engineeringReportSolution.combinationResultColl[loadCaseIndex];
            // May be null when the member has no horizontal payload; it is passed through to the
            // component name lookup.
            FloorPerformance? floorPerformance = memberReportData.Member.horizontalMemberPayload?.floorPerformance;

            Row lastInserted = table.AddRow();
            // MergeRight = 5 spans all six columns.
            lastInserted[0].MergeRight = 5;
            lastInserted[0].AddParagraph("");
            // Keeps the spacer with the title, description and blank row that follow it.
            lastInserted.KeepWith = 3;
            // Every load case after the first gets a bottom border on its spacer as a visual
            // separator.
            if (loadCaseIndex != 0)
            {
                lastInserted[0].Borders.Bottom.Width = 1;
            }
            
            
            Row loadCaseHeader = table.AddRow();
            loadCaseHeader.Format.Font.Bold = true;            
            // Produces text of the form "<LOADCASE> #3: (name)" from the combination's index and
            // name.
            loadCaseHeader[0].AddParagraph("" + Language.LOADCASE + " #" + combinationResult.index.ToString() + ": (" + combinationResult.name + ")");
            loadCaseHeader[0].MergeRight = 5;

            Row loadCaseDescription = table.AddRow();
            loadCaseDescription[0].AddParagraph(combinationResult.description);
            loadCaseDescription[0].MergeRight = 5;

            // This blank row's KeepWith is set once the component count is known.
            Row loadHeader = table.AddRow();
            loadHeader[0].AddParagraph("");

            Row headerRows = table.AddRow();
            headerRows[0].AddParagraph(Language.LOADTYPE);
            headerRows[1].AddParagraph(Language.COMPONENT);
            headerRows[2].AddParagraph(Language.STARTPOS);
            headerRows[3].AddParagraph(Language.ENDPOS);
            headerRows[4].AddParagraph(Language.STARTVALUE);
            headerRows[5].AddParagraph(Language.ENDVALUE);
            // The doubled semicolons are empty statements and have no effect.
            headerRows[0].Borders.Bottom.Width = 1; ;
            headerRows[1].Borders.Bottom.Width = 1; ;
            headerRows[2].Borders.Bottom.Width = 1; ;
            headerRows[3].Borders.Bottom.Width = 1; ;
            headerRows[4].Borders.Bottom.Width = 1; ;
            headerRows[5].Borders.Bottom.Width = 1; ;

            // Placeholder shown where a value does not apply to the load type.
            string dash = "----";

            // Merging happens before sorting because MergeLoads appends point loads at the end.
            List<Load> loadColl = MergeLoads(combinationResult.loadColl);

            // Group by type
            loadColl = loadColl.OrderBy(x => (int)x.loadTypeEnum).ThenBy(x => x.start).ThenBy(x => x.end).ToList();

            // Count how many components will be displayed.
            int count = loadColl.Sum(x => x.loadComponentColl.Count);
            // Number of components to show on one table
            loadHeader.KeepWith = Math.Min(4, count);

            // Each component of a load gets its own row, repeating the load's type and positions.
            for (int i = 0; i < loadColl.Count; i++)
            {
                Load load = loadColl[i];
                for (int j = 0; j < load.loadComponentColl.Count; j++)
                {
                    LoadComponent component = load.loadComponentColl[j];

                    string loadTypeName;
                    BCUnitTool.UnitsType unitsType;
                    int decPlC1 = 2;

                    // Resolves both the displayed type name and the unit type used to format the
                    // component values.
                    LanguageUtils.GetLoadTypeNameAndUnit(load.loadTypeEnum, out loadTypeName, out unitsType, isMetric);

                    Row loadComponentRow = table.AddRow();
                    loadComponentRow[0].AddParagraph(loadTypeName);
                    loadComponentRow[1].AddParagraph(LanguageUtils.GetLoadComponentTypeName(component.loadComponentTypeEnum, floorPerformance));
                    loadComponentRow[2].AddParagraph(UnitUtils.GetLocation(load.start, isMetric));
                    // Point loads have a single position, so the end position shows the dash.
                    loadComponentRow[3].AddParagraph(load.loadTypeEnum == LoadTypeEnum.POINTLOAD ? dash : UnitUtils.GetLocation(load.end, isMetric));
                    loadComponentRow[4].AddParagraph(BCUnits.BCUnitTool.GetString(component.startValue, unitsType, decPlC1));
                    // Point and axial loads have a single value, so the end value shows the dash.
                    loadComponentRow[5].AddParagraph(load.loadTypeEnum == LoadTypeEnum.POINTLOAD || load.loadTypeEnum == LoadTypeEnum.Axial ? dash : BCUnits.BCUnitTool.GetString(component.endValue, unitsType, decPlC1));

                }
            }

            // Row index Count - 3 is given KeepWith = 2, tying it to the final two rows.
            if (table.Rows.Count > 3)
            {
                // Try to keep the one row before table footer (Gravity load case) together with table footer
                table.Rows[table.Rows.Count - 3].KeepWith = 2;
            }
        }

        /// <summary>
        /// Joins non-point loads that MergeLoad finds adjacent and compatible, and appends the
        /// point loads unmerged at the end. Merged loads are extended in place by MergeLoad and
        /// their partners are dropped from the result.
        /// </summary>
        private List<Load> MergeLoads(List<Load> originals)
        {
            // Point loads are never merged
            List<Load> loadColl = originals.Where(x => x.loadTypeEnum != LoadTypeEnum.POINTLOAD).ToList();

            // With fewer than two non-point loads nothing can merge, so the input list itself is
            // returned.
            if (loadColl.Count < 2)
            {
                return originals;
            }

            // i only advances when no merge happened, so after a merge the grown load is retried
            // against all later loads. For example, segments 0–1, 2–3 and 1–2 end up as one 0–3
            // load.
            for (int i = 0; i < loadColl.Count - 1; )
            {
                Load first = loadColl.ElementAt(i);
                bool merged = false;
                for (int j = i + 1; j < loadColl.Count && !merged; j++)
                {
                    Load second = loadColl.ElementAt(j);
                    if (MergeLoad(first, second))
                    {
                        // Drops the absorbed load from the working list; the loop bound re-reads
                        // Count so the shorter list is respected.
                        loadColl.Remove(second);
                        merged = true;
                    }
                }

                // If first was merged, try again to merge it with the remaining loads
                if (!merged)
                {
                    i++;
                }
            }

            // Put back the point loads
            loadColl.AddRange(originals.Where(x => x.loadTypeEnum == LoadTypeEnum.POINTLOAD));

            // Returns a new list, so the caller's list is not altered by the removals.
            return loadColl;
        }

        /// <summary>
        /// Returns true and extends first to cover second when they share a type and a component
        /// count, touch end to start within 0.001, and agree in component values at the joint
        /// within 1. Tapered loads must also match in slope within 0.01. All checks run before any
        /// change, so a false result leaves first untouched.
        /// </summary>
        private bool MergeLoad(Load first, Load second)
        {
            if (first.loadTypeEnum != second.loadTypeEnum)
            {
                return false;
            }

            if (first.loadComponentColl.Count != second.loadComponentColl.Count)
            {
                return false;
            }

            // The loads must meet at one end. For example, first 0–2 and second 2–5 qualify, while
            // 0–2 and 2.5–5 do not.
            if (Math.Abs(first.end - second.start) > 0.001 && Math.Abs(first.start - second.end) > 0.001)
            {
                return false;
            }

            // When first ends where second starts, second is appended after first; otherwise it is
            // prepended before first.
            bool place_at_end = Math.Abs(first.end - second.start) < 0.001;

            foreach (LoadComponent firstcomp in first.loadComponentColl)
            {
                // Components are paired by component type, not by position in the list.
                LoadComponent secondcomp = second.loadComponentColl.FirstOrDefault(x => x.loadComponentTypeEnum == firstcomp.loadComponentTypeEnum);
                if (secondcomp == null)
                {
                    return false;
                }

                // The values must be continuous across the joint. For example, 100 ending first
                // and 100.5 starting second is accepted, but 100 and 102 is not.
                if (place_at_end && Math.Abs(firstcomp.endValue - secondcomp.startValue) > 1)
                {
                    return false;
                }

                if (!place_at_end && Math.Abs(firstcomp.startValue - secondcomp.endValue) > 1)
                {
                    return false;
                }

                // For tapered loads, make sure the slopes are the same
                if (first.loadTypeEnum == LoadTypeEnum.TaperedLoad)
                {
                    // Slopes are value change per unit length. For example, 0→200 over 0–2 and
                    // 200→400 over 2–4 both give 100, so they merge.
                    double firstSlope = (firstcomp.endValue - firstcomp.startValue) / (first.end - first.start);
                    double secondSlope = (secondcomp.endValue - secondcomp.startValue) / (second.end - second.start);
                    if (Math.Abs(firstSlope - secondSlope) > 0.01)
                    {
                        return false;
                    }
                }
            }

            // The range is widened only after every component has passed, so a rejected merge
            // changes nothing.
            if (place_at_end)
            {
                first.end = second.end;
            }
            else
            {
                first.start = second.start;
            }
            
            // Adjust the values if they are tapered loads.
            if (first.loadTypeEnum == LoadTypeEnum.TaperedLoad)
            {
                // Non-tapered loads keep first's values. Tapered loads take the far-end value from
                // second, so the example above becomes 0–4 with values 0→400.
                foreach (LoadComponent comp in first.loadComponentColl)
                {
                    LoadComponent secondcomp = second.loadComponentColl.First(x => x.loadComponentTypeEnum == comp.loadComponentTypeEnum);

                    if (place_at_end)
                    {
                        comp.endValue = secondcomp.endValue;
                    }
                    else
                    {
                        comp.startValue = secondcomp.startValue;
                    }
                }
            }

            // The caller relies on true to remove second from its list.
            return true;
        }
    }
}
