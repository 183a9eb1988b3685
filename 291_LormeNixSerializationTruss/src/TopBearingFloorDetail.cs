/*
 * Holds one set of top-bearing floor settings as nullable values, so a missing setting stays null
 * instead of becoming 0, false or an empty Guid. Nothing here computes or checks anything, and
 * readers get back exactly what was stored. The parameterless constructor leaves all seventeen
 * properties null. The long constructor fills every one of them in the order of its parameters.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class TopBearingFloorDetail
    {
        public float? BearingSize { get; set; }

        public float? GapDistance { get; set; }

        public int? TopPlies { get; set; }

        public bool? AutoTrimAdditionalTC { get; set; }

        public float? BcHoldBack { get; set; }

        public bool? MeasureFromTop { get; set; }

        public float? BlockLocation { get; set; }

        public bool? WebsAt45Degrees { get; set; }

        public bool? IncludeVertAtEndOfFirstWeb { get; set; }

        public float? DoubleTCLength { get; set; }

        public bool? AddVerticalAtEndDoubleTC { get; set; }

        public float? FirstDiagonalHorizontalLength { get; set; }

        public int? BlockQuantity { get; set; }

        public Guid? BlockMaterialID { get; set; }

        public float? BearingWallConnectionAngleAcuteDefault { get; set; }

        public bool? CutLowerTCToVertical { get; set; }

        public TopKeyBearing? TopKeyBearingCondition { get; set; }

        /// <summary>
        /// Leaves every property null, so a serializer can create the object this way and then set
        /// properties one by one.
        /// </summary>
        public TopBearingFloorDetail() { }

        /// <summary>
        /// Copies each argument into the property of the same name with no range or null checks, so
        /// a negative BlockQuantity or a null TopPlies is kept as given. Callers must keep this
        /// exact argument order: several neighbouring parameters share a type, so a swap compiles
        /// without error.
        /// </summary>
        public TopBearingFloorDetail(float? bearingSize, float? gapDistance, int? topPlies, bool? autoTrimAdditionalTC, float? bcHoldBack, bool? measureFromTop, float? blockLocation, bool? websAt45Degrees, bool? includeVertAtEndOfFirstWeb, float? doubleTCLength, bool? addVerticalAtEndDoubleTC, float? firstDiagonalHorizontalLength, int? blockQuantity, Guid? blockMaterialID, float? bearingWallConnectionAngleAcuteDefault, bool? cutLowerTCToVertical, TopKeyBearing? topKeyBearingCondition)
        {
            BearingSize = bearingSize;
            GapDistance = gapDistance;
            TopPlies = topPlies;
            AutoTrimAdditionalTC = autoTrimAdditionalTC;
            BcHoldBack = bcHoldBack;
            MeasureFromTop = measureFromTop;
            BlockLocation = blockLocation;
            WebsAt45Degrees = websAt45Degrees;
            IncludeVertAtEndOfFirstWeb = includeVertAtEndOfFirstWeb;
            DoubleTCLength = doubleTCLength;
            AddVerticalAtEndDoubleTC = addVerticalAtEndDoubleTC;
            FirstDiagonalHorizontalLength = firstDiagonalHorizontalLength;
            BlockQuantity = blockQuantity;
            BlockMaterialID = blockMaterialID;
            BearingWallConnectionAngleAcuteDefault = bearingWallConnectionAngleAcuteDefault;
            CutLowerTCToVertical = cutLowerTCToVertical;
            TopKeyBearingCondition = topKeyBearingCondition;
        }
    }
}
