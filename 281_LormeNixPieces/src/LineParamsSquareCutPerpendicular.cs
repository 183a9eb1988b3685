/*
 * Keeps all of LineParamsSquare's offset and four-line behaviour, and only reports
 * TYPE_SQUARE_CUT_PERPENDICULAR once line1 is set.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsSquareCutPerpendicular : LineParamsSquare
    {
        public override LineType type
        {
            get
            {
                if (line1 == null) return LineType.LINE_UNDEFINED;
                return LineType.TYPE_SQUARE_CUT_PERPENDICULAR;
            }
        }
    }
}
