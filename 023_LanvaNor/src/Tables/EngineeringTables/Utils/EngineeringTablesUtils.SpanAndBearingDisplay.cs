/*
 * Fills cells of a MigraDoc table row with engineering results: bearing markers and span lengths,
 * shear at each end of a span, moment and deflection for a span, and moment, reaction or uplift at
 * a bearing. Each Display method acts only for certain compliance row types. It takes either the
 * current load case's own result or the stored entry from lstSpanWithCombinationIndexByCompliance
 * or lstBearingWithCombinationIndexByCompliance, depending on flags.IsMaximumValues. The value is
 * converted to text through UnitUtils and written by DisplayAndMergeCell.
 * DisplayHorizontalBoldCell then bolds a load case's value when it equals the stored maximum.
 * Exceptions are logged and not rethrown, so a row can be left partly filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QualaRio;
using LanvaNor.Tables.EngineeringTables.Models;
using RenteVio;
using CSUtil.Logging;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.EngineeringTables.Utils
{
    public partial class EngineeringTablesUtils
    {
        #region Span Location
        /// <summary>
        /// Acts only on the span-length row. It writes a bearing marker in the left-bearing column
        /// and, after it, the span's design length in the begin-span column.
        /// </summary>
        private void DisplaySpansLocationAndBearings(ref Row currentRow, ComplianceTypeRowIndices complianceIndex,
            List<EngineeringSpanResult> lstSpanResult, LoadCasesFlags flags)
        {
            if (complianceIndex == ComplianceTypeRowIndices.SPANLENGTH)
            {
                try
                {
                    // Δ marks a bearing. The following check blanks it at a cantilever end, that
                    // is the last bearing with a right cantilever or the first bearing with a left
                    // cantilever.
                    string currentBearingWidth = "Δ";
                    if ((flags.HasRightCantilever && flags.IsLastBearing) || (flags.HasLeftCantilever && flags.IsFirstBearing))
                    {
                        currentBearingWidth = "";
                    }

                    DisplayAndMergeCell(ref currentRow, complianceIndex, flags.ColumnIndexLeftBearing, currentBearingWidth, flags.BearingTextAlignment, 1);

                    // The last bearing of the table has no span after it, so no span length is
                    // written there and lstSpanResult is not indexed.
                    if (!flags.IsLastTableBearing)
                    {
                        string spanLocation = UnitUtils.GetLocation(lstSpanResult[flags.SpanIndex].designSpanLength, flags.IsMetric);
                        DisplayAndMergeCell(ref currentRow, complianceIndex, flags.ColumnIndexBeginSpan, spanLocation, ParagraphAlignment.Center, 1);
                    }

                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Error {nameof(DisplaySpansLocationAndBearings)}");
                }
            }
        }

        /// <summary>
        /// Handles the SHEAR and SHEARRED rows, writing two values per span: the left-end shear,
        /// aligned left, and the right-end shear, aligned right.
        /// </summary>
        private void DisplayShearValues(ref Row currentRow, ComplianceTypeRowIndices complianceIndex, EngineeringSpanResult spanResultsByLoadCase
            , LoadCasesFlags flags)
        {
            if (complianceIndex == ComplianceTypeRowIndices.SHEAR
                || complianceIndex == ComplianceTypeRowIndices.SHEARRED)
            {
                try
                {
                    // The stored entry is matched on span index, compliance type and the Side text
                    // "LEFT". The right side below uses "RIGHT" in the same way.
                    var leftSpanCompliance = lstSpanWithCombinationIndexByCompliance
                        .Where(x => x.SpanIndex == flags.SpanIndex
                            && x.ComplianceType == complianceIndex && x.Side == "LEFT").FirstOrDefault();

                    double leftSpanMaxCompliance = 0;
                    // In maximum mode the stored Value is shown. Otherwise the load case's own
                    // field is used, shearLeft for SHEAR and shearRedLeft for SHEARRED.
                    if (flags.IsMaximumValues)
                    {
                        leftSpanMaxCompliance = leftSpanCompliance.Value;
                    }
                    else
                    {
                        leftSpanMaxCompliance = (complianceIndex == ComplianceTypeRowIndices.SHEAR) ? spanResultsByLoadCase.shearLeft : spanResultsByLoadCase.shearRedLeft;
                    }

                    string leftSpanShearResult = UnitUtils.ConvertFromNewtonsToPound(leftSpanMaxCompliance, flags.IsMetric, 0, false, BCUnits.BCUnitTool.Tens.tens);
                    // At the table's first bearing the left shear starts in the left-bearing
                    // column and merges two cells to the right. Elsewhere it starts in the
                    // right-bearing column and merges one.
                    int firstColumnByCompliance = flags.IsFirstTableBearing ? flags.ColumnIndexLeftBearing : flags.ColumnIndexRightBearing;
                    int mergeColumns = flags.IsFirstTableBearing ? 2 : 1;
                    DisplayAndMergeCell(ref currentRow, complianceIndex, firstColumnByCompliance, leftSpanShearResult, ParagraphAlignment.Left, mergeColumns);
                    DisplayHorizontalBoldCell(ref currentRow, firstColumnByCompliance, leftSpanMaxCompliance, leftSpanCompliance, flags);

                    var rightSpanCompliance = lstSpanWithCombinationIndexByCompliance
                        .Where(x => x.SpanIndex == flags.SpanIndex
                            && x.ComplianceType == complianceIndex && x.Side == "RIGHT").FirstOrDefault();

                    double rightSpanMaxCompliance = 0;
                    if (flags.IsMaximumValues)
                    {
                        rightSpanMaxCompliance = rightSpanCompliance.Value;
                    }
                    else
                    {
                        rightSpanMaxCompliance = (complianceIndex == ComplianceTypeRowIndices.SHEAR) ? spanResultsByLoadCase.shearRight : spanResultsByLoadCase.shearRedRight;
                    }

                    string rightSpanShearResult = UnitUtils.ConvertFromNewtonsToPound(rightSpanMaxCompliance, flags.IsMetric, 0, false, BCUnits.BCUnitTool.Tens.tens);
                    int columnByCompliance = flags.ColumnIndexEndSpan;
                    // The right shear always starts at the end-span column. It merges one extra
                    // cell only for the table's last span, mirroring the first-bearing case on the
                    // left.
                    mergeColumns = flags.IsLastTableSpan ? 2 : 1;
                    DisplayAndMergeCell(ref currentRow, complianceIndex, columnByCompliance, rightSpanShearResult, ParagraphAlignment.Right, mergeColumns);
                    DisplayHorizontalBoldCell(ref currentRow, columnByCompliance, rightSpanMaxCompliance, rightSpanCompliance, flags);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Error {nameof(DisplayShearValues)}");
                }
            }
        }

        /// <summary>
        /// Writes one centred value in the begin-span column for MOMENT, or for one of the four
        /// deflection rows. The moment is shown in feet-pounds or newton-metres and deflections as
        /// lengths.
        /// </summary>
        private void DisplaySpanValues(ref Row currentRow, ComplianceTypeRowIndices complianceIndex, EngineeringSpanResult spanResultsByLoadCase
            , LoadCasesFlags flags, int loadCaseIndex)
        {
            try
            {
                // The match uses span index and compliance type with no side, so the first entry
                // for the span is taken.
                var maxCompliance = lstSpanWithCombinationIndexByCompliance.Where(x => x.SpanIndex == flags.SpanIndex
                    && x.ComplianceType == complianceIndex).FirstOrDefault();
                double currentSpanMaxCompliance = 0;

                if (complianceIndex == ComplianceTypeRowIndices.MOMENT)
                {
                    currentSpanMaxCompliance = flags.IsMaximumValues ? maxCompliance.Value : spanResultsByLoadCase.moment;
                    DisplayAndMergeCell(ref currentRow, complianceIndex, flags.ColumnIndexBeginSpan,
                        UnitUtils.ConvertFromNewtonsMetersToFeetPound(currentSpanMaxCompliance, flags.IsMetric, 0, false), ParagraphAlignment.Center, 1);
                }
                else if (complianceIndex == ComplianceTypeRowIndices.TOTALDEFL
                   || complianceIndex == ComplianceTypeRowIndices.LIVEDEFL
                   || complianceIndex == ComplianceTypeRowIndices.NEGDEFL
                   || complianceIndex == ComplianceTypeRowIndices.LIVENEGDEFL)
                {
                    string unitResult = "";
                    // Each deflection row reads its own field: total, live, negative or
                    // live-negative. In maximum mode all four read the stored Value.
                    switch (complianceIndex)
                    {
                        case ComplianceTypeRowIndices.TOTALDEFL:
                            currentSpanMaxCompliance = flags.IsMaximumValues ? maxCompliance.Value : spanResultsByLoadCase.deflectionTotal;
                            break;
                        case ComplianceTypeRowIndices.LIVEDEFL:
                            currentSpanMaxCompliance = flags.IsMaximumValues ? maxCompliance.Value : spanResultsByLoadCase.deflectionLive;
                            break;
                        case ComplianceTypeRowIndices.NEGDEFL:
                            currentSpanMaxCompliance = flags.IsMaximumValues ? maxCompliance.Value : spanResultsByLoadCase.deflectionNeg;
                            break;
                        case ComplianceTypeRowIndices.LIVENEGDEFL:
                            currentSpanMaxCompliance = flags.IsMaximumValues ? maxCompliance.Value : spanResultsByLoadCase.deflectionLiveNeg;
                            break;
                        default:
                            break;
                    }
                    // Deflections are formatted with three decimals, for example 0.012345 becomes
                    // 0.012 in the chosen unit system.
                    unitResult = UnitUtils.GetLengthDecimal(currentSpanMaxCompliance, flags.IsMetric, 3, true);
                    DisplayAndMergeCell(ref currentRow, complianceIndex, 
                        flags.ColumnIndexBeginSpan, unitResult, 
                        ParagraphAlignment.Center, 1);
                }
                // Runs for every compliance type. For a type not handled above,
                // currentSpanMaxCompliance stays 0, so no bolding happens.
                DisplayHorizontalBoldCell(ref currentRow, flags.ColumnIndexBeginSpan, currentSpanMaxCompliance, maxCompliance, flags);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, $"Error {nameof(DisplaySpanValues)}");
            }
        }
        #endregion

        #region Bearing -- Reaction
        /// <summary>
        /// Handles the MOMENT, REACTION and UPLIFT rows at a bearing. The stored entry comes from
        /// the bearing list and is matched by flags.SpanIndex and compliance type. The value always
        /// goes in the left-bearing column.
        /// </summary>
        private void DisplayBearingValues(ref Row currentRow, ComplianceTypeRowIndices complianceIndex, EngineeringBearingResult bearingResultsByLoadCase
            , LoadCasesFlags flags, int loadCaseIndex)
        {
            if (complianceIndex == ComplianceTypeRowIndices.MOMENT
                || complianceIndex == ComplianceTypeRowIndices.REACTION
                || complianceIndex == ComplianceTypeRowIndices.UPLIFT)
            {
                try
                {
                    // Bearing maximum compliance result
                    var bearingValue = lstBearingWithCombinationIndexByCompliance.Where(x => x.SpanIndex == flags.SpanIndex
                    && x.ComplianceType == complianceIndex).FirstOrDefault();
                    double bearingMaxCompliance = 0;
                    string unitResult = "";

                    switch (complianceIndex)
                    {
                        case ComplianceTypeRowIndices.MOMENT:
                            // Bearing moment uses the same feet-pound conversion as span moment.
                            // Reaction and uplift below share the newton-to-pound conversion.
                            bearingMaxCompliance = flags.IsMaximumValues ? bearingValue.Value : bearingResultsByLoadCase.moment;
                            unitResult = UnitUtils.ConvertFromNewtonsMetersToFeetPound(bearingMaxCompliance, flags.IsMetric, 0, false);
                            break;
                        case ComplianceTypeRowIndices.REACTION:
                        case ComplianceTypeRowIndices.UPLIFT:
                            if (complianceIndex == ComplianceTypeRowIndices.REACTION)
                            {
                                bearingMaxCompliance = flags.IsMaximumValues ? bearingValue.Value : bearingResultsByLoadCase.reaction;
                            }
                            else
                            {
                                bearingMaxCompliance = flags.IsMaximumValues ? bearingValue.Value : bearingResultsByLoadCase.uplift;
                            }

                            unitResult = UnitUtils.ConvertFromNewtonsToPound(bearingMaxCompliance, flags.IsMetric, 0, false);
                            break;
                        default:
                            break;
                    }
                    // At a cantilever end there is no bearing, so the text is cleared, matching
                    // the blank marker in the span-length row. bearingMaxCompliance still holds
                    // its value and is still passed to the bold check.
                    if ((flags.HasRightCantilever && flags.IsLastBearing) || (flags.HasLeftCantilever && flags.IsFirstBearing))
                    {
                        unitResult = "";
                    }
                    DisplayAndMergeCell(ref currentRow, complianceIndex, flags.ColumnIndexLeftBearing, unitResult, flags.BearingTextAlignment, 1);
                    DisplayHorizontalBoldCell(ref currentRow, flags.ColumnIndexLeftBearing, bearingMaxCompliance, bearingValue, flags);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Error {nameof(DisplayBearingValues)}");
                }
            }
        }
        #endregion


        #region Cell Values /Display
        /// <summary>
        /// Display and merge cell per columnIndex
        /// </summary>
        private void DisplayAndMergeCell(ref Row currentRow, ComplianceTypeRowIndices complianceIndex,
    int columnIndex, string textValue, MigraDocCore.DocumentObjectModel.ParagraphAlignment cellAlignment, int mergedCells = 1)
        {
            // AddParagraph appends to the cell, so writing the same cell twice would stack two
            // paragraphs in it.
            currentRow[columnIndex].AddParagraph(textValue);
            // MigraDoc's MergeRight counts extra cells. The default of 1 makes the text span this
            // column and the next one, and 2 spans three columns.
            currentRow[columnIndex].MergeRight = mergedCells;
            currentRow[columnIndex].Format.Alignment = cellAlignment;

            // Only the span-length row gets a top border of width 1 on each cell written, which
            // separates it from the rows above.
            if (complianceIndex == ComplianceTypeRowIndices.SPANLENGTH)
            {
                currentRow[columnIndex].Borders.Top.Width = 1;
            }
        }

        /// <summary>
        /// Used only when showing a single load case rather than the maxima. It bolds the cell when
        /// the value is non-zero and exactly equals the stored maximum Value. For example, a shear
        /// of 1500 with a stored 1500 is bolded, marking the governing load case.
        /// </summary>
        private void DisplayHorizontalBoldCell(ref Row currentRow, int columnIndex, double complianceValue
            , LoadCasesHorizontalMaximumValue maxCompliance, LoadCasesFlags flags)
        {
            if (!flags.IsMaximumValues)
            {
                // Requiring a non-zero value keeps cells whose result and stored maximum are both
                // 0 from all being bolded.
                if (complianceValue != 0 && maxCompliance.Value == complianceValue)
                {
                    currentRow[columnIndex].Format.Font.Bold = true;
                }
            }
        }
        #endregion
    }
}
