/*
 * Orders EngineeredConstruct objects by Skew, either by raw value or by distance from 90 degrees,
 * with a tolerance for equal values. Null constructs sort before all others in both modes. The
 * distance mode falls back to the raw value when two distances are equal.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry.Utilities;

namespace LormeNix.ConnectionDesign.Objects
{
    public class EngineeredConstructsSkewComparer : IComparer<EngineeredConstruct>
    {
        /// <summary>
        /// Chosen once in the constructor; any value other than DifferenceTo90Deg compares raw
        /// skews.
        /// </summary>
        private SkewCompareMethod _comparerMethod;

        public EngineeredConstructsSkewComparer(SkewCompareMethod skewCompareMethod)
        {
            _comparerMethod = skewCompareMethod;
        }
        
        public int Compare(EngineeredConstruct x, EngineeredConstruct y)
        {
            if (_comparerMethod == SkewCompareMethod.DifferenceTo90Deg)
            {
                return CompareDifferenceTo90Deg(x, y);
            }

            return CompareValues(x, y);
        }

        private int CompareValues(EngineeredConstruct x, EngineeredConstruct y)
        {
            // Nulls sort first: two nulls are equal and a null precedes any construct.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                
                // Skews within Tolerance count as equal, so near-identical values keep their order
                // under a stable sort.
                if (Tolerance.IsNearEqual(x.Skew, y.Skew))
                {
                    return 0;
                }
                else if (x.Skew < y.Skew)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        private int CompareDifferenceTo90Deg(EngineeredConstruct x, EngineeredConstruct y)
        {
            // Null handling matches CompareValues, and the same instance compares equal without
            // reading Skew.
            if (x == null || y == null || ReferenceEquals(x, y))
            {
                if (x == null && y != null)
                {
                    return -1;
                }
                else if (x != null && y == null)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            // For example, skews 80 and 95 give distances 10 and 5, so the 95 construct sorts
            // first.
            float xDiffFromPerp = Math.Abs(90 - x.Skew);
            float yDiffFromPerp = Math.Abs(90 - y.Skew);

            if (Tolerance.IsNearEqual(xDiffFromPerp, yDiffFromPerp))
            {
                // Equal distances, such as 80 and 100, fall back to the raw skew, which puts 80
                // first.
                return CompareValues(x, y);
            }
            else if (xDiffFromPerp < yDiffFromPerp)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
}
