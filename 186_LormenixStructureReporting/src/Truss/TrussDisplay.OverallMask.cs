using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Structure.Reporting.OfsDataProvider;

// The switch mask the truss report draws its truss with (TrussDisplay.cs reads it before it asks
// for the drawing buffer), which no file of the part holds: written from that caller, the truss's
// own switch settings and the report's dimension label masks.
namespace LormeNix.Structure.Reporting.Truss
{
    using Mask = Daldaren.Shared.Mask;

    public partial class TrussDisplay
    {
        /// <summary>
        /// The switches the report shows: those the truss itself shows in its elevation (every
        /// switch when the truss gives none), together with the dimension labels the report places
        /// and moves itself, so that they reach the buffer whatever the view's switches say.
        /// </summary>
        private static Mask GetOverallMaskForReport(ITrussCRIDrawingData drawingData)
        {
            Mask overallMask = Mask.MinusOne;
            IExposesMemberProblemTruss truss = drawingData == null ? null : GetProductionTrussFromDrawingData(drawingData) as IExposesMemberProblemTruss;
            Mask switchMask;
            if (truss != null && truss.GetSwitchMask(ViewType.Elevation, out switchMask))
            {
                overallMask = switchMask;
            }
            foreach (Mask dimensionMask in DimensionMasks)
            {
                overallMask = overallMask | dimensionMask;
            }
            return overallMask;
        }
    }
}
