using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class OutputContext
    {
        private partial class PenDefinition
        {
            /// <summary>
            /// Orders pen definitions by colour, preset, drawing style, width override and dash
            /// style, so that the pen cache finds one pen for each combination.
            /// </summary>
            public int CompareTo(PenDefinition other)
            {
                if (other == null) return 1;
                int result = _colourComparer.Compare(_colour, other._colour);
                if (result == 0) result = _penItem.CompareTo(other._penItem);
                if (result == 0) result = _drawStyle.CompareTo(other._drawStyle);
                if (result == 0) result = Nullable.Compare(_widthOverride, other._widthOverride);
                if (result == 0) result = DashArrayComparer.Instance.Compare(_dashStyle, other._dashStyle);
                return result;
            }
        }
    }
}
