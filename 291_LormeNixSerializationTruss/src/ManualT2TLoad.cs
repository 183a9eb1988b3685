/*
 * Describes one manually entered load as a sealed settable record. It identifies the carried truss
 * and bearing, and gives the skew angle and the position on the carrying member through
 * DistFromGirdLeftEnd, CarryingChdOnGird and CarryingFaceOnGird. It also gives the position on the
 * carried truss through CarriedChdOnTruss and DistFromCarriedTrussLeftEnd, how many carried
 * trusses repeat and at what spacing, and the load type both as an enum and as a name. The
 * constructor copies its thirteen arguments into the properties unchanged.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ManualT2TLoad
    {
        public ManualT2TLoad() { }

        public ManualT2TLoad(string carriedTrussID, int? carriedBearingID, double? skewAngle, double? distFromGirdLeftEnd, double? verticalDistanceFromLeftBearing, int? carryingChdOnGird, int? carriedChdOnTruss, double? distFromCarriedTrussLeftEnd, int? carryingFaceOnGird, int? numCarriedTrusses, double? carriedTrussSpacing, ManualLoadType? manualLoadType, string manualLoadTypeName)
        {
            CarriedTrussID = carriedTrussID;
            CarriedBearingID = carriedBearingID;
            SkewAngle = skewAngle;
            DistFromGirdLeftEnd = distFromGirdLeftEnd;
            VerticalDistanceFromLeftBearing = verticalDistanceFromLeftBearing;
            CarryingChdOnGird = carryingChdOnGird;
            CarriedChdOnTruss = carriedChdOnTruss;
            DistFromCarriedTrussLeftEnd = distFromCarriedTrussLeftEnd;
            CarryingFaceOnGird = carryingFaceOnGird;
            NumCarriedTrusses = numCarriedTrusses;
            CarriedTrussSpacing = carriedTrussSpacing;
            ManualLoadType = manualLoadType;
            ManualLoadTypeName = manualLoadTypeName;
        }

        /// <summary>
        /// CarriedTrussID is a string while CarriedBearingID is an int?, so the two are keyed by
        /// different kinds of value.
        /// </summary>
        public string CarriedTrussID { get; set; }
        public int? CarriedBearingID { get; set; }
        public double? SkewAngle { get; set; }
        public double? DistFromGirdLeftEnd { get; set; }
        public double? VerticalDistanceFromLeftBearing { get; set; }
        public int? CarryingChdOnGird { get; set; }
        public int? CarriedChdOnTruss { get; set; }
        public double? DistFromCarriedTrussLeftEnd { get; set; }
        public int? CarryingFaceOnGird { get; set; }
        /// <summary>
        /// NumCarriedTrusses and CarriedTrussSpacing are not checked; a zero or negative count or
        /// spacing is stored as given.
        /// </summary>
        public int? NumCarriedTrusses { get; set; }
        public double? CarriedTrussSpacing { get; set; }
        /// <summary>
        /// ManualLoadType and ManualLoadTypeName are set separately; nothing keeps the name in step
        /// with the enum value.
        /// </summary>
        public ManualLoadType? ManualLoadType { get; set; }
        public string ManualLoadTypeName { get; set; }
    }
}
