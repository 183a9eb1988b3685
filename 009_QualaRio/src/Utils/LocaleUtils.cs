/*
 * Classifies an analysis as US or Canadian by its design methodology, given either directly or
 * read from a report header's analysis problem. Each check compares against a fixed list, so a
 * methodology in neither list yields false from both.
 */
using AlveRen;
using static AlveRen.AnalysisProblems;

namespace QualaRio.Utils
{
    /**
     * Utility class to wrap and clarify code pertaining to localized behavior
     */
    public class LocaleUtils
    {
        /// <summary>
        /// The header chain payloadHeader.analysisProblem is dereferenced without checks, so every
        /// link must be non-null.
        /// </summary>
        public static bool IsUS(ReportDescriptionHeader rdh)
        {
            return IsUS(rdh.payloadHeader.analysisProblem.designMethodEnum);
        }

        public static bool IsCA(ReportDescriptionHeader rdh)
        {
            return IsCA(rdh.payloadHeader.analysisProblem.designMethodEnum);
        }

        public static bool IsUS(DesignMethodologyEnum code)
        {
            return code == DesignMethodologyEnum.ASD || code == DesignMethodologyEnum.LRFD || code == DesignMethodologyEnum.GIRDER_TRUSS_AASHTO_8TH
                || code == DesignMethodologyEnum.MSE || code == DesignMethodologyEnum.UNIFIED_SERVICEBILITY || code == DesignMethodologyEnum.WALL_FRAMING
                || code == DesignMethodologyEnum.STUDS_DESIGN || code == DesignMethodologyEnum.GIRDER_TRUSS_AASHTO_9TH || code == DesignMethodologyEnum.ROOF_PANELS
                || code == DesignMethodologyEnum.FLOOR_PANELS;
        }

        public static bool IsCA(DesignMethodologyEnum code)
        {
            return code == DesignMethodologyEnum.S6 || code == DesignMethodologyEnum.S6CSA12 || code == DesignMethodologyEnum.S6CSA14 || code == DesignMethodologyEnum.S6CSA19;
        }
    }
}
