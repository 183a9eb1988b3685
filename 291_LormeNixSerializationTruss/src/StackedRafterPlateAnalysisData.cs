/*
 * Holds the inputs and results of one stacked-rafter plate analysis as a flat set of nullable
 * values: the analysis type, two design forces, an upper and a lower member with a distance for
 * each, point lists for the border, main connection segment and covered points, and a line for the
 * main connection. Nothing here computes or checks anything. A caller either sets properties after
 * the empty constructor or passes all eleven values positionally to the full one.
 */
#nullable enable
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StackedRafterPlateAnalysisData
    {
        public StackedRafterPlateAnalysisData()
        {
        }

        /// <summary>
        /// Stores each argument as given, null included; the three lists are kept by reference, so
        /// later changes to a caller's list show up here.
        /// </summary>
        public StackedRafterPlateAnalysisData(
            StackedRafterPlateAnalysisType? type,
            float? gripDesignForce,
            float? strengthDesignForce,
            Member? upperMbr,
            Member? lowerMbr,
            float? upper7533Dist,
            float? lower7533Dist,
            List<Point2D>? borderPoints,
            List<Point2D>? mainConnectionSegment,
            Line? mainConnectionLine,
            List<Point2D>? coveredPoints)
        {
            Type = type;
            GripDesignForce = gripDesignForce;
            StrengthDesignForce = strengthDesignForce;
            UpperMbr = upperMbr;
            LowerMbr = lowerMbr;
            Upper7533Dist = upper7533Dist;
            Lower7533Dist = lower7533Dist;
            BorderPoints = borderPoints;
            MainConnectionSegment = mainConnectionSegment;
            MainConnectionLine = mainConnectionLine;
            CoveredPoints = coveredPoints;
        }

        public StackedRafterPlateAnalysisType? Type { get; set; }
        public float? GripDesignForce { get; set; }
        public float? StrengthDesignForce { get; set; }
        public Member? UpperMbr { get; set; }
        public Member? LowerMbr { get; set; }
        public float? Upper7533Dist { get; set; }
        public float? Lower7533Dist { get; set; }
        public List<Point2D>? BorderPoints { get; set; }
        public List<Point2D>? MainConnectionSegment { get; set; }
        public Line? MainConnectionLine { get; set; }
        public List<Point2D>? CoveredPoints { get; set; }
    }
}
