/*
 * Serializable holder for the KD, KSCP and FCP float parameters behind
 * ISupportSolutionCsaDesignParams. Each is 0 until set and accepts any value.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    using System;

    using Lormenix.Design;

    [Serializable]
    internal class CsaDesignParams : ISupportSolutionCsaDesignParams
    {
        private float kd;
        private float kscp;
        private float fcp;

        public float KD { get => kd; set => kd = value; }
        public float KSCP { get => kscp; set => kscp = value; }
        public float FCP { get => fcp; set => fcp = value; }
    }
}
