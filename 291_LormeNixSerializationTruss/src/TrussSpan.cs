/*
 * Holds a span's chord and panel lists, its left and right joints, its length and clear length,
 * maximum deflections, deflection failure modes, a deflection constant, and span-depth ratio
 * results. It has no logic.
 */
#region Using Directives

using System.Collections.Generic;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    public sealed class TrussSpan
    {
        #region Constructors

        public TrussSpan() { }

        /// <summary>
        /// Five properties have exactly the same names as their parameters: chdPtr, pnlPtr, jpLeft,
        /// jpRight and pDeflConst. Those assignments therefore use this. to reach the property;
        /// without it, each parameter would be assigned to itself and the property would stay
        /// unset.
        /// </summary>
        public TrussSpan(
            List<EngrChord> chdPtr,
            List<EngrPanel> pnlPtr,
            EngrJoint jpLeft,
            EngrJoint jpRight,
            float? length,
            bool? spanDepthRatioFailed,
            SpanType? spanType,
            List<float> maximumDeflections,
            SpanFailureMode? isLoadCaseDeflectionsFailed,
            SpanFailureMode? isCumulativeDeflectionsFailed,
            DeflectionConstant pDeflConst,
            float? lengthClear,
            float? spanDepthRatio,
            bool? spanDepthRatioWarn)
        {
            this.chdPtr = chdPtr;
            this.pnlPtr = pnlPtr;
            this.jpLeft = jpLeft;
            this.jpRight = jpRight;
            Length = length;
            SpanDepthRatioFailed = spanDepthRatioFailed;
            SpanType = spanType;
            MaximumDeflections = maximumDeflections;
            IsLoadCaseDeflectionsFailed = isLoadCaseDeflectionsFailed;
            IsCumulativeDeflectionsFailed = isCumulativeDeflectionsFailed;
            this.pDeflConst = pDeflConst;
            LengthClear = lengthClear;
            SpanDepthRatio = spanDepthRatio;
            SpanDepthRatioWarn = spanDepthRatioWarn;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The lower-case property names are used as they stand. Renaming them changes the public
        /// member names that other code sees.
        /// </summary>
        public List<EngrChord> chdPtr { get; set; }
        public List<EngrPanel> pnlPtr { get; set; }
        public EngrJoint jpLeft { get; set; }
        public EngrJoint jpRight { get; set; }
        public float? Length { get; set; }
        public bool? SpanDepthRatioFailed { get; set; }
        public SpanType? SpanType { get; set; }
        /// <summary>
        /// Elements are plain float, so the list itself may be null but no entry in it can be.
        /// </summary>
        public List<float> MaximumDeflections { get; set; }
        /// <summary>
        /// Both deflection failure properties are SpanFailureMode?, so null is distinct from every
        /// SpanFailureMode value, including its default.
        /// </summary>
        public SpanFailureMode? IsLoadCaseDeflectionsFailed { get; set; }
        public SpanFailureMode? IsCumulativeDeflectionsFailed { get; set; }
        public DeflectionConstant pDeflConst { get; set; }
        public float? LengthClear { get; set; }
        public float? SpanDepthRatio { get; set; }
        public bool? SpanDepthRatioWarn { get; set; }

        #endregion Properties
    }
}
