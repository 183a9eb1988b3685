/*
 * Keeps every behaviour of LineParamsSquare, the offset included, and only changes the reported
 * type.
 */
using System;
using LormeNix.FabricatedItems;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsSquareCutFitPolygon : LineParamsSquare
    {
        public override LineType type
        {
            get
            {
                if (line1 == null) return LineType.LINE_UNDEFINED;
                return LineType.TYPE_SQUARE_CUT_POLYGON_FIT;
            }
        }
    }
}
