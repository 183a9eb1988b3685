// Enumerations of the geometry helpers, with the values the frame image renderer names.
using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{

    public enum PriorityCategory
    {
        HorizontalDimension
    }
}
