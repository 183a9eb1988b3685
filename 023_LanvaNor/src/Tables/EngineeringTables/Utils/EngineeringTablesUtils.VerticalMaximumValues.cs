/*
 * Builds the rows of a vertical-member maximum-values table from a list of engineering combination
 * results. For each quantity it picks the single combination with the governing value and records
 * that combination's index, a row identifier, the value and, where it applies, a direction label.
 * Bending, shear, deflection and combined values are ranked by magnitude, while top reaction and
 * compression are ranked by signed value. Deflection is searched only among serviceability
 * results. Each pick is a separate pass over the input, so the input list is not changed.
 */
using LanvaNor.Tables.EngineeringTables.Models;
using AlveRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Tables.EngineeringTables.Utils
{
    public partial class EngineeringTablesUtils
    {
        /// <summary>
        /// Returns up to eleven rows, in a fixed order: bending, shear, deflection, top reaction,
        /// compression, then combined. Each pick is a stable descending sort followed by
        /// FirstOrDefault, so on ties the earliest result in the input wins.
        /// </summary>
        public List<LoadCasesVerticalMaximumValue> GetVerticalLoadCasesMaximumValues(List<EngineeringCombinationResult> lstCombinationResult)
        {
            List<LoadCasesVerticalMaximumValue> lstCVMV = new List<LoadCasesVerticalMaximumValue>();

            //MinMaxBendingDeflection
            dynamic maxBendingFB = lstCombinationResult.OrderByDescending(x => Math.Abs(x.columnResult.frontback.bending)).FirstOrDefault();
            // FirstOrDefault gives null only for an empty input here, so an empty list yields an
            // empty result. A null value on the chosen result is written as 0.
            if (maxBendingFB != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxBendingFB.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.BendingMoment, maxBendingFB.columnResult.frontback.bending ?? 0, "FrontBack"));
            dynamic maxBendingLR = lstCombinationResult.OrderByDescending(x => Math.Abs(x.columnResult.leftright.bending)).FirstOrDefault();
            if (maxBendingLR != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxBendingLR.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.BendingMoment, maxBendingLR.columnResult.leftright.bending ?? 0, "LeftRight"));

            //MinMaxShear
            dynamic maxShearFB = lstCombinationResult.OrderByDescending(x => Math.Abs(x.columnResult.frontback.shear)).FirstOrDefault();
            if (maxShearFB != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxShearFB.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.SHEAR, maxShearFB.columnResult.frontback.shear ?? 0, "FrontBack"));
            dynamic maxShearLR = lstCombinationResult.OrderByDescending(x => Math.Abs(x.columnResult.leftright.shear)).FirstOrDefault();
            if (maxShearLR != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxShearLR.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.SHEAR, maxShearLR.columnResult.leftright.shear ?? 0, "LeftRight"));

            //MinMaxDeflection
            dynamic maxDeflectionFB = lstCombinationResult.Where(x => x.limitState == AlveRen.EngineeringCombinationResult.LimitStatesEnum.Service || x.limitState == AlveRen.EngineeringCombinationResult.LimitStatesEnum.ServiceCUF).OrderByDescending(x => Math.Abs(x.columnResult.frontback.deflection)).FirstOrDefault();
            // Only Service and ServiceCUF results are candidates. This pick can be null, and its
            // row left out, even when the input is not empty.
            if (maxDeflectionFB != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxDeflectionFB.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.TopDeflectionAllowable, maxDeflectionFB.columnResult.frontback.deflection ?? 0, "FrontBack"));
            dynamic maxDeflectionLR = lstCombinationResult.Where(x => x.limitState == AlveRen.EngineeringCombinationResult.LimitStatesEnum.Service || x.limitState == AlveRen.EngineeringCombinationResult.LimitStatesEnum.ServiceCUF).OrderByDescending(x => Math.Abs(x.columnResult.leftright.deflection)).FirstOrDefault();
            if (maxDeflectionLR != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxDeflectionLR.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.TopDeflectionAllowable, maxDeflectionLR.columnResult.leftright.deflection ?? 0, "LeftRight"));

            //MinMaxTopReaction -- reaction
            dynamic maxTopReaction = lstCombinationResult.OrderByDescending(x => x.columnResult.reaction).FirstOrDefault();
            // This ranks by signed value, not magnitude. A reaction of 10 beats one of -50, so the
            // largest positive value governs.
            if(maxTopReaction != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxTopReaction.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.TopReaction, maxTopReaction.columnResult.reaction ?? 0));

            //MinMaxCompression -- compression
            dynamic maxCompression = lstCombinationResult.OrderByDescending(x => x.columnResult.compression).FirstOrDefault();
            if(maxCompression != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxCompression.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.COMPRESSION, maxCompression.columnResult.compression ?? 0));

            //MinMaxCombined -- Combined
            dynamic maxCombinedFB = lstCombinationResult.OrderByDescending(x => Math.Abs(x.columnResult.combined)).FirstOrDefault();
            // This COMBINED row uses the top-level combined value and is labelled "Axial",
            // separately from the two directional combined values below.
            if(maxCombinedFB != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxCombinedFB.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.COMBINED, maxCombinedFB.columnResult.combined ?? 0, "Axial"));

            // The front-back and left-right combined values are ranked by magnitude independently.
            // This lets the three COMBINED rows come from different combinations.
            dynamic maxCombinedLR = lstCombinationResult.OrderByDescending(x => Math.Abs(x.columnResult.frontback.combined)).FirstOrDefault();
            if(maxCombinedLR != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxCombinedLR.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.COMBINED, maxCombinedLR.columnResult.frontback.combined ?? 0, "FrontBack"));

            dynamic maxCombinedRL = lstCombinationResult.OrderByDescending(x => Math.Abs(x.columnResult.leftright.combined)).FirstOrDefault();
            if (maxCombinedRL != null)
                lstCVMV.Add(new LoadCasesVerticalMaximumValue(maxCombinedRL.index, EngineeringTablesUtils.VerticalComplianceTypeRowIndices.COMBINED, maxCombinedRL.columnResult.leftright.combined ?? 0, "LeftRight"));

            // Callers should not rely on a fixed row count: deflection rows, or all rows, may be
            // missing.
            return lstCVMV;
        }
    }
}
