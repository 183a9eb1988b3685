/*
 * Supplies lookup data for engineering table headers and rows: two ordered lists of compliance
 * types for horizontal and vertical control headers, an ordered list of factor names, two
 * row-index enums, and dictionaries that turn horizontal and vertical row indices into header
 * labels. All of it is per-instance field state set by initializers, so each
 * EngineeringTablesUtils object builds its own copies when it is constructed.
 */
using RenteVio;
using LanvaNor.Tables.EngineeringTables.Models;
using BCUnits;
using System.Collections.Generic;

namespace LanvaNor.Tables.EngineeringTables.Utils
{
    public partial class EngineeringTablesUtils
    {
        /// <summary>
        /// Six compliance types for horizontal members, held in this order, so code that walks the
        /// list sees SPAN first and UPLIFT last.
        /// </summary>
        List<ControlValueDO.ComplianceTypeEnum> horizontalControlHeaders = new List<ControlValueDO.ComplianceTypeEnum>() {ControlValueDO.ComplianceTypeEnum.SPAN,
                                                                                                                                  ControlValueDO.ComplianceTypeEnum.MOMENT,
                                                                                                                                  ControlValueDO.ComplianceTypeEnum.SHEAR,
                                                                                                                                  ControlValueDO.ComplianceTypeEnum.SHEARRED,
                                                                                                                                  ControlValueDO.ComplianceTypeEnum.REACTION,
                                                                                                                                  ControlValueDO.ComplianceTypeEnum.UPLIFT};

        /// <summary>
        /// Six compliance types for vertical members; unlike the horizontal list it uses RED_SHEAR
        /// rather than SHEARRED, and it adds COMPRESSION and COMBINED.
        /// </summary>
        List<ControlValueDO.ComplianceTypeEnum> verticalControlHeaders = new List<ControlValueDO.ComplianceTypeEnum>() {ControlValueDO.ComplianceTypeEnum.BENDING,
                                                                                                                                ControlValueDO.ComplianceTypeEnum.TOTALDEFLECTION,
                                                                                                                                ControlValueDO.ComplianceTypeEnum.SPAN,
                                                                                                                                ControlValueDO.ComplianceTypeEnum.RED_SHEAR,
                                                                                                                                ControlValueDO.ComplianceTypeEnum.COMPRESSION,
                                                                                                                                ControlValueDO.ComplianceTypeEnum.COMBINED};

        /// <summary>
        /// Eight factor names, CD through CV, held in alphabetical order.
        /// </summary>
        List<FactorDO.FactorNameEnum> rowFactors = new List<FactorDO.FactorNameEnum>() {FactorDO.FactorNameEnum.CD,
                                                                          FactorDO.FactorNameEnum.CF,
                                                                          FactorDO.FactorNameEnum.CI,
                                                                          FactorDO.FactorNameEnum.CM,
                                                                          FactorDO.FactorNameEnum.CP,
                                                                          FactorDO.FactorNameEnum.CR,
                                                                          FactorDO.FactorNameEnum.CT,
                                                                          FactorDO.FactorNameEnum.CV};

        /// <summary>
        /// Members without explicit values number from 0, so SPANS is 0 and LIVENEGDEFL is 9.
        /// </summary>
        public enum ComplianceTypeRowIndices
        {
            SPANS,
            MOMENT,
            SHEAR,
            SHEARRED,
            REACTION,
            UPLIFT,
            TOTALDEFL,
            LIVEDEFL,
            NEGDEFL,
            LIVENEGDEFL,
            /// <summary>
            /// COMBO and SPANLENGTH reuse the values of SPANS and MOMENT, so they compare equal to
            /// those members; for example
            /// dicHorizontalComplianceType[ComplianceTypeRowIndices.SPANLENGTH] returns the MOMENT
            /// label.
            /// </summary>
            COMBO = 0,
            SPANLENGTH = 1
        }

        /// <summary>
        /// BENDING through COMBINED take the values 0 to 5 in declaration order.
        /// </summary>
        public enum VerticalComplianceTypeRowIndices
        {
            BENDING,
            SHEAR,
            TOTALDEFL,
            REACTION,
            COMPRESSION,
            COMBINED,
            /// <summary>
            /// These aliases equal BENDING, SHEAR and TOTALDEFL in turn, so TopReaction (2) used as
            /// a key in dicVerticalComplianceType gets the TOTALDEFL label.
            /// </summary>
            BendingMoment = 0,
            TopDeflectionAllowable = 1,
            TopReaction = 2
        }

        /// <summary>
        /// Each label joins a localized Resources.Language string, read once when the instance is
        /// created, with a fixed unit suffix: ft-lbs for moment, lbs for forces and in for
        /// deflections. Every horizontal index from SPANS to LIVENEGDEFL has an entry.
        /// </summary>
        private Dictionary<ComplianceTypeRowIndices, string> dicHorizontalComplianceType = new Dictionary<ComplianceTypeRowIndices, string> { 
            { ComplianceTypeRowIndices.SPANS, ""},
            { ComplianceTypeRowIndices.MOMENT, Resources.Language.MOMENT + " (ft-lbs)"},
            { ComplianceTypeRowIndices.SHEAR, Resources.Language.SHEAR + " (lbs)"},
            { ComplianceTypeRowIndices.SHEARRED, Resources.Language.SHEARRED + " (lbs)"},
            { ComplianceTypeRowIndices.REACTION, Resources.Language.REACTION + " (lbs)"},
            { ComplianceTypeRowIndices.UPLIFT, Resources.Language.UPLIFT + " (lbs)"},
            { ComplianceTypeRowIndices.TOTALDEFL, Resources.Language.TOTALDEFL + " (in)"},
            { ComplianceTypeRowIndices.LIVEDEFL, Resources.Language.LIVEDEFL + " (in)"},
            { ComplianceTypeRowIndices.NEGDEFL, Resources.Language.NEGDEFL + " (in)"},
            { ComplianceTypeRowIndices.LIVENEGDEFL, Resources.Language.LIVENEGDEFL + " (in)"},
        };

        /// <summary>
        /// Only BENDING, SHEAR, TOTALDEFL and REACTION have labels; looking up COMPRESSION or
        /// COMBINED with the indexer throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        private Dictionary<VerticalComplianceTypeRowIndices, string> dicVerticalComplianceType = new Dictionary<VerticalComplianceTypeRowIndices, string> {
            { VerticalComplianceTypeRowIndices.BENDING, Resources.Language.BENDING + " (ft-lbs)"},
            {VerticalComplianceTypeRowIndices.SHEAR, Resources.Language.SHEAR + " (lbs)"},
            {VerticalComplianceTypeRowIndices.TOTALDEFL, Resources.Language.TOTALDEFL + " (in)"},
            { VerticalComplianceTypeRowIndices.REACTION, Resources.Language.REACTION + " (lbs)"},
        };
    }
}
