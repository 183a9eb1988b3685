using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// What the floor decking reports (part 186: the decking list and the decking sheet display) ask of
// a decking sheet: its outline measured, and drawn with its dimensions. Written from those callers.
namespace Daldaren.Entity
{
    public partial interface IDeckingSheet
    {
        /// <summary>
        /// Measures the sheet's outline laid along its length: width is its extent along the
        /// sheet's length, height across it. When draw, adds to group the outline (with
        /// sheetOutlineMask), the outline of the sheet's icon (iconOutlineMask) and the
        /// dimensions of its edges outside and inside it (cadOutsideMask, cadInsideMask), edges
        /// shorter than tolerance left undimensioned, and the drawing scaled to the largest sheet
        /// of the list (maxWidth by maxLength) when scaleToMaximum. group may be null when draw is
        /// false.
        /// </summary>
        void DrawDimensionedSheetPolygon(GroupPrimitive group, Mask sheetOutlineMask, Mask iconOutlineMask, Mask cadOutsideMask, Mask cadInsideMask,
            float tolerance, bool scaleToMaximum, float maxWidth, float maxLength, out float width, out float height, bool draw);
    }
}
