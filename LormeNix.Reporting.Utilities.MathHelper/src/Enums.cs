// Enumerations of the geometry helpers, with the values the frame image renderer names.
using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{

    /// <summary>Priorities of dimension groups.</summary>
    public static class PriorityCategory
    {
        public const int HorizontalDimension = 0;
    }
}
