/*
 * Finds, for every span and every compliance type keyed in dicHorizontalComplianceType, the load
 * combination that governs and records its value. Combination results are first filtered by limit
 * state to suit the compliance type, then reduced to each combination's result for the current
 * span, and the largest value is picked, or the smallest for the two negative deflection types.
 * Each pick becomes a LoadCasesHorizontalMaximumValue holding the combination index, span index,
 * compliance type and value. The picks are gathered in the lstSpanWithCombinationIndexByCompliance
 * field, which is replaced on every call and also returned.
 */
using System.Collections.Generic;
using System.Linq;
using LanvaNor.Tables.EngineeringTables.Models;
using BCCalcResources;
using AlveRen;
using RenteVio;

namespace LanvaNor.Tables.EngineeringTables.Utils
{
    public partial class EngineeringTablesUtils
    {
           /// <summary>
           /// Entries are added span by span; within a span they follow the key order of
           /// dicHorizontalComplianceType, and shear types add a LEFT and a RIGHT entry.
           /// </summary>
           private List<LoadCasesHorizontalMaximumValue> SetSpanMaximumValues(List<EngineeringCombinationResult> lstCombinationResult, double spansCount)
            {
                // A new list is assigned rather than cleared, so entries from an earlier call are
                // dropped, and a list returned by that call keeps its old contents.
                lstSpanWithCombinationIndexByCompliance = new List<LoadCasesHorizontalMaximumValue>();
                List<EngineeringCombinationResult> lstFilteredResult = new List<EngineeringCombinationResult>();
                // spansCount is a double, so a fractional count rounds up: 2.5 visits spans 0, 1
                // and 2.
                for (int index = 0; index < spansCount; index++)
                {
                    foreach (ComplianceTypeRowIndices item in dicHorizontalComplianceType.Keys)
                    {
                        if (item == ComplianceTypeRowIndices.LIVEDEFL || item == ComplianceTypeRowIndices.LIVENEGDEFL)
                        {
                            lstFilteredResult = lstCombinationResult.Where(x => x.limitState == EngineeringCombinationResult.LimitStatesEnum.LiveLoadDeflection).ToList();
                        }
                        else if (item == ComplianceTypeRowIndices.TOTALDEFL || item == ComplianceTypeRowIndices.NEGDEFL)
                        {
                            lstFilteredResult = lstCombinationResult.Where(x => x.limitState == EngineeringCombinationResult.LimitStatesEnum.TotalLoadDeflection
                            || x.limitState == EngineeringCombinationResult.LimitStatesEnum.NegativeTotalLoadDeflection).ToList();
                        }
                        else
                        {
                            // Moment, shear and reduced shear are taken from both Strength and
                            // TotalLoadDeflection combinations. NEGDEFL uses the total deflection
                            // filter above instead.
                            lstFilteredResult = lstCombinationResult.Where(x => x.limitState == EngineeringCombinationResult.LimitStatesEnum.STRENGTH
                            || x.limitState == EngineeringCombinationResult.LimitStatesEnum.TotalLoadDeflection).ToList();
                        }

                        // Each filtered result must have a span result at position index, or the
                        // indexer fails; x.index is kept so the entry can name its combination.
                        var spanResults = lstFilteredResult.Select(x => new { x.index, resultSpan = x.spanResultColl[index] }).ToList();

                        switch (item)
                        {
                            case ComplianceTypeRowIndices.MOMENT:
                                // LINQ ordering is stable, so on a tie the earlier combination in
                                // the list wins: moments 10, 25, 25 from combinations 3, 5, 8 pick
                                // combination 5.
                                var firstMomentItem = spanResults.OrderByDescending(x => x.resultSpan.moment).FirstOrDefault();
                                // FirstOrDefault gives null when no combination matched the
                                // filter, and then no entry is added for this span and type.
                                if (firstMomentItem != null)
                                {
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstMomentItem.index, index, item, firstMomentItem.resultSpan.moment));
                                }
                                break;

                            case ComplianceTypeRowIndices.SHEAR:
                                // Left and right shear are maximised separately, so the two
                                // entries may come from different combinations.
                                var firstShearLeftItem = spanResults.OrderByDescending(x => x.resultSpan.shearLeft).FirstOrDefault();
                                if (firstShearLeftItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstShearLeftItem.index, index, item, firstShearLeftItem.resultSpan.shearLeft, "LEFT"));
                                var firstShearRightItem = spanResults.OrderByDescending(x => x.resultSpan.shearRight).FirstOrDefault();
                                if (firstShearRightItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstShearRightItem.index, index, item, firstShearRightItem.resultSpan.shearRight, "RIGHT"));

                                break;
                            case ComplianceTypeRowIndices.SHEARRED:
                                // Reduced shear follows the same left and right pattern as shear,
                                // using the reduced values.
                                var firstRedShearLeftItem = spanResults.OrderByDescending(x => x.resultSpan.shearRedLeft).FirstOrDefault();
                                if (firstRedShearLeftItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstRedShearLeftItem.index, index, item, firstRedShearLeftItem.resultSpan.shearRedLeft, "LEFT"));
                                var firstRedShearRightItem = spanResults.OrderByDescending(x => x.resultSpan.shearRedRight).FirstOrDefault();
                                if (firstRedShearRightItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstRedShearRightItem.index, index, item, firstRedShearRightItem.resultSpan.shearRedRight, "RIGHT"));
                                break;

                            case ComplianceTypeRowIndices.TOTALDEFL:
                                // Only TotalLoadDeflection and NegativeTotalLoadDeflection results
                                // reach this point.
                                var firstTotalDeflectionItem = spanResults.OrderByDescending(x => x.resultSpan.deflectionTotal).FirstOrDefault();
                                if (firstTotalDeflectionItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstTotalDeflectionItem.index, index, item, firstTotalDeflectionItem.resultSpan.deflectionTotal));
                                break;

                            case ComplianceTypeRowIndices.LIVEDEFL:
                                // Only LiveLoadDeflection results reach this point.
                                var firstLiveDeflectionItem = spanResults.OrderByDescending(x => x.resultSpan.deflectionLive).FirstOrDefault();
                                if (firstLiveDeflectionItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstLiveDeflectionItem.index, index, item, firstLiveDeflectionItem.resultSpan.deflectionLive));
                                break;

                            case ComplianceTypeRowIndices.NEGDEFL:
                                // Ascending order picks the smallest value, the most negative one:
                                // deflections -3, -7 and 1 give -7.
                                var firstNegativeDeflectionItem = spanResults.OrderBy(x => x.resultSpan.deflectionNeg).FirstOrDefault();
                                if (firstNegativeDeflectionItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstNegativeDeflectionItem.index, index, item, firstNegativeDeflectionItem.resultSpan.deflectionNeg));
                                break;

                            case ComplianceTypeRowIndices.LIVENEGDEFL:
                                // Like NEGDEFL, this takes the smallest value, but of the live
                                // load negative deflection from live load results.
                                var firstNegativeLiveDeflectionItem = spanResults.OrderBy(x => x.resultSpan.deflectionLiveNeg).FirstOrDefault();
                                if (firstNegativeLiveDeflectionItem != null)
                                    lstSpanWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(firstNegativeLiveDeflectionItem.index, index, item, firstNegativeLiveDeflectionItem.resultSpan.deflectionLiveNeg));
                                break;

                        }
                    }

                }
                // The returned reference is the same list the field now holds, so later changes
                // through either are seen by both.
                return lstSpanWithCombinationIndexByCompliance;
            }
    }
}
