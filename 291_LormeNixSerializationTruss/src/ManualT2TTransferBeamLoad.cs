/*
 * Describes a carried beam, identified by CarriedBeamID, as a sealed settable record. It gives
 * where the beam meets the carrying member through DistFromGirdLeftEnd, CarryingChdOnGird and
 * CarryingFaceOnGird, its skew, span and bearing side, and a nested list of ManualT2TLoad entries
 * carried by the beam. This nests loads one level deeper than the ManualT2TLoad list held directly
 * in LoadModifications.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ManualT2TTransferBeamLoad
    {
        public ManualT2TTransferBeamLoad()
        {
        }

        public ManualT2TTransferBeamLoad(string carriedBeamID, double? skewAngle, double? distFromGirdLeftEnd, int? carryingChdOnGird, int? carryingFaceOnGird, double? carriedBeamSpan, System.Collections.Generic.List<ManualT2TLoad> carriedLoadList, SideEnum? carriedBearingLoc)
        {
            CarriedBeamID = carriedBeamID;
            SkewAngle = skewAngle;
            DistFromGirdLeftEnd = distFromGirdLeftEnd;
            CarryingChdOnGird = carryingChdOnGird;
            CarryingFaceOnGird = carryingFaceOnGird;
            CarriedBeamSpan = carriedBeamSpan;
            CarriedLoadList = carriedLoadList;
            CarriedBearingLoc = carriedBearingLoc;
        }

        public string CarriedBeamID { get; set; }
        public double? SkewAngle { get; set; }
        public double? DistFromGirdLeftEnd { get; set; }
        public int? CarryingChdOnGird { get; set; }
        public int? CarryingFaceOnGird { get; set; }
        public double? CarriedBeamSpan { get; set; }
        /// <summary>
        /// Kept by reference and may be null or empty; its entries are not checked against
        /// CarriedBeamSpan.
        /// </summary>
        public System.Collections.Generic.List<ManualT2TLoad> CarriedLoadList { get; set; }
        public SideEnum? CarriedBearingLoc { get; set; }
    }
}
