/*
 * Interval and rectangle overlap tests used for layout and range checks.
 */
using PdfSharpCore.Drawing;
using System;
using System.Collections.Generic;

namespace QualaRio.Utils
{
    public class RangeUtils
    {
        public static Double dTolerance = 0.0001;
        /// <summary>
        /// The ranges must overlap by more than the tolerance, so touching ends do not count. For
        /// example, [0,1] and [1,2] fail because 1 − 0.0001 is not above 1.
        /// </summary>
        public static bool RangeOverlap(Double StartA, Double EndA, Double StartB, Double EndB, Double dTolerance = 0.0001)
        {
            return StartA < EndB - dTolerance && EndA - dTolerance > StartB;
        }

        /// <summary>
        /// Returns how far rect must move to clear the others. Each rect hit by the shifted rect
        /// adds its width plus a 3-unit gap, and later rects are tested at the new shift. Example:
        /// rect [0,10] meets [5,15] for a shift of 13, then its shifted span [13,23] meets [12,20]
        /// for 24.
        /// </summary>
        public static Double XRectOverlap(XRect rect, IEnumerable<XRect> otherRects, int directionMultiplier = 1)
        {
            Double overlap = 0f;

            foreach (XRect r in otherRects)
            {
                if (RangeOverlap(rect.Left + directionMultiplier * overlap, rect.Right + directionMultiplier * overlap, r.Left, r.Right)
                    && RangeOverlap(rect.Top, rect.Bottom, r.Top, r.Bottom))
                {
                    overlap += r.Width + 3f;
                }
            }

            return overlap;
        }

        /// <summary>
        /// Exclusive at both ends; IsBetweenInclusive below accepts the endpoints.
        /// </summary>
        public static bool IsBetween(double x, double a, double b)
        {
            if (x > a && x < b)
            {
                return true;
            }

            return false;
        }

        public static bool IsBetweenInclusive(double x, double a, double b)
        {
            if (x >= a && x <= b)
            {
                return true;
            }

            return false;
        }
    }

}
