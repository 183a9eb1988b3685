/*
 * Picks, for each bearing, the checked load combination with the governing moment, reaction and
 * uplift, tagged with its combination index, bearing index and compliance type. The compliance
 * types come from the shared dicHorizontalComplianceType keys, and the list is stored in the
 * shared lstBearingWithCombinationIndexByCompliance field as well as returned.
 */
using System.Collections.Generic;
using System.Linq;
using LanvaNor.Tables.EngineeringTables.Models;
using AlveRen;

namespace LanvaNor.Tables.EngineeringTables.Utils
{
    public partial class EngineeringTablesUtils
    {
        private List<LoadCasesHorizontalMaximumValue> SetBearingMaximumValues(List<EngineeringCombinationResult> lstCombinationResult, double spansCount)
        {
            // The field is replaced on every call, so earlier results are dropped rather than
            // added to.
            lstBearingWithCombinationIndexByCompliance = new List<LoadCasesHorizontalMaximumValue>();

            // There is one bearing more than spans, so spansCount 2 visits bearings 0, 1 and 2;
            // each bearingResultColl must hold at least spansCount + 1 entries.
            for (var spanIndex = 0; spanIndex < spansCount + 1; spanIndex++)
            {
                // Combinations marked itDDLNotChecked are left out, so they can never govern a
                // bearing.
                var bearingResultByCombinationIndex = lstCombinationResult.Where(x => x.limitState != EngineeringCombinationResult.LimitStatesEnum.itDDLNotChecked).Select(x => new
                {
                    Index = x.index,
                    BearingResults = x.bearingResultColl[spanIndex]
                }).ToList();

                // Keys other than MOMENT, REACTION and UPLIFT match no case and add nothing.
                foreach (EngineeringTablesUtils.ComplianceTypeRowIndices compIndex in dicHorizontalComplianceType.Keys)
                {
                    switch (compIndex)
                    {
                        case ComplianceTypeRowIndices.MOMENT:

                            // An ascending sort keeps the smallest moment; on ties the stable sort
                            // keeps the earliest combination in list order.
                            dynamic minMomentDetails = bearingResultByCombinationIndex.OrderBy(x => x.BearingResults.moment).FirstOrDefault();
                            // FirstOrDefault gives null when every combination was filtered out,
                            // and then no row is added for that bearing.
                            if (minMomentDetails != null)
                                lstBearingWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(
                                                                                                                    minMomentDetails.Index, spanIndex, compIndex, 
                                                                                                                    minMomentDetails.BearingResults.moment));
                            break;

                        case ComplianceTypeRowIndices.REACTION:

                            // A descending sort keeps the largest reaction, e.g. 12 over 9.
                            dynamic maxReactionDetails = bearingResultByCombinationIndex.OrderByDescending(x => x.BearingResults.reaction).FirstOrDefault();
                            if (maxReactionDetails != null)                        
                                lstBearingWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(
                                                                                                                    maxReactionDetails.Index, spanIndex, compIndex, 
                                                                                                                    maxReactionDetails.BearingResults.reaction));

                            break;

                        case ComplianceTypeRowIndices.UPLIFT:

                            // This sorts ascending, so the smallest uplift value is kept.
                            dynamic maxUpliftDetails = bearingResultByCombinationIndex.OrderBy(x => x.BearingResults.uplift).FirstOrDefault();
                            if (maxUpliftDetails != null)                        
                                lstBearingWithCombinationIndexByCompliance.Add(new LoadCasesHorizontalMaximumValue(
                                                                                                                    maxUpliftDetails.Index, spanIndex, compIndex, 
                                                                                                                    maxUpliftDetails.BearingResults.uplift));

                            break;
                    }
                }

            }

            return lstBearingWithCombinationIndexByCompliance;
        }
    }
}
