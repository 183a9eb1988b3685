/*
 * Creates the point-offset strategy for a step in one of two ways. The first overload builds an
 * XYPointOffsetStrategy, which takes a dialog-disable flag and an offset method. The second builds
 * a LineEquationPointOffsetStrategy from a LineEq. Both pass the shared shift, display-count and
 * job-entity settings through unchanged.
 */
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
    internal class PointOffsetStrategyFactory
    {
        /// <summary>
        /// Both overloads return a new strategy on each call, and arguments are passed in the same
        /// order as the constructor's parameters.
        /// </summary>
        public static IPointOffsetStrategy NewInstance(bool disableXYOffsetDialog, bool shiftTurnsONOffsetXY, bool enableSuppressAdditionalXYOffset, int xyDisplayCount, bool shiftDown, bool offsetDialogPopupReversed, int jobEntityCount, bool autoSetStartAtOriginInEmptyJob, XYOffsetProperties.OffsetMethods offsetMethod)
        {
            return new XYPointOffsetStrategy(disableXYOffsetDialog, shiftTurnsONOffsetXY, enableSuppressAdditionalXYOffset, xyDisplayCount, shiftDown, offsetDialogPopupReversed, jobEntityCount, autoSetStartAtOriginInEmptyJob, offsetMethod);
        }

        /// <summary>
        /// Unlike the XY overload, this one takes no dialog-disable flag and no offset method, so
        /// the line-equation strategy cannot receive them here.
        /// </summary>
        public static IPointOffsetStrategy NewInstance(LineEq lineEquation, bool shiftTurnsONOffsetXY, bool enableSuppressAdditionalXYOffset, int xyDisplayCount, bool shiftDown, bool offsetDialogPopupReversed, int jobEntityCount, bool autoSetStartAtOriginInEmptyJob)
        {
            return new LineEquationPointOffsetStrategy(lineEquation, shiftTurnsONOffsetXY, enableSuppressAdditionalXYOffset, xyDisplayCount, shiftDown, offsetDialogPopupReversed, jobEntityCount, autoSetStartAtOriginInEmptyJob);
        }
    }
}
