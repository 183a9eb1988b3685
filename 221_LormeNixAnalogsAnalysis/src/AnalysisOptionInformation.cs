/*
 * Analysis settings where only the tolerance can be changed and every other option is a fixed
 * constant.
 */
using System;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public class AnalysisOptionInformation
    {
        public float fTol;

        public AnalysisOptionInformation()
        {
            // 0.03125 is 1/32, which a float holds exactly.
            fTol = (float) 0.03125;
        }

        public int nMaxIterations => 1;
        public float fOverloadFactor => 1.0F;
        public float fConvergenceTol => (float)0.001;
        public int iNumLoadSteps => 1;
        public bool bIncludeFirstOrderP_DeltaEffects => false;
        public bool bIncludeJointDisplacementEffects => false;
        public bool bIncludeShearDeflection => false;
    }
}
