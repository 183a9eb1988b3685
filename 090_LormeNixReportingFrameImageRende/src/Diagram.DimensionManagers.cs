using LormeNix.Reporting.Cad;
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.ColorClasses;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Helper class used to deal with dimensions that may have different priorities.
        /// Insertion must be done in priority sequencial order.
        /// </summary>
        private partial class PriorityGroupDimensionsManager
        {
            /// <summary>
            /// Tries to find the first line that has a gap that can fit the dimension being added.
            /// </summary>
            /// <param name="startingLineId">Optimization param to iterate only on dimensions with the same, or higher priority</param>
            public DimensionsLineManager FindFirstFittingLine(Dimension dimension, bool checkHorizontalCollision, int startingLineId, out bool isNewLine)
            {
                DimensionsLineManager firstFittingLine;
                // Lines are visited in dictionary enumeration order, which follows insertion order
                // here because entries are only added, so lower ids are tried first and the first
                // fit wins.
                foreach (KeyValuePair<int, DimensionsLineManager> dimensionLine in _groupedDimensions)
                {
                    //We want to only iterate lines that higher or equal to the starting dimension line Id
                    if (dimensionLine.Key >= startingLineId)
                    {
                        firstFittingLine = dimensionLine.Value;

                        if (firstFittingLine.CanDimensionFitInLine(dimension, checkHorizontalCollision))
                        {
                            isNewLine = false;
                            return firstFittingLine;
                        }
                    }
                }

                // Reaching here means no existing line at or above startingLineId had a gap,
                // including when the dictionary is empty.
                isNewLine = true;

                //If we failed to find an existing dimension line to insert, then create a new one
                int newLineId = _groupedDimensions.Keys.Count;
                firstFittingLine = new DimensionsLineManager(newLineId);
                _groupedDimensions.Add(newLineId, firstFittingLine);
                return firstFittingLine;
            }

            /// <summary>
            /// Adds a dimension to a specific group of dimensions
            /// </summary>
            public void AddDimension(Dimension dimension, double dimensionHeight, bool hasNegativeDirection, int lineId, OutputContext output)
            {
                // Creates the line on demand when the id is unknown, so callers may add to a line
                // that FindFirstFittingLine never returned.
                if (_groupedDimensions.TryGetValue(lineId, out DimensionsLineManager overlappingDimensionsManager))
                {
                    overlappingDimensionsManager.AddDimension(dimension, dimensionHeight);
                }
                else
                {
                    overlappingDimensionsManager = new DimensionsLineManager(lineId);
                    overlappingDimensionsManager.AddDimension(dimension, dimensionHeight);
                    _groupedDimensions.Add(lineId, overlappingDimensionsManager);
                }
            }
            /// <summary>
            /// Updates the position of all dimensions.
            /// </summary>
            public void UpdateDimensionPosition(OutputContext output, double offset, int startingLineId)
            {
                foreach (int priority in _groupedDimensions.Keys)
                {
                    //We want to only iterate lines that are higher than the starting dimension line Id
                    if (priority > startingLineId)
                    {
                        _groupedDimensions[priority].UpdateOffset(output, offset);
                    }
                }
            }

            /// <summary>
            /// Sum of every line's largest gap; for lines with gaps 3, 5 and 2 a new line starts 10
            /// units out.
            /// </summary>
            public double CalculateTotalOffsetNewLine()
            {
                double totalOffset = 0;
                foreach (int priority in _groupedDimensions.Keys)
                {
                    DimensionsLineManager dimensionsManager = _groupedDimensions[priority];
                    totalOffset += dimensionsManager.OffsetToNextLine;
                }

                return totalOffset;
            }
            /// <summary>
            /// Only lines with a smaller id contribute, so line 0 gets 0 and line 2 with gaps 3 and
            /// 5 below it gets 8.
            /// </summary>
            public double CalculateOffsetToLine(int lineId)
            {
                double totalOffset = 0;
                foreach (int priority in _groupedDimensions.Keys)
                {
                    DimensionsLineManager restrictionDimensionsManager = _groupedDimensions[priority];
                    if (priority < lineId)
                    {
                        restrictionDimensionsManager = _groupedDimensions[priority];
                        totalOffset += restrictionDimensionsManager.OffsetToNextLine;
                    }
                }
                return totalOffset;
            }
        }

        /// <summary>
        /// Helper class used to deal with a dynamic line anchoring that will contain only single dimensions.
        /// </summary>
        private class DynamicLineDimensionsManager
        {
            private int _minimumPriority;
            private DimensionsLineManager _lineManager;

            public DynamicLineDimensionsManager()
            {
                _minimumPriority = 0;
                _lineManager = new DimensionsLineManager(0);
            }

            public bool TryAddFittingDimension(Dimension dimension, bool checkHorizontalCollision)
            {
                // Priorities must not decrease: after a priority-2 dimension is added, a
                // priority-1 dimension is rejected even if it would fit.
                if (dimension.Priority >= _minimumPriority && _lineManager.CanDimensionFitInLine(dimension, checkHorizontalCollision))
                {
                    // Gap 0 means this line never adds to the offset of lines beyond it.
                    _lineManager.AddDimension(dimension, 0);
                    _minimumPriority = dimension.Priority;
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Helper class used to deal with the positioning of the each line of dimension.
        /// </summary>
        private class DimensionsLineManager
        {
            private int _lineId;
            public int LineId { get { return _lineId; } }


            private double _offsetToNextLine;
            public double OffsetToNextLine { get { return _offsetToNextLine; } }

            private double _height;
            public double Height { get { return _height; } }

            /// <summary>
            /// Horizontal Dimensions to consider for collision
            /// </summary>
            private List<Dimension> _dimensions;

            public DimensionsLineManager(int lineId)
            {
                _lineId = lineId;
                _offsetToNextLine = 0;
                _height = 0;
                _dimensions = new List<Dimension>();
            }

            /// <summary>
            /// Checks whether the Dimensions can fit into a gap between other dimensions in this line.
            /// </summary>
            /// <returns>
            /// True if the Dimension does not collide with any Dimension in this line.
            /// False if there is a collision.
            /// </returns>
            public bool CanDimensionFitInLine(Dimension dimension, bool checkHorizontalCollision)
            {
                // Starts as true so an empty dimension is reported as not fitting in any line,
                // which sends it to a newly created line in FindFirstFittingLine.
                bool hasCollision = true;
                if (!dimension.IsEmpty())
                {
                    if (checkHorizontalCollision)
                    {
                        hasCollision = CheckHorizontalDimensionCollision(dimension);
                    }
                    else
                    {
                        hasCollision = CheckVerticalDimensionCollision(dimension);
                    }
                }
                return !hasCollision;
            }

            /// <summary>
            /// Adds the List of Dimensions and Gap to the offsets
            /// </summary>
            public void AddDimension(Dimension dimension, double gap)
            {
                _dimensions.Add(dimension);

                // Keeps the widest gap seen in the line so the next line clears all of its
                // dimensions; a later smaller gap never shrinks it.
                if (gap > _offsetToNextLine) _offsetToNextLine = gap;

                var dimensionHeight = dimension.CalculateHeight();
                // Height is the tallest dimension plus its own gap, e.g. height 4 with gap 3 and
                // height 6 with gap 0 give 7.
                _height = Math.Max(_height, dimensionHeight + gap);
            }

            public void UpdateOffset(OutputContext output, double gap)
            {
                foreach (Dimension dimension in _dimensions)
                {
                    // The near point is moved before the position is recalculated, so the
                    // recalculation sees the shifted anchor.
                    dimension.IncreaseNearPoint(gap);
                    dimension.RecalculatePosition(output);
                }
            }

            /// <summary>
            /// Checks whether the new dimension collides with any other dimension in this group.
            /// The algorithm used is a Box Collision, Unaligned.
            /// There is only one degree of freedom, so we can check just the x axis.
            /// </summary>
            /// <param name="dimension">The dimension we'll check for collisions.</param>
            private bool CheckHorizontalDimensionCollision(Dimension dimension)
            {
                bool hasCollision = false;
                if (!dimension.IsEmpty())
                {
                    Vector2 currentDimensionLeftmostExtremity = dimension.FindExtremity(ExtremityType.Leftmost, true);
                    Vector2 currentDimensionRightmostExtremity = dimension.FindExtremity(ExtremityType.Rightmost, true);
                    foreach (Dimension otherDimension in _dimensions)
                    {
                        if (!otherDimension.IsEmpty())
                        {
                            Vector2 otherLeftmost = otherDimension.FindExtremity(ExtremityType.Leftmost, true);
                            Vector2 otherRightmost = otherDimension.FindExtremity(ExtremityType.Rightmost, true);

                            // The third clause catches a dimension that spans the other one
                            // entirely, which the two strict endpoint tests miss; because && binds
                            // tighter than ||, it is one grouped condition. Ends that only touch
                            // are not a collision, but equal left and right edges within 0.01
                            // count as containment.
                            if ((currentDimensionLeftmostExtremity.X > otherLeftmost.X && currentDimensionLeftmostExtremity.X < otherRightmost.X) ||
                                (currentDimensionRightmostExtremity.X > otherLeftmost.X && currentDimensionRightmostExtremity.X < otherRightmost.X) ||
                                (currentDimensionLeftmostExtremity.X < otherLeftmost.X || Tolerance.IsNearEqual(currentDimensionLeftmostExtremity.X, otherLeftmost.X, 0.01)) && (currentDimensionRightmostExtremity.X > otherRightmost.X || Tolerance.IsNearEqual(currentDimensionRightmostExtremity.X, otherRightmost.X, 0.01)))
                            {
                                hasCollision = true;
                                break;
                            }
                        }
                    }
                }
                return hasCollision;
            }

            private bool CheckVerticalDimensionCollision(Dimension dimension)
            {
                bool hasCollision = false;

                if (!dimension.IsEmpty())
                {
                    Vector2 currentDimensionLeftmostExtremity = dimension.FindExtremity(ExtremityType.Leftmost, true);
                    Vector2 currentDimensionRightmostExtremity = dimension.FindExtremity(ExtremityType.Rightmost, true);
                    Vector2 currentDimensionTopmostExtremity = dimension.FindExtremity(ExtremityType.Topmost, true);
                    Vector2 currentDimensionBottommostExtremity = dimension.FindExtremity(ExtremityType.Bottommost, true);

                    foreach (Dimension otherDimension in _dimensions)
                    {
                        if (!otherDimension.IsEmpty())
                        {
                            Vector2 otherTopmost = otherDimension.FindExtremity(ExtremityType.Topmost, true);
                            Vector2 otherBottommost = otherDimension.FindExtremity(ExtremityType.Bottommost, true);

                            // Same test as the horizontal check on the Y axis: a strictly inside
                            // top or bottom edge, or full containment with 0.01 tolerance, is a
                            // collision; touching ends are allowed.
                            if (
                                (currentDimensionTopmostExtremity.Y > otherTopmost.Y && currentDimensionTopmostExtremity.Y < otherBottommost.Y) ||
                                (currentDimensionBottommostExtremity.Y > otherTopmost.Y && currentDimensionBottommostExtremity.Y < otherBottommost.Y) ||
                                (currentDimensionTopmostExtremity.Y < otherTopmost.Y || Tolerance.IsNearEqual(currentDimensionTopmostExtremity.Y, otherTopmost.Y, 0.01)) &&
                                (currentDimensionBottommostExtremity.Y > otherBottommost.Y || Tolerance.IsNearEqual(currentDimensionBottommostExtremity.Y, otherBottommost.Y, 0.01))
                                )
                            {
                                hasCollision = true;
                                break;
                            }
                        }
                    }
                }
                return hasCollision;
            }
        }

        private enum Location
        {
            Left,
            Right,
            Above,
            Below
        }

        /// <summary>
        /// Bit values let locations and sources be combined, e.g. Shape | Left is 17.
        /// </summary>
        [Flags]
        private enum ExternalPoint
        {
            None = 0,
            Shape = 1 << 0,
            RakedDimension = 1 << 1,
            ExternalDimension = 1 << 2,
            Views = 1 << 3,
            Left = 1 << 4,
            Right = 1 << 5,
            Top = 1 << 6,
            Bottom = 1 << 7
        }

        private enum SortOrder
        {
            XGreaterToLesser,
            XLesserToGreater,
            YGreaterToLesser,
            YLesserToGreater,
        }
    }
}
