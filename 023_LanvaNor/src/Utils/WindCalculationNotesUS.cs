/*
 * Builds the one-line wind load note for a US front/back pressure calculation. The design
 * methodology is mapped to a standard edition, a section and a wind-speed label. These are then
 * joined with the method's speed, occupancy, exposure and mean roof height into
 * semicolon-separated text. The class holds no state.
 */
using AlveRen;
using BCUnits;

namespace LanvaNor.Utils
{
    class WindCalculationNotesUS
    {

        internal static string GetNote(WallFrontBackPressureCalculationUS method, AlveRen.AnalysisProblems.DesignMethodologyEnum design)
        {
            string designMethod = "";
            string designMethod_ref = "";
            string speedType = "";
            // A methodology not listed in this switch leaves the edition and section empty, and
            // the note is still produced.
            switch (design)
            {
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.ASD:
                    designMethod = "ASCE 7-05";
                    designMethod_ref = "6.5.12.4.1";
                    break;
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_LSD_ASCE710:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_CHAPPTER_30_PART2_METHOD_2_RIGID:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_LSD_ASCE710_FLEXIBLE:
                    designMethod = "ASCE 7-10";
                    designMethod_ref = "30.4";
                    break;
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASD_ASCE710:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_30_5_METHOD_1:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASD_ASCE710_FLEXIBLE:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_LSD_ASCE710_RIGID:
                    designMethod = "ASCE 7-16";
                    designMethod_ref = "30.3";
                    break;
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_30_4_METHOD_1_FLEXIBLE:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_30_4_METHOD_1_RIGID:
                    designMethod = "ASCE 7-22";
                    designMethod_ref = "30.3";
                    break;
            }


            // Labels are chosen separately from editions, so methodologies that share an edition
            // can get different labels. For example, eDM_ASD_ASCE710 reads Basic Design Wind Speed
            // while eDM_LSD_ASCE710_RIGID reads Ultimate Design Wind Speed, both under ASCE 7-16.
            switch (design)
            {
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.ASD:
                    speedType = "Basic Wind Speed";
                    break;
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_LSD_ASCE710:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_CHAPPTER_30_PART2_METHOD_2_RIGID:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_LSD_ASCE710_FLEXIBLE:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASD_ASCE710_FLEXIBLE:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_LSD_ASCE710_RIGID:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_30_4_METHOD_1_RIGID:
                    speedType = "Ultimate Design Wind Speed";
                    break;
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASD_ASCE710:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_30_5_METHOD_1:
                case AlveRen.AnalysisProblems.DesignMethodologyEnum.eDM_ASCE710_30_4_METHOD_1_FLEXIBLE:
                    speedType = "Basic Design Wind Speed";
                    break;
            }
            // The edition and section are passed as the first two format arguments of the resource
            // text; the topographic factor is always written as 1.0.
            string windLoadNote = string.Format(Resources.Web.Windloadcalculatedbasedon, designMethod, designMethod_ref);
            // Speed and mean roof height are appended through string concatenation, while
            // occupancy and exposure go through ToString.
            string windSpeed = speedType + ": " + method.basicWindSpeed;
            string occupancy = Resources.Web.Occupancy + ": " + method.occupancy.ToString();
            string exposure = Resources.Web.Exposure + ": " + method.exposure.ToString();
            string meanRoofHeight = Resources.Web.Meanroofheight + ": " + method.meanRoofHeight;
            string topographicFactor = Resources.Web.Topographicfactor + ": " + "1.0";
            // For ASD the note reads the resource sentence, then "Basic Wind Speed: " plus the
            // speed, then occupancy, exposure, mean roof height and topographic factor, each after
            // "; ".
            return windLoadNote + "; " + windSpeed + "; " + occupancy + "; " + exposure + "; " + meanRoofHeight + "; " + topographicFactor;
        }
    }
}
