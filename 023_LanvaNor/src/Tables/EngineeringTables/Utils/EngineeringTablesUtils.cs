/*
 * Builds MigraDoc table rows for an engineering report: a grid of modification factors against
 * compliance types, and span-and-bearing tables that split a member's spans into chunks of five.
 * DisplayComplianceValuesByModificationFactor asks GetFactorsBasedOnConditions for the factor rows
 * that apply to the member. It then writes header rows through SetColumnHeaders and one row per
 * factor, each cell holding the largest value found for that compliance column.
 * DisplaySpanAndBearingValues narrows the compliance rows by load case unless maxima are
 * requested, computes span and bearing maxima into instance lists, and per chunk hands each group
 * of cells to the span, shear, location and bearing display helpers. Both methods change instance
 * lists and a dictionary field in place, and log exceptions instead of throwing, leaving rows
 * already added in the caller's table.
 */
using AlveRen;
using RenteVio;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;
using System.Linq;
using System;
using CSUtil.Logging;
using LanvaNor.Tables.EngineeringTables.Models;
using QualaRio.Product;

namespace LanvaNor.Tables.EngineeringTables.Utils
{
    public partial class EngineeringTablesUtils
    {
        /// <summary>
        /// The single leading column that holds the factor names, added to the number of compliance
        /// columns when sizing each row.
        /// </summary>
        private const int ComplianceColumnCount = 1;
        private const int LastBearingColumnCount = 2;

        /// <summary>
        /// Span and bearing maxima across all combination results, rebuilt at the start of every
        /// DisplaySpanAndBearingValues call before any rows are added.
        /// </summary>
        private List<LoadCasesHorizontalMaximumValue> lstSpanWithCombinationIndexByCompliance { get; set; } 
        private List<LoadCasesHorizontalMaximumValue> lstBearingWithCombinationIndexByCompliance { get; set; } 
        private List<LoadCasesVerticalMaximumValue> lstColumnDataWithCombinationIndexByCompliance { get; set; }

        /// <summary>
        /// Creates a new instance on every call rather than returning a shared one.
        /// </summary>
        public static EngineeringTablesUtils GetInstance() 
        {
            return new EngineeringTablesUtils();
        }

        /// <summary>
        /// Narrows the rowFactors field to the factors that apply to this member and returns it.
        /// For vertical members TEMP_INCREASE_FACTOR is inserted at position 2, which needs at
        /// least two entries already in the list, and VERTICALDIM is dropped. The field is then
        /// reassigned to filtered copies, so it keeps the narrowed list after the call.
        /// </summary>
        private List<FactorDO.FactorNameEnum> GetFactorsBasedOnConditions(MemberReportData memberReportData, bool isVerticalMember)
        {
            var solution = memberReportData.Solution;
            if (isVerticalMember)
            {
                rowFactors.Insert(2, FactorDO.FactorNameEnum.TEMP_INCREASE_FACTOR);
                rowFactors = rowFactors.Where(x => x != FactorDO.FactorNameEnum.VERTICALDIM).ToList();
            }

            var productClass = memberReportData.ProductClassID();
            // The install factor applies only to the two GALDALIA 2000 floor and soffit product
            // classes.
            if (!(productClass == ProductDataUtils.ProductClassID.BC_2000_Floor || productClass == ProductDataUtils.ProductClassID.BC_2000_Soffit))
            {
                rowFactors = rowFactors.Where(x => x != FactorDO.FactorNameEnum.INSTALLFACTOR).ToList();
            }
           
            // The adjusting factor applies only to the GALDALIA 2000 new design product class.
            if (!(productClass == ProductDataUtils.ProductClassID.BC_2000_New_Design))
            {
                rowFactors = rowFactors.Where(x => x != FactorDO.FactorNameEnum.ADJUSTINGFACTOR).ToList();
            }
           
            // DOWNGAGEFACTOR is kept only when at least one shear or shear-load control value
            // carries a factor of that name; with no such control values, or none carrying it, the
            // row is removed.
            var horizontalRawControlValueColl = solution.rawControlValuesColl.Where(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.SHEAR ||
                                                                                x.complianceType == ControlValueDO.ComplianceTypeEnum.SHEAR_LOAD).ToList();
            var shearReactionDownGainFactors = horizontalRawControlValueColl.SelectMany(x => x.factorsColl.Where(y => y.factorName == FactorDO.FactorNameEnum.DOWNGAGEFACTOR)).ToList();
            if (!(horizontalRawControlValueColl != null && horizontalRawControlValueColl.Count > 0 && shearReactionDownGainFactors != null && shearReactionDownGainFactors.Count > 0))
            {
                rowFactors = rowFactors.Where(x => x != FactorDO.FactorNameEnum.DOWNGAGEFACTOR).ToList();
            }
            return rowFactors;
        }

        public void DisplayComplianceValuesByModificationFactor(MemberReportData memberReportData, bool isVerticalMember,
                                                  bool isUS, bool isMetric, ref Table table)
        {
            var rowFactors = GetFactorsBasedOnConditions(memberReportData, isVerticalMember);
            var horizontalRawControlValueColl = new List<ControlValueDO>();
            var solution = memberReportData.Solution;

            // Horizontal members collect shear and shear-load control values together so the SHEAR
            // column can show the maximum across both.
            if (!isVerticalMember) 
            {
                horizontalRawControlValueColl = solution.rawControlValuesColl.Where(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.SHEAR ||
                                                                                x.complianceType == ControlValueDO.ComplianceTypeEnum.SHEAR_LOAD).ToList();
            }
            else 
            {
                var verticalLoadTemp = solution.rawControlValuesColl.Where(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.ASD_TEMP_LOAD_RATIO).FirstOrDefault();
                // When there is no ASD_TEMP_LOAD_RATIO control value, or every factor on those
                // values is zero, the first vertical header is swapped for ASD_LL_LOAD_RATIO. The
                // swap is made in place on verticalControlHeaders, so it persists on this
                // instance.
                if (verticalLoadTemp == null || solution.rawControlValuesColl.Where(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.ASD_TEMP_LOAD_RATIO).Select(x => x.factorsColl).
                   SelectMany(f => f).Where(f => f.value != 0).Count() == 0)
                {
                    verticalControlHeaders.RemoveAt(0);
                    verticalControlHeaders.Insert(0, ControlValueDO.ComplianceTypeEnum.ASD_LL_LOAD_RATIO);
                }
            }
            var lstComplianceTypes = isVerticalMember ? verticalControlHeaders : horizontalControlHeaders;
            // Vertical tables carry two header rows (a grouping row and a names row), horizontal
            // tables one; factor rows follow them. Example: a horizontal member with 6 factors
            // gets 1 + 6 = 7 rows.
            var rowHeaderIndex = isVerticalMember ? 2 : 1;
            try
            {
                for (int rowIndex = 0; rowIndex < rowFactors.Count + rowHeaderIndex; rowIndex++)
                {
                    var row = table.AddRow();
                    for (int columnIndex = 0; columnIndex < lstComplianceTypes.Count + ComplianceColumnCount; columnIndex++)
                    {
                        ControlValueDO.ComplianceTypeEnum controlType;
                        FactorDO.FactorNameEnum factorType;                        
                        if (rowIndex < rowHeaderIndex)
                        {
                            SetColumnHeaders(row, rowIndex, columnIndex, lstComplianceTypes, isVerticalMember);
                        }
                        else
                        {
                            // Factor rows are offset by the header count, so with two header rows
                            // rowIndex 2 maps to rowFactors[0].
                            factorType = rowFactors[rowIndex - (rowHeaderIndex)];
                            if (columnIndex == 0)
                            {
                                row[columnIndex].AddParagraph(LanguageUtils.GetFactorName(factorType));
                            }
                            else  
                            {
                                string factorValue = string.Empty;
                                double maxFactorValue= 0; 
                                // Column 0 holds the factor name, so column c shows compliance
                                // type c - 1.
                                controlType = lstComplianceTypes[columnIndex - 1];

                                List<FactorDO> factors = null;
                                List<ControlValueDO> maximumValues = null;
                                if (controlType == ControlValueDO.ComplianceTypeEnum.SHEAR && !isVerticalMember)
                                {
                                    maximumValues = horizontalRawControlValueColl;
                                }
                                else 
                                {
                                    // Other columns gather every raw control value of that
                                    // compliance type; several may exist.
                                    maximumValues = solution.rawControlValuesColl.Where(x => x.complianceType == controlType).ToList();
                                }

                                if (maximumValues != null && maximumValues.Count > 0)
                                {
                                    factors = maximumValues.SelectMany(x => x.factorsColl.Where(y => y.factorName == factorType)).ToList();
                                    if (factors != null && factors.Count > 0)
                                    {
                                        // The cell shows the largest value of this factor among
                                        // all matching control values, not a sum.
                                        maxFactorValue = factors.Max(x => x.value);
                                        switch (factorType)
                                        {
                                            case FactorDO.FactorNameEnum.MAXDEFLECT:
                                                // In US format MAXDEFLECT is treated as a whole
                                                // percentage: 85 becomes 0.85 and prints through the
                                                // P0 format with no decimals in the current
                                                // culture's percent style. Otherwise it is rounded
                                                // to two places.
                                                factorValue = isUS ? String.Format("{0:P0}", maxFactorValue/100) 
                                                    : Math.Round(maxFactorValue, 2, MidpointRounding.AwayFromZero).ToString("0.00");
                                                break;
                                            case FactorDO.FactorNameEnum.VERTICALDIM:
                                                factorValue = UnitUtils.GetLocation(maxFactorValue, isMetric);
                                                break;
                                            case FactorDO.FactorNameEnum.MOMENTFACTOR:
                                            case FactorDO.FactorNameEnum.SHEARFACTOR:
                                            case FactorDO.FactorNameEnum.BEARINGFACTOR:
                                            case FactorDO.FactorNameEnum.SHEARREACTIONFACTOR:
                                            case FactorDO.FactorNameEnum.INSTALLFACTOR:
                                            case FactorDO.FactorNameEnum.LIVEDEFLECTFACTOR:
                                            case FactorDO.FactorNameEnum.TEMPERATURE_FACTOR:
                                            case FactorDO.FactorNameEnum.TOTALDEFLECTFACTOR:
                                            case FactorDO.FactorNameEnum.ADJUSTINGFACTOR:
                                            case FactorDO.FactorNameEnum.TEMP_INCREASE_FACTOR:
                                            case FactorDO.FactorNameEnum.DOWNGAGEFACTOR:
                                            default:
                                                // Rounds away from zero and fixes two decimals, for
                                                // example 0.875 becomes 0.88 and 1 becomes 1.00.
                                                factorValue = Math.Round(maxFactorValue, 2, MidpointRounding.AwayFromZero).ToString("0.00");
                                                break;
                                        }
                                    }
                                }
                                // A paragraph is added to every cell; it is empty when no control
                                // values of the type exist or none carries this factor, since
                                // factorValue then keeps its empty default.
                                row[columnIndex].AddParagraph(factors == null ? string.Empty : factorValue);
                            }
                        }

                    }
                }
            }
            catch(Exception exception)
            {
                // A failure stops the loops; rows added so far stay in the table.
                Logger.Log(exception, "Error DisplayComplianceValuesByModificationFactor", LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Writes one header cell. In a horizontal table row 0 holds "Factor" and then one
        /// compliance name per column. In a vertical table row 0 is a grouping row where column 3
        /// spans columns 3 and 4 as front/back and column 5 spans 5 and 6 as left/right, with other
        /// cells left blank, and row 1 holds the names. Every header cell gets a bottom border.
        /// </summary>
        private void SetColumnHeaders(Row rowContent, int rowIndex, int columnIndex, List<ControlValueDO.ComplianceTypeEnum> controlHeaders,
                                        bool isVerticalMember)
        {
            var frontBackIndex = 2;
            var frontIndex = 3;
            var leftRightIndex = 5;
            const int nameColumnIndex = 0;

            string controlName = string.Empty;
            if (((isVerticalMember && rowIndex == 1) || (!isVerticalMember && rowIndex == 0)) && columnIndex == nameColumnIndex)
            {
                rowContent[columnIndex].AddParagraph("Factor");
            }
            else if (isVerticalMember && rowIndex == 0)
            {
                if (columnIndex != frontBackIndex)
                {
                    if (columnIndex == frontIndex)
                    {
                        rowContent[columnIndex].AddParagraph(Resources.Language.FRONTBACK);
                        // MergeRight = 1 joins this cell with the next column, so the label covers
                        // two compliance columns.
                        rowContent[columnIndex].MergeRight = 1;
                        rowContent[columnIndex].Format.Alignment = ParagraphAlignment.Center;
                    }
                    else if (columnIndex == leftRightIndex)
                    {
                        rowContent[columnIndex].AddParagraph(Resources.Language.LEFTRIGHT);
                        rowContent[columnIndex].MergeRight = 1;
                        rowContent[columnIndex].Format.Alignment = ParagraphAlignment.Center;
                    }
                }
            }
            else
            {
                // Several compliance types share one label: standard and overhang moment both read
                // as moment, the shear types as shear, bearing ratio and load as bearing; other
                // types fall back to LanguageUtils.
                var controlType = controlHeaders[columnIndex - 1];
                if (controlType == ControlValueDO.ComplianceTypeEnum.STANDARD_MOMENT || controlType == ControlValueDO.ComplianceTypeEnum.OVERHANG_MOMENT)
                {
                    controlName = Resources.Language.MOMENT;
                }
                else if (controlType == ControlValueDO.ComplianceTypeEnum.STANDARD_SHEAR_LOAD ||
                        controlType == ControlValueDO.ComplianceTypeEnum.OVERHANG_SHEAR_LOAD ||
                        controlType == ControlValueDO.ComplianceTypeEnum.SHEAR)
                {
                    controlName = Resources.Language.SHEAR;
                }
                else if (controlType == ControlValueDO.ComplianceTypeEnum.BEARING_RATIO ||
                        controlType == ControlValueDO.ComplianceTypeEnum.BEARING_LOAD)
                {
                    controlName = Resources.Language.BEARING3;
                }
                else if (controlType == ControlValueDO.ComplianceTypeEnum.ASD_TEMP_LOAD_RATIO)
                {
                    controlName = Resources.Language.COMPRESSION;
                }
                else
                {
                    controlName = LanguageUtils.GetControlNameByComplianceType(controlType, false, isVerticalMember);
                }
                rowContent[columnIndex].AddParagraph(controlName);
            }

            rowContent[columnIndex].Borders.Bottom.Width = 1;
        }
        
        /// <summary>
        /// Writes span and bearing rows for one load case, or for the maxima across all load cases
        /// when isMaximumValues is set. With isMaximumValues false, loadCaseIndex must index
        /// combinationResultColl; the default -1 then throws and is logged. Spans are laid out in
        /// chunks of ColumnCountLimit, each preceded by an empty spacer row.
        /// </summary>
        public void DisplaySpanAndBearingValues(MemberReportData memberReportData, bool isMetric, ref Table table, int loadCaseIndex = -1, bool isLiveDeflectionOnly = false, bool isMaximumValues = false)
        {
            // Kept as a double so the span count divides without truncation: 7 spans give
            // ceiling(1.4) = 2 chunks.
            double ColumnCountLimit = 5;
            // Tolerance so a support starting within 0.0001 of the member start, or ending within
            // 0.0001 of its length, does not count as a cantilever.
            double epsilon = 0.0001;
            try
            {
                var combinationResult = memberReportData.Solution.engineeringReportSolution.combinationResultColl;
                EngineeringSpanResult spanResult = new EngineeringSpanResult();
                EngineeringBearingResult bearingResult = new EngineeringBearingResult();
                if (!isMaximumValues)
                {
                    // For a deflection-test load case only the combination and live deflection
                    // rows remain; for any other case the live deflection rows are removed. The
                    // dictionary field is replaced, so the narrowing carries into later calls on
                    // this instance.
                    if (combinationResult[loadCaseIndex].limitState == EngineeringCombinationResult.LimitStatesEnum.DEFL_TEST)
                    {
                        dicHorizontalComplianceType = dicHorizontalComplianceType.Where(x => x.Key == ComplianceTypeRowIndices.COMBO || x.Key == ComplianceTypeRowIndices.LIVEDEFL || x.Key == ComplianceTypeRowIndices.LIVENEGDEFL).
                   Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
                    }
                    else
                    {
                        dicHorizontalComplianceType = dicHorizontalComplianceType.Where(x => x.Key != ComplianceTypeRowIndices.LIVEDEFL && x.Key != ComplianceTypeRowIndices.LIVENEGDEFL).
                   Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                
                var memberData = memberReportData.Member;
                var horizontalMemberPayload = memberData.horizontalMemberPayload;
                var memberSupports = horizontalMemberPayload.supportColl;                
                LoadCasesFlags loadCaseFlags = new LoadCasesFlags();     
                loadCaseFlags.IsMaximumValues = isMaximumValues;
                loadCaseFlags.IsMetric = isMetric;
                // Requires at least one support; the first support's start and the last support's
                // end decide the cantilever flags.
                loadCaseFlags.HasLeftCantilever = memberSupports[0].start - epsilon > 0;
                loadCaseFlags.HasRightCantilever = memberSupports[memberSupports.Count - 1].end + epsilon < horizontalMemberPayload.length;
                // The span count comes from the first combination result and is used for every
                // load case.
                var spanCount = combinationResult[0].spanResultColl.Count;                
                int loopCount = (int)Math.Ceiling(spanCount / ColumnCountLimit);

                lstSpanWithCombinationIndexByCompliance = SetSpanMaximumValues(combinationResult, spanCount);
                lstBearingWithCombinationIndexByCompliance = SetBearingMaximumValues(combinationResult, spanCount);

                // With zero spans no chunk is produced and nothing is added.
                for (int i = 0; i < Math.Ceiling((double)spanCount / ColumnCountLimit); i++)
                {
                    loadCaseFlags.IsFirstTable = i == 0;
                    loadCaseFlags.IsLastTable = i == loopCount - 1;
                    var emptyRow = table.AddRow();
                    emptyRow[0].AddParagraph("");
                    List<Row> allRows = new List<Row>();
                    allRows.Add(emptyRow);
                    int loopIndex = i * (int)ColumnCountLimit;
                    var startingCount = spanCount * 4;
                    var maxIndex = startingCount;
                    // Each span occupies four columns. A single chunk walks spanCount * 4 columns,
                    // the first of several walks 5 * 4 = 20, and later chunks walk the remaining
                    // spans times four, capped at five spans.
                    if (loopCount > 1)
                    {
                        if (loadCaseFlags.IsFirstTable)
                        {
                            maxIndex = (int)(ColumnCountLimit) * 4;
                        }
                        else
                        {
                            maxIndex = Math.Min(spanCount - loopIndex, (int)ColumnCountLimit) * 4;
                        }
                    }
                    // The extra 3 allows one more step for the trailing bearing. With 7 spans the
                    // first chunk has maxIndex 23, so j runs 1, 5, 9, 13, 17, 21; the second has
                    // min(2, 5) * 4 + 3 = 11, so j runs 1, 5, 9.
                    maxIndex = maxIndex + 3;
                    for (int k = 0; k < dicHorizontalComplianceType.Keys.Count; k++)
                    {
                        var rowCompliance = table.AddRow();
                        var complianceType = dicHorizontalComplianceType.ElementAt(k).Key;
                        rowCompliance[0].AddParagraph(dicHorizontalComplianceType[complianceType]);
                        allRows.Add(rowCompliance);
                        // Reset for every compliance row so each row walks the same spans of this
                        // chunk.
                        loadCaseFlags.SpanIndex = loopIndex; //Each Table will display the information about up to 5 spans.
                        for (int j = 1; j < maxIndex; j = j + 4)
                        {
                            //Span & Bearing
                            //If Total span is 7 Spans, we display the first 5 spans on the 1st table and the remaining on the 2nd table
                            //--First Table Number Display- 1st, priviousBearing, 1st, 2nd, 3rd, 4th, and 5th
                            //--Last Table Number Display- Previous Bearing, 6th, 7th, lastBearing, "", "", ""
                            loadCaseFlags.IsLastTableSpan = j + 6 >= maxIndex;
                            // The step is the chunk's trailing bearing when the next step would
                            // pass maxIndex; IsLastTableSpan turns true one step earlier, marking
                            // the chunk's last span. In the 23 example, j = 17 is the last span
                            // and j = 21 the trailing bearing.
                            loadCaseFlags.IsLastTableBearing = j + 4 >= maxIndex;
                            loadCaseFlags.IsFirstTableBearing = j == 1;
                            loadCaseFlags.IsFirstBearing = loadCaseFlags.IsFirstTableBearing && loadCaseFlags.IsFirstTable;
                            // Across several chunks only the trailing bearing of the final chunk
                            // is the member's last bearing.
                            loadCaseFlags.IsLastBearing = loopCount > 1 ? loadCaseFlags.IsLastTable && loadCaseFlags.IsLastTableBearing : loadCaseFlags.IsLastTableBearing;
                            //Union Bearing
                            loadCaseFlags.ColumnIndexLeftBearing = j;
                            loadCaseFlags.ColumnIndexRightBearing = j + 1;
                            //Union Spans 
                            loadCaseFlags.ColumnIndexBeginSpan = j + 2;
                            loadCaseFlags.ColumnIndexEndSpan = j + 3;
                            loadCaseFlags.BearingTextAlignment = ParagraphAlignment.Center;
                            // Bearing text is centred, except left-aligned on the chunk's first
                            // step and right-aligned on its trailing bearing.
                            if (loadCaseFlags.IsFirstTableBearing || loadCaseFlags.IsLastTableBearing)
                            {
                                loadCaseFlags.BearingTextAlignment = loadCaseFlags.IsFirstTableBearing ? ParagraphAlignment.Left : ParagraphAlignment.Right;
                            }
                            if (!isMaximumValues)
                            {
                                // On the trailing-bearing step no span is read, while the bearing
                                // is still read at the same SpanIndex; on the final chunk that
                                // index equals the span count, so the bearing collection must hold
                                // one more entry than there are spans. In maximum mode both
                                // results stay the blank objects created above.
                                if (!loadCaseFlags.IsLastTableBearing)
                                {                                    
                                    spanResult = combinationResult[loadCaseIndex].spanResultColl[loadCaseFlags.SpanIndex];
                                }
                                bearingResult = combinationResult[loadCaseIndex].bearingResultColl[loadCaseFlags.SpanIndex];
                            }
                           
                            // Span and shear cells are skipped on the trailing-bearing step, which
                            // has no span of its own.
                            if (!loadCaseFlags.IsLastTableBearing)
                            {                              
                                DisplaySpanValues(ref rowCompliance, complianceType, spanResult, loadCaseFlags, loadCaseIndex);
                                DisplayShearValues(ref rowCompliance, complianceType, spanResult, loadCaseFlags);
                            }                            
                            DisplaySpansLocationAndBearings(ref rowCompliance, complianceType, combinationResult[0].spanResultColl,
                                loadCaseFlags);
                            DisplayBearingValues(ref rowCompliance, complianceType, bearingResult, loadCaseFlags, loadCaseIndex);
                            // Advances to the next span; the break ends the walk right after the
                            // trailing bearing.
                            loadCaseFlags.SpanIndex += 1;
                            if (loadCaseFlags.IsLastTableBearing)
                            {
                                break;
                            }
                        }                        
                    }                    
                    // KeepWith keeps the spacer row on the same page as the compliance rows that
                    // follow it in this chunk.
                    emptyRow.KeepWith = allRows.Count - 1;
                }
            }
            catch (Exception exception)
            {
                // A failure skips the remaining chunks; rows added so far stay in the table.
                Logger.Log(exception, "Error DisplaySpanAndBearingValues", LoggingLevel.Error);
            }
        }
    }
}
