/*
 * Measures the vertical (Y) or horizontal (X) extent of a component's geometry as the span between
 * the lowest and highest coordinate over all member pieces. Both public methods share one routine.
 * It keeps only pieces of type Members whose polygons pass IsValidMemberPolygon, then folds each
 * polygon's minimum and maximum into overall bounds. Null, empty or fully filtered input gives
 * 0.0, and so does a span that fails the realistic-value check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Geometry;
using LormeNix.Foundation.Utilities.Numeric;

using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;
using BEStructures = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public class TransportDimensionCalculator : ITransportDimensionCalculator
    {
        private enum TransportDimensionType
        {
            Height,
            Length,
        }

        public TransportDimensionCalculator()
        {
        }

        public double GetTransportHeight(IEnumerable<BEStructures.IComponentMember> geometry)
        {
            return GetTransportDimension(TransportDimensionType.Height, geometry);
        }

        public double GetTransportLength(IEnumerable<BEStructures.IComponentMember> geometry)
        {
            return GetTransportDimension(TransportDimensionType.Length, geometry);
        }

              
        private double GetTransportDimension(TransportDimensionType dimensionToCalculate, IEnumerable<BEStructures.IComponentMember> geometry)
        {
            // For null geometry the null-conditional yields null. The query is lazy, so Any() and
            // the foreach below each run the filter again.
            var validMembersList = geometry?.Where(g => g.ComponentPieceType == BEStructures.ComponentPieceType.Members && IsValidMemberPolygon(g.Polygon));
            if (validMembersList == null || !validMembersList.Any())
            { 
                return 0.0; 
            }

            // Seeded with the extremes so the first member always replaces both; at least one
            // member is certain to exist past the check above.
            var minDimension = Double.MaxValue;
            var maxDimension = Double.MinValue;

            foreach (var member in validMembersList)
            {
                var minMemberDimension = Double.MaxValue;
                var maxMemberDimension = Double.MinValue;
                
                if (dimensionToCalculate == TransportDimensionType.Height)
                {
                    minMemberDimension = member.Polygon.Min(p => p.Y);
                    maxMemberDimension = member.Polygon.Max(p => p.Y);
                }
                else if (dimensionToCalculate == TransportDimensionType.Length)
                {
                    minMemberDimension = member.Polygon.Min(p => p.X);
                    maxMemberDimension = member.Polygon.Max(p => p.X);
                }

                // A member only widens the bounds, so members lying inside the current span leave
                // the result unchanged.
                minDimension = minMemberDimension < minDimension ? minMemberDimension : minDimension;
                maxDimension = maxMemberDimension > maxDimension ? maxMemberDimension : maxDimension;
            }

            // Example: members spanning X 0 to 2400 and 1800 to 6000 give a minimum of 0 and a
            // maximum of 6000, so the length is 6000.
            var transportDimension = maxDimension - minDimension;
            // The span is put through the same realistic-value check as each point; a rejected
            // span is reported as 0.0, the same result as having no members.
            if (!FloatingPointComparisonHelper.IsRealisticValue(transportDimension))
            {
                return 0.0;
            }

            return transportDimension;
        }

        /// <summary>
        /// Requires a non-null polygon with at least three points whose every X and Y passes
        /// IsRealisticValue, so empty, one-point and two-point polygons are rejected.
        /// </summary>
        public static bool IsValidMemberPolygon(Polygon2D polygon)
        {
            if (polygon != null && polygon.Count > 2)
            {
                return !polygon.Any(point => !LormeNix.Foundation.Utilities.Numeric.FloatingPointComparisonHelper.IsRealisticValue(point.X)
                                          || !LormeNix.Foundation.Utilities.Numeric.FloatingPointComparisonHelper.IsRealisticValue(point.Y));
            }

            return false;
        }
    }
}
