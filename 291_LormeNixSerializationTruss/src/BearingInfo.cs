/*
 * Holds one bearing's recorded values as a plain data object. The parameterless constructor leaves
 * every property null. The full constructor copies each argument into the matching property with
 * no checks. Lists are stored by reference, so the caller and the instance share the same list
 * objects, and later changes through either one show up in both.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class BearingInfo
    {
        public BearingInfo() { }

        public BearingInfo(List<MinimumSideNailingValue> minimumSideNailingValues, List<float> contactLengths, List<float> actualContactLengths, bool? failed, float? contactStart, float? contactEnd,
            float? effBrgLength, bool? isType2BearingCA, bool? isFlushPlateRequired, bool? isCase2BearingAsCase1Possible, BearingInfoMaterial bearingMaterial, Bearing bp, List<IJoint2> jntPtr, int? nJnts, List<ITrussMember> mpArray, List<bool> bEnd)
        {
            MinimumSideNailingValues = minimumSideNailingValues;
            ContactLengths = contactLengths;
            ActualContactLengths = actualContactLengths;
            Failed = failed;
            ContactStart = contactStart;
            ContactEnd = contactEnd;
            this.EffBrgLength = effBrgLength;
            IsType2BearingCA = isType2BearingCA;
            IsFlushPlateRequired = isFlushPlateRequired;
            IsCase2BearingAsCase1Possible = isCase2BearingAsCase1Possible;
            BearingMaterial = bearingMaterial;
            Bp = bp;
            JntPtr = jntPtr;
            // NJnts is assigned on its own and is not derived from JntPtr, so nothing here keeps
            // it equal to JntPtr.Count. Likewise, the lengths of MpArray and BEnd are never
            // checked against JntPtr or against each other.
            NJnts = nJnts;
            MpArray = mpArray;
            BEnd = bEnd;
        }
        public List<MinimumSideNailingValue> MinimumSideNailingValues { get; set; }
        public List<float> ContactLengths { get; set; }
        public List<float> ActualContactLengths { get; set; }
        /// <summary>
        /// The flags are bool?, so each has three states; null stays distinct from false, and
        /// readers must handle all three.
        /// </summary>
        public bool? Failed { get; set; }
        public float? ContactStart { get; set; }
        public float? ContactEnd { get; set; }
        public float? EffBrgLength { get; set; }
        public bool? IsType2BearingCA { get; set; }
        public bool? IsFlushPlateRequired { get; set; }
        public bool? IsCase2BearingAsCase1Possible { get; set; }
        public BearingInfoMaterial BearingMaterial { get; set; }
        public Bearing Bp { get; set; }
        public List<IJoint2> JntPtr { get; set; }
        public int? NJnts { get; set; }
        public List<ITrussMember> MpArray { get; set; }
        public List<bool> BEnd { get; set; }
    }
}
