/*
 * Stores two integers reordered so Minimum never exceeds Maximum: (9, 2) gives 2 and 9.
 */
using System;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal struct IntegerRange
    {
        public int Minimum;
        public int Maximum;

        public IntegerRange(int min, int max)
        {
            Minimum = Math.Min(min, max);
            Maximum = Math.Max(min, max);
        }
    }
}
