/*
 * Stores turbo-web state for serialization as six nullable flags and three Point2D positions
 * (centre, upper and lower), with no logic. Values come either from setters after the
 * parameterless constructor or from the full constructor.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of TurbOWeb.
    /// </summary>
    public sealed class TurbOWeb
    {
        #region Properties

        /// <summary>
        /// Each flag is bool?, giving three states: true, false, or null when not set.
        /// </summary>
        public bool? IsManuallyTurbOWebbed { get; set; }
        public bool? IsVerticalCuttingCorrectedForTurboWeb { get; set; }
        public bool? IsTurbOWebApexVertical { get; set; }
        public bool? IsTurboWebCut { get; set; }
        public Point2D FptCentre { get; set; }
        public Point2D FptUpper { get; set; }
        public Point2D FptLower { get; set; }
        public bool? IsSquare { get; set; }
        public bool? IsCuttingCorrected { get; set; }

        #endregion Properties

        #region Constructors

        public TurbOWeb() { }

        /// <summary>
        /// Parameters follow the property order, and each one is assigned unchanged, so null flags
        /// and points are kept as given.
        /// </summary>
        public TurbOWeb(
            bool? isManuallyTurbOWebbed,
            bool? isVerticalCuttingCorrectedForTurboWeb,
            bool? isTurbOWebApexVertical,
            bool? isTurboWebCut,
            Point2D fptCentre,
            Point2D fptUpper,
            Point2D fptLower,
            bool? isSquare,
            bool? isCuttingCorrected)
        {
            IsManuallyTurbOWebbed = isManuallyTurbOWebbed;
            IsVerticalCuttingCorrectedForTurboWeb = isVerticalCuttingCorrectedForTurboWeb;
            IsTurbOWebApexVertical = isTurbOWebApexVertical;
            IsTurboWebCut = isTurboWebCut;
            FptCentre = fptCentre;
            FptUpper = fptUpper;
            FptLower = fptLower;
            IsSquare = isSquare;
            IsCuttingCorrected = isCuttingCorrected;

        }

        #endregion Constructors
    }
}
