/*
 * Describes the geometry that solar loading is laid over. SolarLoadTrussContext holds a truss's
 * solar-ready range, overhangs, heights and a list of SolarChordModel segments, and works out span
 * and bound values from them on each read. Unlike the other settings types here, its stored values
 * are non-nullable. The parameterless constructor therefore leaves them at false and 0, and the
 * chord list null.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class SolarLoadTrussContext
    {
        #region constructors
        public SolarLoadTrussContext() { }

        /// <summary>
        /// Parameter names differ from the properties they fill: piggyback sets PiggybackTruss,
        /// solarReadyMin sets TrussSolarReadyMin and solarChordModels sets TrussSolarChordModel.
        /// Match arguments by position, not by name.
        /// </summary>
        public SolarLoadTrussContext(
                bool piggyback,
                bool piggybackChordInTruss,
                float solarReadyMin,
                float solarReadyMax,
                float leftOverhang,
                float rightOverhang,
                bool flatTop,
                float maxY,
                float maxYLeft,
                float maxYRight,
                List<SolarChordModel> solarChordModels)
        {
            this.PiggybackTruss = piggyback;
            this.PiggybackChordInTruss = piggybackChordInTruss;
            this.TrussSolarReadyMin = solarReadyMin;
            this.TrussSolarReadyMax = solarReadyMax;
            this.TrussLeftOverhang = leftOverhang;
            this.TrussRightOverhang = rightOverhang;
            this.FlatTop = flatTop;
            this.TrussMaxY = maxY;
            this.TrussMaxYLeft = maxYLeft;
            this.TrussMaxYRight = maxYRight;
            this.TrussSolarChordModel = solarChordModels;
        }
        #endregion

        #region properties
        public bool PiggybackTruss { get; set; }
        public bool PiggybackChordInTruss { get; set; }
        public float TrussSolarReadyMin { get; set; }
        public float TrussSolarReadyMax { get; set; }
        public float TrussLeftOverhang { get; set; }
        public float TrussRightOverhang { get; set; }

        /// <summary>
        /// The three derived values are recomputed from the stored ones on every read and have no
        /// setter. For example, with min 2, max 30 and overhangs of 1.5 on each side, the span is
        /// 28, the left bound is 0.5 and the right bound is 31.5.
        /// </summary>
        public float AdjustedTrussSpan { get { return TrussSolarReadyMax - TrussSolarReadyMin; } }
        public float TrussOverhangLeftBound { get { return TrussSolarReadyMin - TrussLeftOverhang; } }
        public float TrussOverhangRightBound { get { return TrussSolarReadyMax + TrussRightOverhang; } }

        /// <summary>
        /// Uses an exact float comparison. Left and right heights of 10 and 10 give false, 10 and
        /// 9.5 give true, and even a tiny rounding difference between equal-looking heights gives
        /// true.
        /// </summary>
        public bool ContainsFlatTCSections { get { return !(TrussMaxYLeft == TrussMaxYRight); } }
        public bool FlatTop { get; set; }
        public float TrussMaxY { get; set; }
        public float TrussMaxYLeft { get; set; }
        public float TrussMaxYRight { get; set; }
        public List<SolarChordModel> TrussSolarChordModel { get; set; }
        #endregion
    }

    public sealed class SolarChordModel
    {
        #region constructors
        public SolarChordModel() { }

        public SolarChordModel(
            Point2D start,
            Point2D end,
            double? angle)
        {
            this.startPoint = start;
            this.endPoint = end;
            this.chordAngle = angle;
        }
        #endregion

        #region properties
        /// <summary>
        /// Property names stay lowercase as given; renaming them changes the public member names
        /// that callers use.
        /// </summary>
        public Point2D startPoint { get; set; }
        public Point2D endPoint { get; set; }
        public double? chordAngle { get; set; }
        #endregion
    }
}
